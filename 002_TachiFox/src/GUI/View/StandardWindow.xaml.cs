/*
 * Window that hides its title-bar buttons. Once loaded, it reads the native window style through
 * user32 and clears the system-menu bit. The hook runs on Loaded because the native handle does
 * not exist yet in the constructor.
 */
#region

using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using WelleRex;

#endregion

namespace TachiFox.GUI.View
{
    /// <summary>
    /// Interaktionslogik für StandardWindow.xaml.
    /// </summary>
    public partial class StandardWindow
    {
        #region Constants
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        #endregion

        #region Constructors
        public StandardWindow()
        {
            InitializeComponent();
            this.Loaded += StandardWindow_Loaded;
            Icon = TachiFox.Properties.Resources.TachiFox48x48.ToBitmapSource();
        }        
        #endregion

        #region Event Handling
        private void StandardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // hide close button
            var hWnd = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU removes the system menu and with it the caption buttons, while
            // the AND keeps every other style bit unchanged.
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
        }
        #endregion
    }
}
