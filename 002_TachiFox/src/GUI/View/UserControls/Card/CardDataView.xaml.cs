/*
 * Code-behind for the CardDataView markup, which only loads its XAML-defined content on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls.Card
{
    /// <summary>
    /// Interaktionslogik für CardDataView.xaml
    /// </summary>
    public partial class CardDataView : UserControl
    {
        public CardDataView()
        {
            InitializeComponent();
        }
    }
}
