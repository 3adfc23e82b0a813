/*
 * User control whose code-behind does nothing beyond building its content from the markup.
 */
namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Interaktionslogik für InfoView.xaml.
    /// </summary>
    public partial class InfoView
    {
        #region Constructors
        public InfoView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
