/*
 * Border that paints its background and border as an ellipse filling its arranged size, clipped to
 * that ellipse. It places its child in the rectangle inscribed in that ellipse at 45 degrees, so
 * the content stays inside the curve.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQMT;
using PQMT.Util;

namespace MediaViewer.Controls.Decorators
{
    public class EllipseDecorator:Border
    {
        protected override void OnRender(DrawingContext drawingContext)
        {
            double mWidth = ActualWidth;
            double mHeight = ActualHeight;

            double radiusX =mWidth / 2;
            double radiusY = mHeight / 2;
            Point center = new Point(radiusX, radiusY);

            // Only the left edge of BorderThickness sets the stroke width; the other edges are
            // ignored.
            double thickNess = BorderThickness.Left;
            EllipseGeometry roundedRectangleGeo = new EllipseGeometry(center, radiusX, radiusY);

            //Set Clip
            drawingContext.PushClip(roundedRectangleGeo);

            drawingContext.DrawGeometry(
                                        Background,
                                        new Pen(BorderBrush, thickNess),
                                        roundedRectangleGeo
                                        );
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double centerX = finalSize.Width/2;
            double centerY = finalSize.Height / 2;

            double angle = 3.1415926;

            // angle holds pi to seven decimals, so 45 * angle / 180 is 45 degrees in radians. For
            // 200x100 this gives about 70.7 and 35.4, and a child rectangle from (29.3, 14.6) to
            // (170.7, 85.4).
            double childX = centerX * Math.Cos(45 * angle / 180);
            double childY = centerY * Math.Sin(45 * angle / 180);


            Rect childRect = new Rect(new Point(centerX - childX, centerY - childY),
                                      new Point(centerX + childX,centerY + childY));
            if (Child != null)
            {
                Child.Arrange(childRect);
            }

            return finalSize;
        }

    }
}
