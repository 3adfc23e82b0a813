/*
 * Shows a modal message window and returns the button that closed it. The three short overloads
 * pass no details and fill in OK and no image where those are not given, so every call ends in the
 * five-argument Show. That overload first moves the call to the application's dispatcher thread if
 * needed, then builds a WPFMessageBoxWindow, attaches it to the active window and blocks in
 * ShowDialog until the user answers.
 */
using System;
using System.Linq;
using System.Windows;

namespace WPFControls
{
    /// <summary>
    /// Zeigt eine Meldung in einem modalen Fenster und gibt die gewählte Schaltfläche zurück.
    /// </summary>
    public static class WPFMessageBox
    {
        public static WPFMessageBoxResult Show(string title, string message)
        {
            return Show(title, message, null, WPFMessageBoxButtons.OK, WPFMessageBoxImage.None);
        }

        public static WPFMessageBoxResult Show(string title, string message, WPFMessageBoxButtons buttons)
        {
            return Show(title, message, null, buttons, WPFMessageBoxImage.None);
        }

        public static WPFMessageBoxResult Show(string title, string message, WPFMessageBoxButtons buttons, WPFMessageBoxImage image)
        {
            return Show(title, message, null, buttons, image);
        }

        /// <summary>
        /// Zeigt die Meldung mit Details (aufklappbar, nur wenn vorhanden).
        /// Aus einem Hintergrund-Thread wird die Meldung im Thread der Anwendung gezeigt.
        /// </summary>
        public static WPFMessageBoxResult Show(string title, string message, string details, WPFMessageBoxButtons buttons, WPFMessageBoxImage image)
        {
            Application app = Application.Current;
            // From a background thread the same call is run again through Dispatcher.Invoke, which
            // blocks the caller until the dialog is closed and hands back its result. Without an
            // Application the call simply runs on the current thread.
            if (app != null && !app.Dispatcher.CheckAccess())
            {
                return (WPFMessageBoxResult)app.Dispatcher.Invoke(
                    new Func<WPFMessageBoxResult>(() => Show(title, message, details, buttons, image)));
            }

            WPFMessageBoxWindow window = new WPFMessageBoxWindow(title, message, details, buttons, image);
            if (app != null)
            {
                // The active window becomes the owner, so the dialog is centred over it. With no
                // active window the owner stays unset and WPF places the dialog itself.
                Window owner = app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
                if (owner != null && owner != window)
                {
                    window.Owner = owner;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            }

            window.ShowDialog();
            return window.Result;
        }
    }
}
