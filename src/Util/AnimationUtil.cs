/*
 * Helpers that start WPF double and Rect animations on any IAnimatable property. Each runs either
 * as a simple from-to animation or as a sequence of linear key frames whose times are absolute
 * seconds from the animation's start. Each call replaces whatever animation is already running on
 * that property.
 */
using System;
using System.Linq;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;

namespace MediaViewer.Util
{
    public static class AnimationUtil
    {
        public static void StartDoubleAnimation(this IAnimatable animObj, DependencyProperty dp, double from, double to, double duration)
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = from;
            animation.To = to;
            animation.Duration = TimeSpan.FromSeconds(duration);
            animObj.BeginAnimation(dp, animation);
        }

        /// <summary>
        /// Snaps the property to start, then runs linearly to middle at second1 and on to end at
        /// second2, which is the total duration. For example, start 0, middle 1.2, end 1, second1
        /// 0.2 and second2 0.5 overshoot to 1.2 in 0.2 s and settle at 1 by 0.5 s. The two ratios
        /// must each lie between 0 and 1 and together not exceed 1, or WPF throws.
        /// </summary>
        public static void StartKeyFrameAnimation(this IAnimatable animObj, DependencyProperty dp, double start, double middle, double end, double second1, double second2, double decelerationRatio, double accelerationRatio)
        {
            // Targets that are not DependencyObjects skip this, so their first frame starts from
            // the property's current value.
            if (animObj is DependencyObject)
                (animObj as DependencyObject).SetValue(dp, start);
            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            animation.Duration = TimeSpan.FromSeconds(second2);
            animation.DecelerationRatio = decelerationRatio;
            animation.AccelerationRatio = accelerationRatio;
            LinearDoubleKeyFrame f1 = new LinearDoubleKeyFrame();
            f1.Value = middle;
            f1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(second1));
            LinearDoubleKeyFrame f2 = new LinearDoubleKeyFrame();
            f2.Value = end;
            f2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(second2));
            animation.KeyFrames.Add(f1);
            animation.KeyFrames.Add(f2);
            animObj.BeginAnimation(dp, animation);
        }

        /// <summary>
        /// Unlike the overload above, this is not an extension method. The start value is applied
        /// at once, so the property holds start during the BeginTime delay of startsecond.
        /// middleSecondList must have at least as many entries as middleList.
        /// </summary>
        public static void StartKeyFrameAnimation(IAnimatable animObj, DependencyProperty dp, double start, double end,
            double[] middleList, double startsecond, double endsecond, double[] middleSecondList, double decelerationRatio, double accelerationRatio)
        {
            if (animObj is DependencyObject)
                (animObj as DependencyObject).SetValue(dp, start);
            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            animation.Duration = TimeSpan.FromSeconds(endsecond);
            animation.BeginTime = TimeSpan.FromSeconds(startsecond);
            animation.DecelerationRatio = decelerationRatio;
            animation.AccelerationRatio = accelerationRatio;
            for (int i = 0; i < middleList.Length; i++)
            {
                LinearDoubleKeyFrame f = new LinearDoubleKeyFrame();
                f.Value = middleList[i];
                f.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(middleSecondList[i]));
                animation.KeyFrames.Add(f);
            }
            LinearDoubleKeyFrame fend = new LinearDoubleKeyFrame();
            fend.Value = end;
            fend.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(endsecond));
            animation.KeyFrames.Add(fend);
            animObj.BeginAnimation(dp, animation);
        }

        /// <summary>
        /// Nothing is set before the animation starts, so the first segment runs from the
        /// property's current base value to middle.
        /// </summary>
        public static void StartKeyFrameRectAnimation(IAnimatable animObj, DependencyProperty dp, Rect start, Rect middle, Rect end, double second1, double second2, double decelerationRatio, double accelerationRatio)
        {
            RectAnimationUsingKeyFrames animation = new RectAnimationUsingKeyFrames();
            animation.Duration = TimeSpan.FromSeconds(second2);
            animation.DecelerationRatio = decelerationRatio;
            animation.AccelerationRatio = accelerationRatio;
            LinearRectKeyFrame f1 = new LinearRectKeyFrame();
            f1.Value = middle;
            f1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(second1));
            LinearRectKeyFrame f2 = new LinearRectKeyFrame();
            f2.Value = end;
            f2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(second2));
            animation.KeyFrames.Add(f1);
            animation.KeyFrames.Add(f2);
            animObj.BeginAnimation(dp, animation);
        }
    }
}
