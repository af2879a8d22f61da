/*
 * Shows a news item in a grid cell as one NewsItemTile inside an AbsoluteLayout. InitializeCell
 * sizes the layout to CellSize and sets it as View; SetupCell hands the bound NewsItem to the
 * tile; OnSizeChanged stretches the tile to the new size.
 */
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public class NewsItemGridCell : FastGridCell
	{
		NewsItemTile tile;
		AbsoluteLayout simpleLayout;

		protected override void SetupCell(bool isRecycled)
		{
			if (tileInfo != null)
			{
				tile.TileInfo = tileInfo;
			}

		}

		protected override void InitializeCell()
		{
			double w = CellSize.Width;
			double h = CellSize.Height;

			simpleLayout = new AbsoluteLayout 
			{
				WidthRequest = w,
				HeightRequest = h,
				BackgroundColor = Colors.LightBackgroundColor,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			//add the views 
			simpleLayout.Children.Add(this.tile, new Rectangle(0, 0, w, h));
			View = simpleLayout;
		}

		public override void OnSizeChanged(Size size)
		{
			base.OnSizeChanged(size);

			AbsoluteLayout.SetLayoutBounds(this.tile,
				new Rectangle(
					0, 0,
					size.Width,
					size.Height));

		}

		public NewsItemGridCell()
		{
			tile = new NewsItemTile();
			simpleLayout = new AbsoluteLayout () {
				VerticalOptions = LayoutOptions.FillAndExpand
			};
		}

		/// <summary>
		/// A BindingContext that is not a NewsItem makes the cast throw InvalidCastException; a
		/// null context yields null, which SetupCell skips.
		/// </summary>
		public NewsItem tileInfo { get { return (NewsItem)this.BindingContext; } }
	}
}
