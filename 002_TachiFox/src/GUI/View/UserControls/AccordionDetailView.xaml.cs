/*
 * Makes the three expanders of the detail view act as an accordion: each Expanded handler keeps
 * its own expander open and collapses the other two, so at most one section stays open.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Interaction logic for AccordionDetailView.xaml
    /// </summary>
    public partial class AccordionDetailView
    {
        public AccordionDetailView()
        {
            InitializeComponent();
        }

        private void expOverView_Expanded(object sender, RoutedEventArgs e)
        {
            this.expOverView.IsExpanded = true;
            // The null checks skip sibling expanders whose fields are still unset, so this handler
            // can run without them.
            if (this.expGraphic != null)
                this.expGraphic.IsExpanded = false;
            if (this.expReport != null)
                this.expReport.IsExpanded = false;
        }

        private void expGraphic_Expanded(object sender, RoutedEventArgs e)
        {
            this.expGraphic.IsExpanded = true;
            // Collapsing raises Collapsed, not Expanded, so these assignments do not re-enter the
            // handlers.
            this.expOverView.IsExpanded = false;
            this.expReport.IsExpanded = false;
        }

        private void expReport_Expanded(object sender, RoutedEventArgs e)
        {
            this.expReport.IsExpanded = true;
            this.expOverView.IsExpanded = false;
            this.expGraphic.IsExpanded = false;
        }
    }
}
