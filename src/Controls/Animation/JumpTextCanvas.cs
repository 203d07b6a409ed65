/*
 * Shows a string as a centred row of one-character TextBlocks and makes each character hop
 * vertically. The TimerCanvas base drives the hops through the TimerAnimation override, passing a
 * 1-based index. Children are built on the first Loaded and rebuilt whenever FontSize, ItemWidth,
 * ItemHeight or JumpString change after loading, and LayoutChildren then places them. Once
 * AddInteractiveHandlers has run, mouse or touch entering a character replays its hop, throttled
 * per character through interactiveStartTickDict. SkipAnimation snaps every character back to its
 * resting layout at full opacity.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQ.Multitouch;
using PQ.Multitouch.Controls;
using MediaViewer.Util;
using System.Windows.Media.Animation;
using PQMT.Animation.Easing;

namespace MediaViewer.Controls.Animation
{
    public class JumpTextCanvas : TimerCanvas
    {
        /// <summary>
        /// 动画时长
        /// </summary>
        private const int AnimationDuration = 500;

        public JumpTextCanvas()
        {
            // Characters start invisible, and TimerAnimation fades each one in when its turn
            // comes. Starting the animation automatically on a rebuild is off by default.
            TextOpacity = 0;
            IsImmediateAnimationOnTextChanged = false;
            TextAnimationDuration = 300;
            // Building waits for Loaded because LayoutChildren centres the row on ActualWidth and
            // ActualHeight.
            Loaded += Onloaded;
        }

        void Onloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed so the initial build runs once; later rebuilds come only from
            // OnReLayout.
            Loaded -= Onloaded;
            AddTextBlocks();
        }

        /// <summary>
        /// Discards all existing characters and creates one TextBlock per char of JumpString, using
        /// the current size, font, colour and opacity. TextColor, TextOpacity and
        /// IsImmediateAnimationOnTextChanged are plain properties, so changing them takes effect
        /// only at the next rebuild. JumpString is read through .Length, so it must not be null.
        /// </summary>
        public void AddTextBlocks()
        {
            Children.Clear();
            AnimationTotalCount = JumpString.Length;
            // An empty string leaves the canvas with no children and skips both layout and
            // animation.
            if (AnimationTotalCount == 0)
            {
                return;
            }
            for (int i = 0; i < AnimationTotalCount; i++)
            {
                TextBlock tb = new TextBlock();
                tb.Width = ItemWidth;
                tb.Height = ItemHeight;
                tb.FontSize = FontSize;
                tb.Text = JumpString[i].ToString();
                tb.Opacity = TextOpacity;
                tb.Foreground = new SolidColorBrush(TextColor);
                tb.TextAlignment = TextAlignment.Center;
                Children.Add(tb);
            }

            LayoutChildren();
            if (IsImmediateAnimationOnTextChanged)
            {
                StartAnimation();
            }
        }

        /// <summary>
        /// Centres the row in both directions. With 5 children, ItemWidth 40 and ActualWidth 400,
        /// totalWidth is 200 and startLeft is 100, so the lefts are 100, 140, 180, 220 and 260. A
        /// canvas narrower than the row gives a negative startLeft, and the row then overflows
        /// evenly on both sides.
        /// </summary>
        public override void LayoutChildren()
        {
            if (Children.Count == 0)
            {
                return;
            }
            // left+i*width<==>left+(n-1)*width=width
            int childCount = Children.Count;
            double totalWidth = childCount * ItemWidth;
            double startLeft = (ActualWidth - totalWidth) / 2;
            double startTop = (ActualHeight - ItemHeight) / 2;
            for (int i = 0; i < Children.Count; i++)
            {
                UIElement item = Children[i];
                item.SetValue(Canvas.LeftProperty, startLeft + i * ItemWidth);
                item.SetValue(Canvas.TopProperty, startTop);
            }
        }

        #region PQMT.Controls.TimerCanvas
        /// <summary>
        /// Plays one character's hop; animationIndex is 1-based, hence the -1. The character is
        /// first moved half an item height off its resting top, then key-framed to the same
        /// distance on the opposite side and back to rest, while its opacity animates from 0 to 1.
        /// Odd and even positions move in opposite directions: with ItemHeight 40 and resting top
        /// T, index 1 goes T+20, T-20, T and index 2 goes T-20, T+20, T. Returns
        /// TextAnimationDuration to the caller.
        /// </summary>
        protected override double TimerAnimation(int animationIndex)
        {
            double duration = TextAnimationDuration;
            TextBlock tb = (TextBlock)Children[animationIndex - 1];
            double oriTop = (double)tb.GetValue(Canvas.TopProperty);
            double moveHeight = ItemHeight / 2;
            double jumpTop = -moveHeight;
            double fallDown = moveHeight;

            if (animationIndex % 2 == 1)
            {
                jumpTop = -jumpTop;
                fallDown = -fallDown;
            }
            // Set before the animation starts so the character already sits at the first key
            // value.
            tb.SetValue(Canvas.TopProperty, jumpTop + oriTop);
            tb.StartKeyFrameAnimation
                (
                    Canvas.TopProperty,
                    jumpTop + oriTop,
                    fallDown + oriTop,
                    oriTop,
                    0.2,
                    0.3,
                    0.25,
                    0.75
                );

            tb.StartDoubleAnimation(UIElement.OpacityProperty, 0, 1, 0.1);
            return duration;
        }
        #endregion

        #region PQMT.Controls.TimerCanvas virtuals


        /// <summary>
        /// Hooks both mouse enter and touch enter to the same handler and seeds each character's
        /// last-hop tick at 0. Dictionary.Add throws if a character is already registered, so calls
        /// must alternate with RemInteractiveHandlers.
        /// </summary>
        public override void AddInteractiveHandlers()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                TextBlock mt = (TextBlock)Children[i];
                mt.MouseEnter += OnMouseEnter;
                mt.AddHandler(TouchEvent.TouchEnterEvent, new RoutedEventHandler(OnMouseEnter));
                interactiveStartTickDict.Add(mt, 0);
            }
        }

        public override void RemInteractiveHandlers()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                TextBlock mt = (TextBlock)Children[i];
                mt.MouseEnter -= OnMouseEnter;
                // A fresh delegate still removes the handler, because delegates to the same method
                // and target compare equal.
                mt.RemoveHandler(TouchEvent.TouchEnterEvent, new RoutedEventHandler(OnMouseEnter));
                interactiveStartTickDict.Remove(mt);
            }
        }

        Dictionary<TextBlock, int> interactiveStartTickDict = new Dictionary<TextBlock, int>();
        /// <summary>
        /// Replays the entered character's hop only if more than AnimationDuration ms have passed
        /// since its last pointer-triggered hop, then stamps the current tick. The sender must have
        /// been registered by AddInteractiveHandlers, or the dictionary lookup throws.
        /// </summary>
        private void OnMouseEnter(object sender, RoutedEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            if (Environment.TickCount - interactiveStartTickDict[tb] > AnimationDuration)
            {
                TimerAnimation(Children.IndexOf(tb) + 1);
                interactiveStartTickDict[tb] = Environment.TickCount;
            }
        }
        #endregion

        public bool IsImmediateAnimationOnTextChanged { get; set; }

        /// <summary>
        /// 到底部所需时间
        /// </summary>
        public double TextAnimationDuration { get; set; }

        public Color TextColor { get; set; }

        public double TextOpacity { get; set; }

        #region DependencyProperty

        public double FontSize
        {
            set { SetValue(FontSizeProperty, value); }
            get { return (double)GetValue(FontSizeProperty); }
        }

        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register
            ("FontSize", typeof(double), typeof(JumpTextCanvas),
            new FrameworkPropertyMetadata((double)24, new PropertyChangedCallback(OnReLayout)));


        public double ItemWidth
        {
            set { SetValue(ItemWidthProperty, value); }
            get { return (double)GetValue(ItemWidthProperty); }
        }

        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register
            ("ItemWidth", typeof(double), typeof(JumpTextCanvas),
            new FrameworkPropertyMetadata((double)40, new PropertyChangedCallback(OnReLayout)));


        public double ItemHeight
        {
            set { SetValue(ItemHeightProperty, value); }
            get { return (double)GetValue(ItemHeightProperty); }
        }

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register
            ("ItemHeight", typeof(double), typeof(JumpTextCanvas),
            new FrameworkPropertyMetadata((double)40, new PropertyChangedCallback(OnReLayout)));

        public string JumpString
        {
            set { SetValue(JumpStringProperty, value); }
            get { return (string)GetValue(JumpStringProperty); }
        }

        public static readonly DependencyProperty JumpStringProperty =
            DependencyProperty.Register
            ("JumpString", typeof(string), typeof(JumpTextCanvas),
            new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnReLayout)));

        /// <summary>
        /// Shared change callback for all four dependency properties. Before Loaded it does
        /// nothing, because Onloaded performs the first build.
        /// </summary>
        private static void OnReLayout(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            JumpTextCanvas jtc = ((JumpTextCanvas)o);
            if (jtc.IsLoaded)
            {
                jtc.AddTextBlocks();
            }
        }
        #endregion

        /// <summary>
        /// After the base skip, re-running LayoutChildren returns every character to its resting
        /// top. Opacity is forced to 1 so that characters which never got their turn still become
        /// visible.
        /// </summary>
        public override void SkipAnimation()
        {
            base.SkipAnimation();
            LayoutChildren();
            for (int i = 0; i < Children.Count; i++)
            {
                UIElement tb = Children[i];
                tb.SetValue(OpacityProperty, (double)1);
            }
        }
    }
}
