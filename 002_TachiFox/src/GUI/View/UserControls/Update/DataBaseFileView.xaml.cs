/*
 * Code-behind for the DataBaseFileView markup, which only loads its XAML-defined content on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls.Update
{
    /// <summary>
    /// Interaction logic for DataBaseFileView.xaml
    /// </summary>
    public partial class DataBaseFileView : UserControl
    {
        public DataBaseFileView()
        {
            InitializeComponent();
        }
    }
}
