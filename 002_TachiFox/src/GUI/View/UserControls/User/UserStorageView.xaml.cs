/*
 * Code-behind class UserStorage, which only loads its XAML-defined content on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls.User
{
    /// <summary>
    /// Interaktionslogik für UserStorageView.xaml
    /// </summary>
    public partial class UserStorage : UserControl
    {
        public UserStorage()
        {
            InitializeComponent();
        }
    }
}
