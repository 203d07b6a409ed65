namespace MediaViewer.Controls.View {
    
    
    public partial class MediaView : System.Windows.Controls.Grid, System.Windows.Markup.IComponentConnector {
        
        internal MediaViewer.Controls.View.MediaView LayoutRoot;
        
        internal System.Windows.Controls.Image LogoImage;
        
        internal System.Windows.Controls.Canvas MediaLayer;
        
        internal System.Windows.Controls.Canvas MediaContainer;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MediaViewer;component/controls/view/mediaview/mediaview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LayoutRoot = ((MediaViewer.Controls.View.MediaView)(target));
            return;
            case 2:
            this.LogoImage = ((System.Windows.Controls.Image)(target));
            return;
            case 3:
            this.MediaLayer = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            this.MediaContainer = ((System.Windows.Controls.Canvas)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
