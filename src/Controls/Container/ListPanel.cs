/*
 * Arranges its children in one centred column. Each child gets an ItemWidth by ItemHeight slot,
 * slots are spaced by VerticalGap, and the column is kept at least HorizontalGap from the left and
 * VerticalGap from the top. The four size values are dependency properties flagged AffectsArrange,
 * so changing any of them makes WPF run ArrangeOverride again, which recomputes every slot from
 * scratch.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaViewer.Controls.Container
{

    /// <summary>
    /// ListPanel positions its child items into a simple vertical list
    /// </summary>
    public class ListPanel : Panel
    {
        #region Member...
        /// <summary>
        /// Scratch rectangle reused by each arrange pass; only its computed X and Y feed the child
        /// positions.
        /// </summary>
        private Rect _ChildrenLayoutRect;
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight",
                                        typeof(double),
                                        typeof(ListPanel),
                                        new FrameworkPropertyMetadata((double)40.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsArrange));
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth",
                                        typeof(double),
                                        typeof(ListPanel),
                                        new FrameworkPropertyMetadata((double)100.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsArrange));
        public static readonly DependencyProperty VerticalGapProperty =
            DependencyProperty.Register("VerticalGap",
                                        typeof(double),
                                        typeof(ListPanel),
                                        new FrameworkPropertyMetadata((double)20.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsArrange));
        public static readonly DependencyProperty HorizontalGapProperty =
            DependencyProperty.Register("HorizontalGap",
                                        typeof(double),
                                        typeof(ListPanel),
                                        new FrameworkPropertyMetadata((double)20.0,
                                                                      FrameworkPropertyMetadataOptions.AffectsArrange));
        #endregion

        #region Property...
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set
            {
                // Bindings, styles and XAML set the value through SetValue directly, so this
                // equality check only spares work for code that calls the CLR setter.
                if (ItemHeight == value)
                    return;
                SetValue(ItemHeightProperty, value);
            }
        }
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set
            {
                if (ItemWidth == value)
                    return;
                SetValue(ItemWidthProperty, value);
            }
        }
        public double VerticalGap
        {
            get { return (double)GetValue(VerticalGapProperty); }
            set
            {
                if (VerticalGap == value)
                    return;
                SetValue(VerticalGapProperty, value);
            }
        }
        public double HorizontalGap
        {
            get { return (double)GetValue(HorizontalGapProperty); }
            set
            {
                if (HorizontalGap == value)
                    return;
                SetValue(HorizontalGapProperty, value);
            }
        }
        #endregion

        #region Constructorr...
        public ListPanel()
        {
            _ChildrenLayoutRect = new Rect(0, 0, 1, 1);
        }
        #endregion

        /// <summary>
        /// Children get their slot size no matter what they measured, and every path returns
        /// arrangeSize unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // With no children or a zero-sized area there is nothing to place, so no child is
            // arranged in that pass.
            if (Children.Count <= 0)
                return arrangeSize;
            if (arrangeSize.Width <= 0 || arrangeSize.Height <= 0)
                return arrangeSize;

            // Slot pitch includes the gap: with the defaults a child is 100 by 40 and the next one
            // starts 60 lower.
            double effectiveItemWidth = ItemWidth + HorizontalGap;
            double effectiveItemHeight = ItemHeight + VerticalGap;

            int itemCount = Children.Count;
            // Fixed at one column, which makes the panel a vertical list; the column-wrap logic
            // below also handles larger values.
            int columns = 1;

            _ChildrenLayoutRect.Width = effectiveItemWidth * columns;
            _ChildrenLayoutRect.Height = effectiveItemHeight * itemCount;
            // Centres the column: in a 400-wide panel with the defaults, width 120 gives X = (400
            // - 120) / 2 = 140; in a 100-wide panel X would be -10 and is raised to HorizontalGap,
            // 20.
            _ChildrenLayoutRect.X = (arrangeSize.Width - _ChildrenLayoutRect.Width) / 2;
            _ChildrenLayoutRect.Y = 0;
            if (_ChildrenLayoutRect.X < HorizontalGap)
                _ChildrenLayoutRect.X = HorizontalGap;
            // Y starts at 0, so it becomes VerticalGap whenever that is positive; with the
            // defaults children sit at 20, 80, 140 and so on.
            if (_ChildrenLayoutRect.Y < VerticalGap)
                _ChildrenLayoutRect.Y = VerticalGap;

            double startX = _ChildrenLayoutRect.X;
            double startY = _ChildrenLayoutRect.Y;
            // Adding the gap and subtracting it again gives exactly ItemWidth by ItemHeight.
            Size childArrangeSize = new Size(effectiveItemWidth - HorizontalGap, effectiveItemHeight - VerticalGap);

            int currentRow = 0;
            int currentColumn = 0;
            Point currentPoint = new Point(startX, startY);
            foreach (UIElement element in this.Children)
            {
                element.Arrange(new Rect(currentPoint, childArrangeSize));

                currentColumn++;

                currentPoint.X += effectiveItemWidth;

                // After the last column the point returns to startX and drops one pitch; with one
                // column this happens after every child.
                if (currentColumn >= columns)
                {
                    currentColumn = 0;
                    currentRow++;

                    currentPoint.X = startX;
                    currentPoint.Y += effectiveItemHeight;
                }

            }

            return arrangeSize;
        }
    }
}
