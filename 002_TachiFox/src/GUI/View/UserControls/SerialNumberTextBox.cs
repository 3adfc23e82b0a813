using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Eingabe einer Installations-Nr. oder eines Codes: nur Buchstaben, Ziffern und '-',
    /// Buchstaben werden gross geschrieben (der Code wird so verglichen). Beim Einfügen fallen
    /// andere Zeichen (Leerzeichen, Zeilenumbrüche) weg.
    /// </summary>
    public class SerialNumberTextBox : TextBox
    {
        public SerialNumberTextBox()
        {
            CharacterCasing = CharacterCasing.Upper;
            DataObject.AddPastingHandler(this, OnPasting);
        }

        public static bool IsSerialNumberChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '-';
        }

        public static string ToSerialNumberText(string text)
        {
            return new string(text.Where(IsSerialNumberChar).ToArray()).ToUpperInvariant();
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!e.Text.All(IsSerialNumberChar))
            {
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Die Leertaste löst kein PreviewTextInput aus.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null)
            {
                e.CancelCommand();
                return;
            }

            DataObject cleaned = new DataObject();
            cleaned.SetData(DataFormats.UnicodeText, ToSerialNumberText(text));
            e.DataObject = cleaned;
        }
    }
}
