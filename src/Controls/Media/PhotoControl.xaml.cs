/*
 * Shows a Photo model's image in a touch-enabled sprite, starting with the thumbnail and switching
 * to the full photo once the model reports it loaded. Assigning Model subscribes to the model's
 * PropertyChanged. _Model_PropertyChanged then swaps the Image source. When a thumbnail arrives it
 * also sizes the control to the thumbnail's pixels and raises OnThumbnailLoaded. The inner
 * ImageGrid is kept centred on the control's origin on load and on every render-size change.
 * MediaControl forwards EnableTouch and DisableTouch to a TouchBehavior that a subclass supplies,
 * which PhotoControl does in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using MediaViewer.Data;
using MediaViewer.TouchBehavior;
using PQMT.Controls.Flash;

namespace MediaViewer.Controls.Media
{
    public class MediaControl : Sprite
    {
        /// <summary>
        /// A subclass must assign this before EnableTouch or DisableTouch is called, because the
        /// base constructor leaves it null.
        /// </summary>
        protected TouchBehaviorBase TouchBehavior;
        public MediaControl()
        {

        }
        public void EnableTouch()
        {
            this.TouchBehavior.ActivateTouch();
        }
        public void DisableTouch()
        {
            this.TouchBehavior.DeactivateTouch();
        }
    }

    public partial class PhotoControl : MediaControl
    {
        public delegate void PhotoControlCallBack(PhotoControl sender);
        public event PhotoControlCallBack OnThumbnailLoaded;

        Photo _Model;
        public Photo Model
        {
            get { return _Model; }
            set
            {
                // Assigning the same model again does nothing, so the handler is never subscribed
                // twice to one model.
                if (_Model != value)
                {
                    // The old model is unhooked first so that its later changes no longer reach
                    // this control.
                    if (_Model != null)
                        _Model.PropertyChanged -= _Model_PropertyChanged;
                    _Model = value;

                    if (_Model != null)
                    {
                        // Gives the model a back-reference to the control that displays it.
                        _Model.ImageDisobj = this;
                        _Model.PropertyChanged += _Model_PropertyChanged;
                        // A thumbnail already loaded is taken as if it had just loaded, so the
                        // size and OnThumbnailLoaded follow it too.
                        if (_Model.IsThumbnailLoaded)
                            _Model_PropertyChanged(_Model, new System.ComponentModel.PropertyChangedEventArgs("IsThumbnailLoaded"));
                        else
                            ShowThumbnail();
                    }
                    else
                    {
                        // Clearing the model blanks the image, but Width and Height keep the
                        // values the last thumbnail gave them.
                        this.Image.Source = null;
                    }


                }
            }
        }
        public PhotoControl()
        {
            InitializeComponent();
            this.TouchBehavior = new PhotoTouchBehavior(this);
            this.Loaded += new RoutedEventHandler(PhotoControl_Loaded);
        }

        void PhotoControl_Loaded(object sender, RoutedEventArgs e)
        {
            CenterImageGrid();
            this.TouchBehavior.EnableTouch();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            CenterImageGrid();
            base.OnRenderSizeChanged(sizeInfo);
        }

        void CenterImageGrid()
        {
            // Offsets the grid by half its own size so its centre sits on the control's canvas
            // origin; for example, a 400 by 300 grid is placed at (-200, -150).
            Canvas.SetLeft(this.ImageGrid, -this.ImageGrid.Width / 2);
            Canvas.SetTop(this.ImageGrid, -this.ImageGrid.Height / 2);
        }

        void _Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Events that arrive after Model has been set to null are ignored.
            if (Model != null)
            {
                switch (e.PropertyName)
                {
                    case "IsPhotoLoaded":
                        {
                            // There are three outcomes: a loaded photo shows the full image; an
                            // unloaded photo on a live model falls back to the thumbnail, loading
                            // it if needed; a model that is disposing clears the image.
                            if (Model.IsPhotoLoaded)
                            {
                                this.Image.Source = _Model.BigPhoto;
                            }
                            else if(!Model.IsDisposing)
                            {
                                ShowThumbnail();
                            }
                            else
                            {
                                this.Image.Source = null;
                            }
                   
                        }
                        break;

                    case "IsThumbnailLoaded":
                        {
                            if (_Model.IsThumbnailLoaded)
                            {
                                this.Image.Source = _Model.Thumbnail;
                                // The control takes the thumbnail's pixel size before listeners
                                // are told, so OnThumbnailLoaded handlers already see the new
                                // Width and Height.
                                this.Width = _Model.Thumbnail.PixelWidth;
                                this.Height = _Model.Thumbnail.PixelHeight;
                                if (OnThumbnailLoaded != null)
                                {
                                    OnThumbnailLoaded(this);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// When no thumbnail exists yet, this only requests a load. The later IsThumbnailLoaded
        /// change comes back through _Model_PropertyChanged, which sets the source. _Model must not
        /// be null here.
        /// </summary>
        void ShowThumbnail()
        {
            if (_Model.IsThumbnailLoaded)
                this.Image.Source = _Model.Thumbnail;
            else
                _Model.LoadThumbnail();
        }
    }
}
