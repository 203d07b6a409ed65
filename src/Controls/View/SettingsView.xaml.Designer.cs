namespace MediaViewer.Controls.View {
    using System;
    
    
    /// <summary>
    /// SettingsView
    /// </summary>
    public partial class SettingsView : System.Windows.Controls.Grid, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        internal System.Windows.Controls.Border SettingBorder;
        
        internal System.Windows.Controls.Canvas SettingCanvas;
        
        internal System.Windows.Controls.TextBlock MediaPathTextBox;
        
        internal PQ.Multitouch.Controls.TouchButton BrowserBtn;
        
        internal PQ.Multitouch.Controls.TouchButton AddToMediaLibraryBtn;
        
        internal MediaViewer.Controls.View.MediaListBox MediaLibList;
        
        internal PQ.Multitouch.Controls.TouchButton OKBtn;
        
        internal PQ.Multitouch.Controls.TouchButton CancelBtn;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MediaViewer;component/controls/view/settingsview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\Controls\View\SettingsView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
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
            this.SettingBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 2:
            this.SettingCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 3:
            this.MediaPathTextBox = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.BrowserBtn = ((PQ.Multitouch.Controls.TouchButton)(target));
            
            #line 16 "..\..\Controls\View\SettingsView.xaml"
            this.BrowserBtn.Click += new System.Windows.RoutedEventHandler(this.OnBrowserClick);
            
            #line default
            #line hidden
            return;
            case 5:
            this.AddToMediaLibraryBtn = ((PQ.Multitouch.Controls.TouchButton)(target));
            
            #line 24 "..\..\Controls\View\SettingsView.xaml"
            this.AddToMediaLibraryBtn.Click += new System.Windows.RoutedEventHandler(this.OnAddToMediaLibraryClick);
            
            #line default
            #line hidden
            return;
            case 6:
            this.MediaLibList = ((MediaViewer.Controls.View.MediaListBox)(target));
            return;
            case 7:
            this.OKBtn = ((PQ.Multitouch.Controls.TouchButton)(target));
            
            #line 66 "..\..\Controls\View\SettingsView.xaml"
            this.OKBtn.Click += new System.Windows.RoutedEventHandler(this.OKBtn_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.CancelBtn = ((PQ.Multitouch.Controls.TouchButton)(target));
            
            #line 69 "..\..\Controls\View\SettingsView.xaml"
            this.CancelBtn.Click += new System.Windows.RoutedEventHandler(this.CancelBtn_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
