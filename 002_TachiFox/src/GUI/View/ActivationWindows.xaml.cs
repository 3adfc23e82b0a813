/*
 * Code-behind for an activation window: after building the markup it sets the window icon and an
 * info image, each converted from an embedded resource.
 */
#region

using System.Windows;
using System.Windows.Input;
using WelleRex;

#endregion

namespace TachiFox.GUI.View
{
    /// <summary>
    /// Interaktionslogik für ActivationWindows.xaml.
    /// </summary>
    public partial class ActivationWindows
    {
        #region Constructors

        public ActivationWindows()
        {
            InitializeComponent();

            #region Fenster Icon und Bilder
            Icon = TachiFox.Properties.Resources.TachiFox48x48.ToBitmapSource();
            imgEmailInfo.Source = TachiFox.Properties.Resources.Info.ToBitmapImage();
            #endregion
        }
        #endregion

        #region Event Handling
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always reports false, so any command routed to this handler stays disabled; Handled
            // stops the query from routing further.
            e.CanExecute = false;
            e.Handled = true;
        }
        #endregion
    }
}
