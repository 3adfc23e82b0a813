using System.Windows;
using System.Windows.Controls;

namespace TachiFox.GUI.View.UserControls
{
    /// <summary>
    /// Interaction logic for HomeView.xaml
    /// </summary>
    public partial class HomeView 
    {
        /// <summary>
        /// Loads the markup, which holds only an empty grid.
        /// </summary>
        public HomeView()
        {
            InitializeComponent();
        }
    }
}
