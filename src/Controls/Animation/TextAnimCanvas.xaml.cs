/*
 * Plays a fixed six-step text intro on top of TimerCanvas. Its timer calls TimerAnimation with
 * step numbers 1 to AnimationTotalCount and waits the returned number of milliseconds before the
 * next step. The steps start the two jumping texts, scale scaleText2, slide both jumping texts
 * into place and fade in the bottom text. SkipAnimation stops the sequence and writes the end
 * values the steps animate toward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MediaViewer.Util;

namespace MediaViewer.Controls.Animation {
    /// <summary>
    /// Interaction logic for TextAnimCanvas.xaml
    /// </summary>
    public partial class TextAnimCanvas : TimerCanvas {
        public TextAnimCanvas()
            : base() {
            InitializeComponent();
            // This must equal the highest case below. TimerCanvas raises its completion event on
            // the tick after step 6.
            AnimationTotalCount = 6;
        }
        protected override double TimerAnimation(int animationIndex) {
            // This is the fallback delay for an index with no matching case.
            double interval = 1000;
            switch (animationIndex) {
                case 1:
                    //Start jumpText1
                    jumpText1.StartAnimation();
                    interval = 1000;
                    break;
                case 2:
                    //Start scaleText2 Animation
                    scaleText2.Opacity = 1;
                    // Centering the origin makes the text scale from its middle. ScaleX and ScaleY
                    // get identical arguments, so the scale stays uniform.
                    scaleText2.RenderTransformOrigin = new Point(0.5, 0.5);
                    ScaleTransform scaleAnim = new ScaleTransform();
                    scaleText2.RenderTransform = scaleAnim;
                    AnimationUtil.StartKeyFrameAnimation(scaleAnim, ScaleTransform.ScaleXProperty, 0.5, 2.5, 1.2, 0.1, 0.2, 0.5, 0.5);
                    AnimationUtil.StartKeyFrameAnimation(scaleAnim, ScaleTransform.ScaleYProperty, 0.5, 2.5, 1.2, 0.1, 0.2, 0.5, 0.5);
                    interval = 200;
                    break;
                case 3:
                    //Start jumpText2
                    jumpText2.StartAnimation();
                    interval = 2000;
                    break;
                case 4:
                    //Start transition Left
                    AnimationUtil.StartKeyFrameAnimation(jumpText1, Canvas.LeftProperty, (double)jumpText1.GetValue(Canvas.LeftProperty), 10, 60, 0.1, 0.2, 0.5, 0.5);
                    AnimationUtil.StartKeyFrameAnimation(jumpText2, Canvas.LeftProperty, (double)jumpText2.GetValue(Canvas.LeftProperty), 260 + 50, 260, 0.1, 0.2, 0.5, 0.5);
                    interval = 400;
                    break;
                case 5:
                    //Start transition Top
                    AnimationUtil.StartKeyFrameAnimation(jumpText1, Canvas.TopProperty, (double)jumpText1.GetValue(Canvas.TopProperty), 60 + 30, 60, 0.1, 0.2, 0.5, 0.5);
                    AnimationUtil.StartKeyFrameAnimation(jumpText2, Canvas.TopProperty, (double)jumpText2.GetValue(Canvas.TopProperty), 60 - 30, 60, 0.1, 0.2, 0.5, 0.5);                 
                    interval = 1000;
                    break;
                case 6:                    
                    //Start bottomText showed and transition
                    AnimationUtil.StartDoubleAnimation(bottomTextBlock, Canvas.OpacityProperty, 0, 0.85, 0.1);
                    AnimationUtil.StartDoubleAnimation(bottomTextBlock, Canvas.LeftProperty, (double)bottomTextBlock.GetValue(Canvas.LeftProperty), 100, 0.1);
                    interval = 200;
                    break;
            }
            return interval;
        }

        /// <summary>
        /// The base call stops the timer first, so no later step can overwrite the end state set
        /// here. The values match the last ones passed in steps 2, 4, 5 and 6, such as scale 1.2
        /// and bottom-text opacity 0.85 at left 100.
        /// </summary>
        public override void SkipAnimation() {
            base.SkipAnimation();
            jumpText1.SkipAnimation();
            jumpText1.SetValue(Canvas.LeftProperty, 60.0);
            jumpText1.SetValue(Canvas.TopProperty, 60.0);
            jumpText2.SkipAnimation();
            jumpText2.SetValue(Canvas.LeftProperty, 260.0);
            jumpText2.SetValue(Canvas.TopProperty, 60.0);
            scaleText2.Opacity = 1;
            scaleText2.RenderTransformOrigin = new Point(0.5, 0.5);           
            ScaleTransform scaleAnim = new ScaleTransform();
            scaleText2.RenderTransform = scaleAnim;
            scaleAnim.SetValue(ScaleTransform.ScaleXProperty, 1.2);
            scaleAnim.SetValue(ScaleTransform.ScaleYProperty, 1.2);
            //bottomTextBlock
            bottomTextBlock.Opacity = 0.85;
            bottomTextBlock.SetValue(Canvas.LeftProperty, 100.0);
        }
    }

}
