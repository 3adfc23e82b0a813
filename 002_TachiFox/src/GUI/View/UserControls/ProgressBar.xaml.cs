/*
 * User control that only builds its markup; inside this namespace the name refers to it, not to
 * WPF's ProgressBar.
 */
namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Interaktionslogik für ProgressBar.xaml.
    /// </summary>
    public partial class ProgressBar
    {
        #region Constructors
        public ProgressBar()
        {
            InitializeComponent();
        }
        #endregion
    }
}
