/*
 * Code-behind for the standard data window: it builds the markup first, then sets the window icon
 * from an image converted from an embedded resource.
 */
#region

using System.Windows;
using WelleRex;

#endregion

namespace TachiFox.GUI.View
{
    /// <summary>
    /// Interaktionslogik für StandardDataWindow.xaml.
    /// </summary>
    public partial class StandardDataWindow
    {
        #region Constructors

        public StandardDataWindow()
        {
            InitializeComponent();
            Icon = TachiFox.Properties.Resources.TachiFox48x48.ToBitmapSource();
        }
        #endregion
    }
}
