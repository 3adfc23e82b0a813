/*
 * Code-behind for the main window: it only builds the markup and then sets the window icon from an
 * embedded resource.
 */
#region

using System.Windows;
using WelleRex;

#endregion

namespace TachiFox.GUI.View
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml.
    /// </summary>
    public partial class MainWindow
    {
        #region Constructors
        public MainWindow()
        {
            InitializeComponent();
            Icon = TachiFox.Properties.Resources.TachiFox48x48.ToBitmapSource();
        }
        #endregion
    }
}
