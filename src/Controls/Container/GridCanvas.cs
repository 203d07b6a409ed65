/*
 * Canvas that lays its children out as a fixed grid of 160-unit square cells with 40-unit gaps. On
 * Loaded it fixes the column count from the child count and RowCount and lays out once. It then
 * repeats the layout with the same counts on every size change.
 */
using System.Windows.Controls;
using System.Windows;
using PQMT.Util;


namespace MediaViewer.Controls.Container
{
    public class GridCanvas : Canvas
    {
        private double itemGap = 40;
        private double itemSize = 160;
        private Size itemsRangeSize;
        private int rowCount = 1;
        private int colCount = 1;

        public int RowCount
        {
            get
            {
                return this.rowCount;
            }
            set
            {
                this.rowCount = value;
            }
        }

        public int ColCount
        {
            get
            {
                return this.colCount;
            }
        }

        public GridCanvas()
        {
            this.rowCount = 1;
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        /// <summary>
        /// Unhooks itself so the column count is computed only once; children added after loading
        /// are still laid out with the old column count.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(this.OnLoaded);
            // Rounded up: 7 children in 2 rows gives 4 columns. RowCount must not be 0, and it
            // should be set before Loaded.
            this.colCount = (this.Children.Count + this.rowCount - 1) / this.rowCount;
            this.OnSizeChanged((object)null, (SizeChangedEventArgs)null);
            this.SizeChanged += new SizeChangedEventHandler(this.OnSizeChanged);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
             LayoutUtil.LayoutChildrenInGrid((Canvas)this, this.itemSize, this.itemSize, this.itemGap, this.itemGap, this.rowCount, this.colCount);
        }
    }
}
