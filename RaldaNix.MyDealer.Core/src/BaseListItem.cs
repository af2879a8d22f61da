/*
 * A list cell base that adds a bindable SelectionVisible flag, defaulting to true and bound
 * one-way, so derived cells can show or hide selection.
 */
using Xamarin.Forms;
namespace RaldaNix.MyDealer.Core
{
    public class BaseListItem : ViewCell
    {
        public static readonly BindableProperty SelectionVisibleProperty =
            BindableProperty.Create(
                "SelectionVisible", typeof(bool), typeof(BaseListItem), true, BindingMode.OneWay);

        public bool SelectionVisible
        {
            get { return (bool)GetValue(SelectionVisibleProperty); }
            set { SetValue(SelectionVisibleProperty, value); }
        }
    }

}
