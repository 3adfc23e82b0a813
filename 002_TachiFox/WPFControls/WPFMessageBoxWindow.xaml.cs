/*
 * Builds the message dialog. The constructor sets the title and message, fills the button and
 * details texts from the resources, shows the details expander only for non-empty details, hides
 * the buttons outside the chosen set and loads an image from the library's Images folder through a
 * pack URI. Result starts at the answer that closing without a button stands for. Each button
 * handler overwrites Result through Close(result), and WPFMessageBox reads it after ShowDialog
 * returns.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WPFControls
{
    /// <summary>
    /// Das Fenster einer Meldung von WPFMessageBox.
    /// </summary>
    public partial class WPFMessageBoxWindow : Window
    {
        public WPFMessageBoxWindow(string title, string message, string details, WPFMessageBoxButtons buttons, WPFMessageBoxImage image)
        {
            InitializeComponent();

            Title = title;
            tbMessage.Text = message;

            expDetails.Header = Properties.Resources.Details;
            tbxDetails.Text = details;
            // Null or empty details collapse the expander, so no empty Details section appears.
            expDetails.Visibility = string.IsNullOrEmpty(details) ? Visibility.Collapsed : Visibility.Visible;

            btnOk.Content = Properties.Resources.Btn_OK;
            btnYes.Content = Properties.Resources.Btn_Yes;
            btnNo.Content = Properties.Resources.Btn_No;
            btnCancel.Content = Properties.Resources.Btn_Cancel;

            // Schliessen ohne Schaltfläche gilt als Abbrechen bzw. Nein.
            switch (buttons)
            {
                case WPFMessageBoxButtons.OKCancel:
                    Result = WPFMessageBoxResult.Cancel;
                    btnYes.Visibility = btnNo.Visibility = Visibility.Collapsed;
                    break;
                case WPFMessageBoxButtons.YesNo:
                    Result = WPFMessageBoxResult.No;
                    btnOk.Visibility = btnCancel.Visibility = Visibility.Collapsed;
                    break;
                // Any other value, including Ok, which equals OK, shows only the OK button, and
                // closing the window also counts as OK.
                default:
                    Result = WPFMessageBoxResult.OK;
                    btnYes.Visibility = btnNo.Visibility = btnCancel.Visibility = Visibility.Collapsed;
                    break;
            }

            // A null name means no image, so the image control is collapsed instead of loading a
            // file.
            string imageName = GetImageName(image);
            if (imageName == null)
            {
                imgMessage.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The pack URI reads Images/<name>.png as a resource of the WPFControls assembly,
                // e.g. Warning maps to Images/Alert.png.
                imgMessage.Source = new BitmapImage(new Uri(
                    "pack://application:,,,/WPFControls;component/Images/" + imageName + ".png", UriKind.Absolute));
            }
        }

        public WPFMessageBoxResult Result { get; private set; }

        /// <summary>
        /// Der Name des Bildes in Images/ oder null für kein Bild.
        /// </summary>
        public static string GetImageName(WPFMessageBoxImage image)
        {
            // Several enum values share one picture: Alert, Exclamation and Warning give Alert,
            // and Quest and Question give Help. Only an integer cast to the enum that is outside
            // its defined values falls through to Default.
            switch (image)
            {
                case WPFMessageBoxImage.None:
                    return null;
                case WPFMessageBoxImage.Alert:
                case WPFMessageBoxImage.Exclamation:
                case WPFMessageBoxImage.Warning:
                    return "Alert";
                case WPFMessageBoxImage.Error:
                    return "Error";
                case WPFMessageBoxImage.Info:
                case WPFMessageBoxImage.Information:
                    return "Info";
                case WPFMessageBoxImage.OK:
                case WPFMessageBoxImage.Success:
                    return "OK";
                case WPFMessageBoxImage.Quest:
                case WPFMessageBoxImage.Question:
                    return "Help";
                default:
                    return "Default";
            }
        }

        /// <summary>
        /// Result has to be set before Close(), because WPFMessageBox reads it as soon as
        /// ShowDialog returns.
        /// </summary>
        private void Close(WPFMessageBoxResult result)
        {
            Result = result;
            Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e) { Close(WPFMessageBoxResult.OK); }

        private void BtnYes_Click(object sender, RoutedEventArgs e) { Close(WPFMessageBoxResult.Yes); }

        private void BtnNo_Click(object sender, RoutedEventArgs e) { Close(WPFMessageBoxResult.No); }

        private void BtnCancel_Click(object sender, RoutedEventArgs e) { Close(WPFMessageBoxResult.Cancel); }
    }
}
