namespace MvvmCross.Forms.Presenter.Core {
    using System.Collections;
    using Xamarin.Forms;

    /// <summary>
    /// The first row of a list gets FirstTemplate, every other row RemainingTemplate.
    /// </summary>
    public class CellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FirstTemplate { get; set; }

        public DataTemplate RemainingTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var items = (container as ListView)?.ItemsSource as IList;
            return items != null && items.IndexOf(item) == 0 ? FirstTemplate : RemainingTemplate;
        }
    }
}
