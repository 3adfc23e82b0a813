/*
 * Code-behind for the UpdateIntroView markup, which only loads its XAML-defined content on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls.Update
{
    /// <summary>
    /// Interaction logic for UpdateIntroView.xaml
    /// </summary>
    public partial class UpdateIntroView : UserControl
    {
        public UpdateIntroView()
        {
            InitializeComponent();
        }
    }
}
