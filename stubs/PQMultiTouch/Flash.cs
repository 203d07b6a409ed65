// Stand-in for the multitouch SDK's display objects: a Sprite placed through its render
// transform, the stage, and a random layout of sprites.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQMT.Data;
using PQMT.Layout;
using PQMT.Util;

namespace PQMT.Data
{
    /// <summary>
    /// A position a display object is headed for.
    /// </summary>
    public class DisplayInfo
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace PQMT.Layout
{
    public interface ILayoutableUI
    {
        double X { get; set; }
        double Y { get; set; }
        DisplayInfo DestDisplayInfo { get; }
    }

    /// <summary>
    /// Places items at random inside a bound, which starts as the single init position.
    /// </summary>
    public class RandomLayout
    {
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;

        public void SetInitPosition(double x, double y)
        {
            SetRandomBound(x, x, y, y);
        }

        public void SetRandomBound(double minX, double maxX, double minY, double maxY)
        {
            this.minX = minX;
            this.maxX = maxX;
            this.minY = minY;
            this.maxY = maxY;
        }

        /// <summary>
        /// Sets X and Y when isCurrentPosition is true, else the DestDisplayInfo targets.
        /// </summary>
        public void Layout(List<ILayoutableUI> items, bool isCurrentPosition)
        {
            foreach (ILayoutableUI item in items)
            {
                double x = minX + DoubleUtil.GetRandomValue(maxX - minX);
                double y = minY + DoubleUtil.GetRandomValue(maxY - minY);
                if (isCurrentPosition)
                {
                    item.X = x;
                    item.Y = y;
                }
                else
                {
                    item.DestDisplayInfo.X = x;
                    item.DestDisplayInfo.Y = y;
                }
            }
        }
    }
}

namespace PQMT.Controls.Flash
{
    public static class Global
    {
        /// <summary>
        /// The primary screen's rectangle.
        /// </summary>
        public static Rect StageRect
        {
            get { return new Rect(0, 0, SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight); }
        }
    }

    /// <summary>
    /// A Canvas placed by X and Y, scaled by ScaleX and ScaleY and turned by Rotation (degrees)
    /// about its origin, through its RenderTransform.
    /// </summary>
    public class Sprite : Canvas, ILayoutableUI
    {
        public static readonly DependencyProperty XProperty = RegisterTransformProperty("X", 0.0);
        public static readonly DependencyProperty YProperty = RegisterTransformProperty("Y", 0.0);
        public static readonly DependencyProperty RotationProperty = RegisterTransformProperty("Rotation", 0.0);
        private static readonly DependencyProperty ScaleXProperty = RegisterTransformProperty("ScaleX", 1.0);
        private static readonly DependencyProperty ScaleYProperty = RegisterTransformProperty("ScaleY", 1.0);

        private readonly ScaleTransform scaleTransform = new ScaleTransform();
        private readonly RotateTransform rotateTransform = new RotateTransform();
        private readonly TranslateTransform translateTransform = new TranslateTransform();
        private readonly DisplayInfo destDisplayInfo = new DisplayInfo();

        public Sprite()
        {
            ConvertRenderTransformToTransformGroup();
        }

        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        public double ScaleY
        {
            get { return (double)GetValue(ScaleYProperty); }
            set { SetValue(ScaleYProperty, value); }
        }

        public double Rotation
        {
            get { return (double)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }

        public DisplayInfo DestDisplayInfo
        {
            get { return destDisplayInfo; }
        }

        /// <summary>
        /// Makes the RenderTransform the sprite's scale, rotation and translation, set from the
        /// current values.
        /// </summary>
        public void ConvertRenderTransformToTransformGroup()
        {
            UpdateTransforms();
            TransformGroup group = new TransformGroup();
            group.Children.Add(scaleTransform);
            group.Children.Add(rotateTransform);
            group.Children.Add(translateTransform);
            RenderTransform = group;
        }

        private void UpdateTransforms()
        {
            scaleTransform.ScaleX = ScaleX;
            scaleTransform.ScaleY = ScaleY;
            rotateTransform.Angle = Rotation;
            translateTransform.X = X;
            translateTransform.Y = Y;
        }

        private static DependencyProperty RegisterTransformProperty(string name, double defaultValue)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(Sprite),
                new PropertyMetadata(defaultValue, (d, e) => ((Sprite)d).UpdateTransforms()));
        }
    }
}
