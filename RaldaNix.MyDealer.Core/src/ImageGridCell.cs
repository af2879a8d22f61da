/*
 * Grid cell that shows one image whose URL is the cell's BindingContext string. InitializeCell
 * builds a white AbsoluteLayout sized to CellSize and puts the UrlImage in it. SetupCell passes
 * the URL to that image each time the cell is bound or recycled. OnSizeChanged stretches the image
 * and its down-sample size to match the new cell size.
 */
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace RaldaNix.MyDealer.Core
{
    public class ImageGridCell: FastGridCell
    {
        private UrlImage _image;

        public string ImageSource
        {
            get
            {
                // Casts BindingContext directly, so the cell needs a string or null as its
                // context.
                return (string)BindingContext;
            }
        }

        public override void OnSizeChanged(Size size)
        {
            base.OnSizeChanged (size);

            AbsoluteLayout.SetLayoutBounds (_image, new Rectangle (0.0, 0.0, size.Width, size.Height));

            _image.DownSampleWidth = size.Width;
            _image.DownSampleHeight = size.Height;
        }

        private AbsoluteLayout _simpleLayout;

        public ImageGridCell () : base()
        {
            _image = new UrlImage ();
            _simpleLayout = new AbsoluteLayout {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        protected override void SetupCell (bool isRecycled)
        {
            // A null or empty source leaves ImageUrl as it was.
            if (! string.IsNullOrEmpty (ImageSource)) {
                _image.ImageUrl = ImageSource;
            }
        }

        protected override void InitializeCell ()
        {
            var cellWidth = this.CellSize.Width;
            var cellHeight = this.CellSize.Height;

            // Replaces the layout created in the constructor; only this instance becomes the
            // cell's View.
            this._simpleLayout = new AbsoluteLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = cellWidth,
                HeightRequest = cellHeight,
                BackgroundColor = Color.White

            };

            _image.BackgroundColor = Color.Transparent;
            _image.Aspect = Aspect.AspectFit;

            // The image is placed at the origin and fills the full cell width and height.
            _simpleLayout.Children.Add (_image, new Rectangle (0.0, 0.0, cellWidth, cellHeight));

            this.View = _simpleLayout;
        }
    }
}
