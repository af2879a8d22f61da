/*
 * Xamarin.Forms image whose Source follows two bindable strings: a change to either the URL or the
 * placeholder recomputes Source. The URL is used when it is non-empty and the placeholder
 * otherwise. An absolute URI becomes a URI image source, and anything else is loaded as a file
 * name. The size, crop and dispose properties only store their values; nothing in this class reads
 * them.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Image loaded from a URL, showing the placeholder while there is none. The down-sample size,
    /// crop and dispose flags are hints for the platform's image loader.
    /// </summary>
    public class UrlImage : Image
    {
        /// <summary>
        /// The URL and the placeholder share one changed callback that reads both, so setting them
        /// in either order gives the same Source.
        /// </summary>
        public static readonly BindableProperty ImageUrlProperty =
            BindableProperty.Create(nameof(ImageUrl), typeof(string), typeof(UrlImage), null, propertyChanged: (b, o, n) => ((UrlImage)b).UpdateSource());

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(UrlImage), null, propertyChanged: (b, o, n) => ((UrlImage)b).UpdateSource());

        public static readonly BindableProperty DownSampleWidthProperty =
            BindableProperty.Create(nameof(DownSampleWidth), typeof(double), typeof(UrlImage), 0.0);

        public static readonly BindableProperty DownSampleHeightProperty =
            BindableProperty.Create(nameof(DownSampleHeight), typeof(double), typeof(UrlImage), 0.0);

        public static readonly BindableProperty CropProperty =
            BindableProperty.Create(nameof(Crop), typeof(bool), typeof(UrlImage), false);

        public static readonly BindableProperty DisposeableProperty =
            BindableProperty.Create(nameof(Disposeable), typeof(bool), typeof(UrlImage), false);

        public string ImageUrl
        {
            get { return (string)GetValue(ImageUrlProperty); }
            set { SetValue(ImageUrlProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public double DownSampleWidth
        {
            get { return (double)GetValue(DownSampleWidthProperty); }
            set { SetValue(DownSampleWidthProperty, value); }
        }

        public double DownSampleHeight
        {
            get { return (double)GetValue(DownSampleHeightProperty); }
            set { SetValue(DownSampleHeightProperty, value); }
        }

        public bool Crop
        {
            get { return (bool)GetValue(CropProperty); }
            set { SetValue(CropProperty, value); }
        }

        public bool Disposeable
        {
            get { return (bool)GetValue(DisposeableProperty); }
            set { SetValue(DisposeableProperty, value); }
        }

        void UpdateSource()
        {
            // Example: with ImageUrl empty and Placeholder "car.png", the placeholder is not an
            // absolute URI and loads as a file; once ImageUrl holds an absolute http address, that
            // URI replaces it.
            var source = string.IsNullOrEmpty(ImageUrl) ? Placeholder : ImageUrl;
            // When both strings are empty, the image is cleared.
            if (string.IsNullOrEmpty(source))
                Source = null;
            else
                Source = System.Uri.TryCreate(source, System.UriKind.Absolute, out var uri) ? ImageSource.FromUri(uri) : ImageSource.FromFile(source);
        }
    }
}
