/*
 * User control whose code-behind only builds its content from the markup, with no further logic.
 */
namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Interaktionslogik für AccordionNested.xaml.
    /// </summary>
    public partial class AccordionNested
    {
        #region Constructors
        public AccordionNested()
        {
            InitializeComponent();
        }
        #endregion
    }
}
