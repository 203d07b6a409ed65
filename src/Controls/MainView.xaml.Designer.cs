namespace MediaViewer.Controls {
    
    
    public partial class MainView : MediaViewer.Controls.Animation.TimerCanvas, System.Windows.Markup.IComponentConnector {
        
        internal MediaViewer.Controls.View.MainContentView ContentView;
        
        internal System.Windows.Controls.Canvas Background;
        
        internal System.Windows.Media.RectangleGeometry BackgroundMask;
        
        internal System.Windows.Controls.Grid Container;
        
        internal MediaViewer.Controls.Animation.TextAnimCanvas TextAnimator;
        
        internal System.Windows.Controls.Image SkipAnimationBtn;
        
        internal System.Windows.Controls.Image LogoImage;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MediaViewer;component/controls/mainview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Background = ((System.Windows.Controls.Canvas)(target));
            return;
            case 2:
            this.BackgroundMask = ((System.Windows.Media.RectangleGeometry)(target));
            return;
            case 3:
            this.Container = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.TextAnimator = ((MediaViewer.Controls.Animation.TextAnimCanvas)(target));
            return;
            case 5:
            this.SkipAnimationBtn = ((System.Windows.Controls.Image)(target));
            return;
            case 6:
            this.LogoImage = ((System.Windows.Controls.Image)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
