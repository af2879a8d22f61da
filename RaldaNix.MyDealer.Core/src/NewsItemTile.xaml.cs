/*
 * Tile that shows a NewsItem supplied through the bindable TileInfo property. The constructor sets
 * each label and image's binding context to the tile itself, so their bindings read TileInfo. It
 * then shows the tablet grid or the phone grid, depending on the device idiom.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldaNix.MyDealer.Core
{
    public partial class NewsItemTile : StackLayout
    {
        /// <summary>
        /// NewsItem.Default() runs once, when the type is initialized, so that one default item is
        /// shared by every tile not given its own.
        /// </summary>
        public static readonly BindableProperty TileInfoProperty = BindableProperty.Create<NewsItemTile, NewsItem>(p => p.TileInfo, NewsItem.Default(), BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate<NewsItem>));

        public NewsItem TileInfo
        {
            get { return (NewsItem)GetValue(TileInfoProperty); }
            set { SetValue(TileInfoProperty, value); }
        }

        public NewsItemTile()
        {
            InitializeComponent();
            lblCategorie.BindingContext = this;
            imgBackground.BindingContext = this;
            lblTitle.BindingContext = this;
            lblCategoryPhone.BindingContext = this;
            imgBackgroundPhone.BindingContext = this;
            lblTitlePhone.BindingContext = this;

            tabletGrid.IsVisible = Device.Idiom != TargetIdiom.Phone;
            phoneGrid.IsVisible = Device.Idiom == TargetIdiom.Phone;
        }
    }
}
