// Stand-in for the multitouch SDK's tweener: animates a double dependency property over time
// along an easing equation.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using PQMT.Animation.Easing;

namespace PQMT.Animation.Easing
{
    /// <summary>
    /// The value at time t of a change c from b that lasts d.
    /// </summary>
    public delegate double EasingEquation(double t, double b, double c, double d);
}

namespace PQMT.Animation.Tweener
{
    public static class Equations
    {
        public static double Linear(double t, double b, double c, double d)
        {
            return c * t / d + b;
        }
    }

    public static class DefaultEquations
    {
        public static double Circ_EaseInOut(double t, double b, double c, double d)
        {
            t /= d / 2;
            if (t < 1)
                return -c / 2 * (Math.Sqrt(1 - t * t) - 1) + b;
            t -= 2;
            return c / 2 * (Math.Sqrt(1 - t * t) + 1) + b;
        }
    }

    /// <summary>
    /// Tweens advance on each rendered frame. A new tween of a property replaces the one running.
    /// </summary>
    public static class DoubleTweener
    {
        private const int DefaultDuration = 200;

        private class Tween
        {
            public DependencyObject Target;
            public DependencyProperty Property;
            public EasingEquation Equation;
            public double From;
            public double To;
            public double Start;
            public double Duration;
            public EventHandler OnComplete;
        }

        private static readonly List<Tween> Tweens = new List<Tween>();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static bool isRendering;

        /// <summary>
        /// Tweens from the current value to to over duration milliseconds.
        /// </summary>
        public static void AddTween(DependencyObject target, DependencyProperty dp, EasingEquation equation, double to, int duration)
        {
            AddTween(target, dp, equation, (double)target.GetValue(dp), to, 0, duration);
        }

        /// <summary>
        /// Tweens from from to to, after delay milliseconds, over duration milliseconds or, when
        /// given, durationTimeSpan seconds; then calls onComplete with the target.
        /// </summary>
        public static void AddTween(DependencyObject target, DependencyProperty dp, EasingEquation equation, double from, double to,
            int delay = 0, int duration = DefaultDuration, EventHandler onComplete = null, double durationTimeSpan = double.NaN)
        {
            Tweens.RemoveAll(t => t.Target == target && t.Property == dp);
            Tween tween = new Tween();
            tween.Target = target;
            tween.Property = dp;
            tween.Equation = equation;
            tween.From = from;
            tween.To = to;
            tween.Start = Clock.Elapsed.TotalMilliseconds + delay;
            tween.Duration = double.IsNaN(durationTimeSpan) ? duration : durationTimeSpan * 1000;
            tween.OnComplete = onComplete;
            Tweens.Add(tween);
            if (!isRendering)
            {
                isRendering = true;
                CompositionTarget.Rendering += OnRendering;
            }
        }

        private static void OnRendering(object sender, EventArgs e)
        {
            double now = Clock.Elapsed.TotalMilliseconds;
            foreach (Tween tween in Tweens.ToArray())
            {
                double time = now - tween.Start;
                if (time < 0 || !Tweens.Contains(tween))
                    continue;
                if (time < tween.Duration)
                {
                    tween.Target.SetValue(tween.Property, tween.Equation(time, tween.From, tween.To - tween.From, tween.Duration));
                    continue;
                }
                tween.Target.SetValue(tween.Property, tween.To);
                Tweens.Remove(tween);
                if (tween.OnComplete != null)
                    tween.OnComplete(tween.Target, EventArgs.Empty);
            }
            if (Tweens.Count == 0)
            {
                isRendering = false;
                CompositionTarget.Rendering -= OnRendering;
            }
        }
    }
}
