using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TachiFox.GUI
{
    /// <summary>
    /// Diverse Methoden zur Erstellung der UI.
    /// </summary>
    public static class GUIHelper
    {
        /// <summary>
        /// Erstellt ein Grid mit der übergebenen Anzahl Spalten-Definitionen.
        /// Die Zeilen-Definitionen werden mit 0 übergeben, also nicht berücksicht.
        /// Die Breite der Spalten-Definition ist immer 100% in Relation zum übergeordneten Control.
        /// </summary>
        /// <param name="nbrOfColDef">Anzahl Spalten-Definitionen.</param>
        /// <returns></returns>
        public static Grid BuildGrid(int nbrOfColDef)
        {
            return BuildGrid(nbrOfColDef, 0);
        }

        /// <summary>
        /// Erstellt ein Grid mit der übergebenen Anzahl Spalten-Definitionen und die übergebende Anzahl Zeilen-Definitionen.
        /// Die Höhen aller Zeilen-Definitionen werden auf 100% in Relation zum übergeordneten Control, somit also gleichmäßig
        /// verteilt.
        /// Die Breite der Spalten-Definition ist immer 100% in Relation zum übergeordneten Control.
        /// </summary>
        /// <param name="nbrOfColDef">Anzahl Spalten-Definitionen.</param>
        /// <param name="nbrOfRowDef">Anzahl Zeilen-Definitionen.</param>
        /// <returns></returns>
        public static Grid BuildGrid(int nbrOfColDef, int nbrOfRowDef)
        {
            return BuildGrid(nbrOfColDef, nbrOfRowDef, new GridLength(1, GridUnitType.Star));
        }

        /// <summary>
        /// Erstellt ein Grid mit der übergebenen Anzahl Spalten-Definitionen und die übergebende Anzahl Zeilen-Definitionen.
        /// Die Höhen aller Zeilen-Definitionen werden auf 100% in Relation zum übergeordneten Control, somit also gleichmäßig
        /// verteilt.
        /// Die Breite der Spalten-Definition ist in Grösse des übergebenen GridLength.
        /// </summary>
        /// <param name="nbrOfColDef">Anzahl Spalten-Definitionen.</param>
        /// <param name="nbrOfRowDef">Anzahl Zeilen-Definitionen.</param>
        /// <param name="width">Die Spaltenbreite.</param>
        /// <returns></returns>
        public static Grid BuildGrid(int nbrOfColDef, int nbrOfRowDef, GridLength width)
        {
            // NaN width and height mean auto-size, so the grid takes its size from the parent.
            Grid grid = new Grid
            {
                Width = double.NaN,
                Height = double.NaN
            };
            // Rows always get one star each, whatever width is passed for the columns; for example
            // 3 rows each take a third of the height.
            GridLength gridLength = new GridLength(1, GridUnitType.Star);

            // define number and widths of columns in grid
            for (int i = 0; i < nbrOfColDef; i++)
            {
                var colDef = new ColumnDefinition() { Width = width };
                grid.ColumnDefinitions.Add(colDef);
            }

            // define number and height of rows in grid
            for (int i = 0; i < nbrOfRowDef; i++)
            {
                var rowDef = new RowDefinition() { Height = gridLength };
                grid.RowDefinitions.Add(rowDef);
            }

            return grid;
        }

        /// <summary>
        /// Wenn ein übergebener Parent Control einen Typ T enthält, wird dieser 
        /// Control zurück gegeben, ansonsten 'Null'.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent">Der übergebene Parent Control.</param>
        /// <returns></returns>
        public static T FindVisualChild<T>(DependencyObject parent)
            where T : DependencyObject
        {
            T child = default(T);
            // Depth-first: each child is checked, then its subtree, before the next sibling, so
            // the first match in that order wins.
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                var v = (DependencyObject)VisualTreeHelper.GetChild(parent, i);
                if (v == null)
                {
                    // A null child stops the search of this level entirely rather than being
                    // skipped.
                    break;
                }

                child = v as T;
                if (child != null)
                {
                    break;
                }

                child = FindVisualChild<T>(v);
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }
    }
}
