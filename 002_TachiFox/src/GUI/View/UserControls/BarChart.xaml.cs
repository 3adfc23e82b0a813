/*
 * Draws a day timeline from BarChartContent. A row of hour labels starts at the first item's
 * ReportTimeValue and wraps past 24, and below it a black canvas holds one colored rectangle per
 * activity, each sized by its duration and placed side by side. A footer of four checkbox and icon
 * pairs shows or hides the rectangles whose Tag matches the checkbox Tag. Each time a new non-null
 * list is assigned, MainBarChartGrid is cleared and the chart (row 0) and footer (row 1) are both
 * rebuilt, so all checkboxes return to checked and all bars become visible again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using TachiFox.Properties;
using WelleRex;
using static WelleRex.Models.Base;
using TachiFox.GUI.ViewData.UserControlData.Activites;


namespace TachiFox.GUI.View.UserControls
{
    #region Create Class BarChart

    public partial class BarChart : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Backing store for BarChartContent. Its change callback is the only thing that builds the
        /// chart.
        /// </summary>
        private static readonly DependencyProperty BarChartContentProperty =
            DependencyProperty.Register
                (
                    "BarChartContent",
                    typeof(List<ActivityDetailItem>),
                    typeof(BarChart),
                    new FrameworkPropertyMetadata(OnBarChartContentChanged)
                );

        /// <summary>
        /// Starting hour for the header labels. It is only updated when the content has items, so
        /// an empty list keeps the offset from the previous build.
        /// </summary>
        private int _timeDiff = 0;
        #endregion


        #region Init Class BarChart

        public BarChart()
        {
            InitializeComponent();
            // Only the footer exists until content is assigned, so the legend checkboxes show even
            // on an empty control.
            BuildFooter();
        }

        #endregion


        #region Private Methods

        private void BuildBarChart()
        {
            double borderThickness = 0;
            double rectLeft = 0;
            TextBlock textBlock = null;
            Border border = null;
            // The header loop walks every column this grid defines. Row 0 takes the hour labels
            // and row 1 the canvas of bars.
            Grid barChartGrid = GUIHelper.BuildGrid(24, 2);
            barChartGrid.Background = new SolidColorBrush(Colors.WhiteSmoke);
            // NaN means auto height in WPF, so the grid grows to fit its rows.
            barChartGrid.Height = double.NaN;
            barChartGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            barChartGrid.VerticalAlignment = VerticalAlignment.Top;

            if (this.BarChartContent != null && this.BarChartContent.Count > 0)
            {
                // The first item's ReportTimeValue sets the hour that the leftmost column is
                // labeled with.
                _timeDiff = this.BarChartContent[0].ReportTimeValue;
            }

            for (int x = 0; x < barChartGrid.ColumnDefinitions.Count; x++)
            {
                border = new Border();
                borderThickness = 0;

                // Only the first cell draws a left edge. Every cell draws its right edge, so
                // neighbouring cells share one 1px line.
                if (x == 0)
                {
                    borderThickness = 1;
                }

                border.BorderThickness = new Thickness(borderThickness, 1, 1, 1);
                border.BorderBrush = new SolidColorBrush(Colors.Black);
                border.Background = this.GetBarChartHeaderBrush();

                textBlock = new TextBlock();
                textBlock.Height = 22;
                // Wraps the hour once past midnight. For example, with _timeDiff 20 and x 5 the
                // sum 25 becomes label "1".
                textBlock.Text = x+_timeDiff < 24 ? (x+_timeDiff).ToString() : (x + _timeDiff - 24).ToString();
                textBlock.Margin = new Thickness(0, 4, 0, 0);
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;

                border.Child = textBlock;

                barChartGrid.Children.Add(border);
                Grid.SetColumn(border, x);
                Grid.SetRow(border, 0);


            }

            if (this.BarChartContent != null && this.BarChartContent.Count > 0)
            {
                // Data Grid
                Grid dataGrid = GUIHelper.BuildGrid(1);
                dataGrid.Background = new SolidColorBrush(Colors.WhiteSmoke);
                dataGrid.Height = double.NaN;
                dataGrid.VerticalAlignment = VerticalAlignment.Top;

                // Canvas
                Canvas barChartCanvas = new Canvas();
                barChartCanvas.Height = double.NaN;
                barChartCanvas.Background = new SolidColorBrush(Colors.Black);

                // Bars go left to right in list order. Items that give no rectangle (null item,
                // empty or zero duration) take up no space.
                for (int x = 0; x < this.BarChartContent.Count; x++)
                {
                    Rectangle rect = CreateBarChartItem(this.BarChartContent[x]);

                    if (rect != null)
                    {
                        barChartCanvas.Children.Add(rect);
                        Canvas.SetLeft(rect, rectLeft);
                        Canvas.SetTop(rect, 0);
                        // rectLeft collects the running x offset, and after the loop it holds the
                        // total width of the bars.
                        rectLeft = rectLeft + rect.Width;
                    }
                }

                dataGrid.Children.Add(barChartCanvas);
                dataGrid.HorizontalAlignment = HorizontalAlignment.Left;

                barChartGrid.Children.Add(dataGrid);
                // The canvas spans every header column, so the bars lie under the whole row of
                // labels.
                Grid.SetColumnSpan(dataGrid, barChartGrid.ColumnDefinitions.Count);
                Grid.SetRow(dataGrid, 1);
                // The chart width is set to the sum of the bar widths, which squeezes or stretches
                // the 24 header columns to match. For example, a full 24h gives 1440 × 0.433 ≈
                // 623.5 px.
                barChartGrid.Width = rectLeft;
            }

            Grid.SetRow(barChartGrid, 0);
            MainBarChartGrid.Children.Add(barChartGrid);
        }

        /// <summary>
        /// Builds the legend with one checkbox per activity kind. Each tag string must match an
        /// activity's ActivityState, ignoring case, for the show/hide handlers to find its bars.
        /// </summary>
        private void BuildFooter()
        {
            StackPanel _panel = new StackPanel();
            _panel.HorizontalAlignment = HorizontalAlignment.Right;
            _panel.VerticalAlignment = VerticalAlignment.Bottom;
            _panel.Margin = new Thickness(0, 0, 10, 5);

            Image _image = new Image();
            _image.Source = Properties.Resources.ImageDrive.ToBitmapImage();
            // Argument order is tag, checkbox tooltip, icon, icon tooltip. The tooltip uses the
            // "hide" text because every checkbox starts checked.
            Grid _grid = CreateCheckBoxItem("lenken", string.Format(Properties.Resources.InfoBarChartPartHide, Properties.Resources.CaptionDrive), _image, Properties.Resources.CaptionDrive);

            _image = new Image();
            _image.Source = Properties.Resources.ImageWork.ToBitmapImage();
            Grid _grid2 = CreateCheckBoxItem("arbeit", string.Format(Properties.Resources.InfoBarChartPartHide, Properties.Resources.CaptionWork), _image, Properties.Resources.CaptionWork);

            _image = new Image();
            _image.Source = Properties.Resources.ImageStandBy.ToBitmapImage();
            Grid _grid3 = CreateCheckBoxItem("bereitschaft", string.Format(Properties.Resources.InfoBarChartPartHide, Properties.Resources.CaptionStandBy), _image, Properties.Resources.CaptionStandBy);

            _image = new Image();
            _image.Source = Properties.Resources.ImageRest.ToBitmapImage();
            Grid _grid4 = CreateCheckBoxItem("ruhe", string.Format(Properties.Resources.InfoBarChartPartHide, Properties.Resources.CaptionRest), _image, Properties.Resources.CaptionRest);
            _panel.Children.Add(_grid);
            _panel.Children.Add(_grid2);
            _panel.Children.Add(_grid3);
            _panel.Children.Add(_grid4);

            Grid.SetRow(_panel, 1);
            // Row 1 places the legend under the chart that BuildBarChart puts in row 0.
            MainBarChartGrid.Children.Add(_panel);
        }

        /// <summary>
        /// Turns one activity into a bar, or returns null for a null item, an empty Duration or a
        /// zero-length duration. A Duration too large for TimeSpan is clamped to 23:59:59, while a
        /// malformed string throws FormatException to the caller.
        /// </summary>
        public Rectangle CreateBarChartItem(ActivityDetailItem activityDetail)
        {
            Rectangle barChartItemRectangle = null;
            TimeSpan _timeSpan = new TimeSpan();

            if (activityDetail == null)
            {
                return barChartItemRectangle;
            }

            if (activityDetail.Duration != null && activityDetail.Duration.Length > 0)
            {
                try
                {
                    _timeSpan = TimeSpan.Parse(activityDetail.Duration);
                }
                catch (OverflowException)
                {
                    _timeSpan = new TimeSpan(23, 59, 59);
                }


                if (_timeSpan != new TimeSpan())
                {
                    // Scale of 0.433 px per minute. For example, 1 h gives 25.98 px and 30 min
                    // gives 12.99 px.
                    double width = _timeSpan.TotalMinutes * 0.433;

                    // Very short activities (under about 2.3 minutes) are raised to 1 px so they
                    // stay visible.
                    if (width < 1)
                    {
                        width = 1;
                    }

                    // Case-insensitive parse, so the state text may differ in case from the enum
                    // name. A state that matches no member throws ArgumentException.
                    ActivityStatus state = (ActivityStatus)Enum.Parse(typeof(ActivityStatus), activityDetail.ActivityState, true);
                    // The Tag keeps the raw ActivityState text, which the checkbox handlers
                    // compare against in lower case.
                    barChartItemRectangle = CreateBar(width, 30, state.ToColor(), activityDetail.ActivityState);
                }
            }

            return barChartItemRectangle;
        }

        /// <summary>
        /// Forwards the first argument as the tag and the second as the tooltip. With no icon the
        /// grid gets a single column.
        /// </summary>
        private Grid CreateCheckBoxItem(string checkBoxText, string checkBoxTag)
        {
            return CreateCheckBoxItem(checkBoxText, checkBoxTag, null, null);
        }

        /// <summary>
        /// Lays out a checkbox in column 0 and, when an icon is given, the icon in column 1.
        /// </summary>
        private Grid CreateCheckBoxItem(string checkBoxTag, string checkBoxToolTip, Image icon, string imageToolTip)
        {

            int columnDefinitions = 1;
            int columnCount = 0;

            if (icon != null)
            {
                columnDefinitions = 2;
            }

            Grid cbGrid = GUIHelper.BuildGrid(columnDefinitions);
            cbGrid.Margin = new Thickness(0, 0, 0, 0);
            cbGrid.HorizontalAlignment = HorizontalAlignment.Left;
            cbGrid.VerticalAlignment = VerticalAlignment.Center;

            CheckBox myCheckBox = new CheckBox();
            myCheckBox.HorizontalAlignment = HorizontalAlignment.Left;
            myCheckBox.VerticalAlignment = VerticalAlignment.Center;
            myCheckBox.Margin = new Thickness(0, 0, 5, 2);
            // IsChecked is set before the handlers are attached, so this first true value does not
            // fire CheckBox_Checked.
            myCheckBox.IsChecked = true;
            myCheckBox.Checked += new RoutedEventHandler(CheckBox_Checked);
            myCheckBox.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);

            if (checkBoxToolTip != null)
            {
                myCheckBox.ToolTip = checkBoxToolTip;
            }

            if (checkBoxTag != null && checkBoxTag != string.Empty)
            {
                // The tag is stored in lower case, and the handlers also lower both sides before
                // comparing.
                myCheckBox.Tag = checkBoxTag.ToLower();
            }

            cbGrid.Children.Add(myCheckBox);
            Grid.SetColumn(myCheckBox, columnCount);
            columnCount++;

            if (columnDefinitions == 2)
            {
                icon.Margin = new Thickness(0, 0, 2, 0);
                icon.Height = 20;
                icon.Width = 20;
                icon.ToolTip = imageToolTip;

                cbGrid.Children.Add(icon);
                Grid.SetColumn(icon, columnCount);

                columnCount++;
            }

            return cbGrid;
        }

        /// <summary>
        /// Builds a filled rectangle. The Tag is left unset when the tag text is null or empty.
        /// </summary>
        public static Rectangle CreateBar(double width, double height, Color color, string tag)
        {
            Rectangle resultRectangle = new Rectangle();
            resultRectangle.Width = width;
            resultRectangle.Fill = new SolidColorBrush(color);
            resultRectangle.Height = height;

            if (tag != null && tag != string.Empty)
            {
                resultRectangle.Tag = tag;
            }

            return resultRectangle;
        }

        /// <summary>
        /// Looks up the header brush from resources. It returns null when the resource is some
        /// other brush type, which leaves the header cells without a background.
        /// </summary>
        public LinearGradientBrush GetBarChartHeaderBrush()
        {
            LinearGradientBrush brush = null;
            if (this.FindResource("BarChartHeaderBrush") is LinearGradientBrush)
            {
                brush = this.FindResource("BarChartHeaderBrush") as LinearGradientBrush;
            }
            return brush;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Assign a new list to redraw the chart. Changing the existing list in place does not
        /// raise the change callback, so nothing is redrawn.
        /// </summary>
        public List<ActivityDetailItem> BarChartContent
        {
            get
            {
                return (List<ActivityDetailItem>)GetValue(BarChartContentProperty);
            }
            set
            {
                SetValue(BarChartContentProperty, value);
            }
        }

        #endregion


        #region OnPropertyChanged Events

        /// <summary>
        /// Rebuilds only when both the current and the new value are non-null, so assigning null
        /// leaves the old chart on screen.
        /// </summary>
        private static void OnBarChartContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (sender is BarChart)
            {
                BarChart barchartSender = sender as BarChart;

                if (barchartSender != null)
                {
                    if (barchartSender.BarChartContent != null && (List<ActivityDetailItem>)eventArgs.NewValue != null)
                    {
                        // The clear also removes the footer, which is why BuildFooter runs again
                        // after the chart.
                        barchartSender.MainBarChartGrid.Children.Clear();
                        barchartSender.BuildBarChart();
                        barchartSender.BuildFooter();
                    }
                }
            }
        }

        #endregion


        #region Private Events

        /// <summary>
        /// Shows every bar on the canvas found by GUIHelper.FindVisualChild whose Tag matches this
        /// checkbox's Tag, ignoring case. The tooltip switches to the "hide" text formatted with
        /// the bar's Tag, and only when at least one bar matches.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

            CheckBox cb = sender as CheckBox;

            if (cb != null && cb.Tag.ToString() != string.Empty)
            {
                var ucChildren = GUIHelper.FindVisualChild<Canvas>(this);
                if (ucChildren != null)
                {
                    var rectangles = ucChildren.GetChildObjects().OfType<Rectangle>();

                    if (rectangles != null && rectangles.Count() > 0)
                    {
                        foreach (Rectangle rect in rectangles)
                        {
                            if (rect.Tag.ToString().ToLower() == cb.Tag.ToString().ToLower())
                            {
                                rect.Visibility = Visibility.Visible;
                                cb.ToolTip = string.Format(Properties.Resources.InfoBarChartPartHide, rect.Tag.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like CheckBox_Checked but sets matching bars to Hidden and uses the "show"
        /// tooltip. The other bars stay where they are because each position is fixed by
        /// Canvas.Left.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox cb = sender as CheckBox;

                if (cb != null && cb.Tag.ToString() != string.Empty)
                {
                    var ucChildren = GUIHelper.FindVisualChild<Canvas>(this);
                    if (ucChildren != null)
                    {
                        var rectangles = ucChildren.GetChildObjects().OfType<Rectangle>();

                        if (rectangles != null && rectangles.Count() > 0)
                        {
                            foreach (Rectangle rect in rectangles)
                            {
                                if (rect.Tag.ToString().ToLower() == cb.Tag.ToString().ToLower())
                                {
                                    rect.Visibility = Visibility.Hidden;
                                    cb.ToolTip = string.Format(Properties.Resources.InfoBarChartPartShow, rect.Tag.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    #endregion
}
