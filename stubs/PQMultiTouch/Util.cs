// Stand-in for the multitouch SDK's utilities: layout, random numbers and garbage collection,
// written from the program's calls.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PQMT
{
    public delegate void ZeroParamHandler();
}

namespace PQMT.Util
{
    public static class LayoutUtil
    {
        /// <summary>
        /// Sizes the element to width x height and centres it in a canvas of canvasWidth x
        /// canvasHeight through Canvas.Left and Canvas.Top.
        /// </summary>
        public static void Layout2CanvasCenter(FrameworkElement element, double width, double height, double canvasWidth, double canvasHeight)
        {
            element.Width = width;
            element.Height = height;
            Canvas.SetLeft(element, (canvasWidth - width) / 2);
            Canvas.SetTop(element, (canvasHeight - height) / 2);
        }

        /// <summary>
        /// Sizes the children to itemWidth x itemHeight and places them row by row, cols to a row,
        /// in a grid centred in the canvas.
        /// </summary>
        public static void LayoutChildrenInGrid(Canvas canvas, double itemWidth, double itemHeight, double gapX, double gapY, int rows, int cols)
        {
            double left = (canvas.ActualWidth - (cols * itemWidth + (cols - 1) * gapX)) / 2;
            double top = (canvas.ActualHeight - (rows * itemHeight + (rows - 1) * gapY)) / 2;
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                FrameworkElement child = canvas.Children[i] as FrameworkElement;
                if (child == null)
                    continue;
                child.Width = itemWidth;
                child.Height = itemHeight;
                Canvas.SetLeft(child, left + (i % cols) * (itemWidth + gapX));
                Canvas.SetTop(child, top + (i / cols) * (itemHeight + gapY));
            }
        }

        /// <summary>
        /// True when descendant is ancestor itself or lies below it in the visual (else logical)
        /// tree.
        /// </summary>
        public static bool IsAncestor(DependencyObject ancestor, DependencyObject descendant)
        {
            for (DependencyObject current = descendant; current != null; current = GetParentObject(current))
            {
                if (current == ancestor)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The visual parent, or the logical parent for an element outside the visual tree.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            DependencyObject parent = null;
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
                parent = VisualTreeHelper.GetParent(child);
            return parent ?? LogicalTreeHelper.GetParent(child);
        }
    }

    public static class DoubleUtil
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// A value in [0, max).
        /// </summary>
        public static double GetRandomValue(double max)
        {
            return random.NextDouble() * max;
        }

        /// <summary>
        /// Equal within a tolerance relative to the size of the values.
        /// </summary>
        public static bool AreClose(double value1, double value2)
        {
            double epsilon = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131e-016;
            double delta = value1 - value2;
            return -epsilon < delta && delta < epsilon;
        }
    }

    public static class MemoryUtil
    {
        /// <summary>
        /// Collects garbage times times, interval milliseconds apart, off the calling thread, so
        /// what was just dropped is freed once its last users let go.
        /// </summary>
        public static void ReleaseMemory(int interval, int times)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                for (int i = 0; i < times; i++)
                {
                    Thread.Sleep(interval);
                    FlushMemory();
                }
            });
        }

        public static void FlushMemory()
        {
            GC.Collect();
        }
    }
}
