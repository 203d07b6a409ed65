/*
 * A multi-touch button that adds an IsTouchChildren flag, which the constructor sets to false.
 */
using PQ.Multitouch;
using PQ.Multitouch.Controls;

namespace MediaViewer.Controls.Basic
{
    /// <summary>
    /// 多触摸按钮
    /// </summary>
    public class MVButton : TouchButton, ITouchable
    {
        public bool IsTouchChildren
        {
            get;
            set;
        }

        public MVButton()
        {
            IsTouchChildren = false;
        }

    }
}
