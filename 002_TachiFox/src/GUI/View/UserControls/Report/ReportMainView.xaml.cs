/*
 * Code-behind for the ReportMainView markup, which only loads its XAML-defined content on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls.Report
{
    /// <summary>
    /// Interaction logic for ReportMainView.xaml
    /// </summary>
    public partial class ReportMainView : UserControl
    {
        public ReportMainView()
        {
            InitializeComponent();
        }
    }
}
