/*
 * A Xamarin.Forms view that carries a string in the bindable WebviewSource property, defaulting to
 * empty. It draws nothing itself, so platform code must render it.
 */
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class NonScrollableWebView : View
    {
        /// <summary>
        /// Registered under the name WebviewSource so the check in OnPropertyChanged matches it.
        /// </summary>
        public static readonly BindableProperty WebviewSourceProperty = BindableProperty.Create(
            propertyName: "WebviewSource",
            returnType: typeof(string),
            declaringType: typeof(NonScrollableWebView),
            defaultValue: string.Empty);

        public string WebviewSource
        {
            get { return (string)GetValue(WebviewSourceProperty); }
            set { SetValue(WebviewSourceProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == WebviewSourceProperty.PropertyName)
            {
                WebviewSource = WebviewSource;
            }
        }
    }
}
