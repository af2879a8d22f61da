/*
 * Attached property for setting a ListView's ItemTemplate to a DataTemplateSelector from XAML.
 * Each new value replaces the list's template.
 */
namespace MvvmCross.Forms.Presenter.Core {
    using Xamarin.Forms;

    /// <summary>
    /// Attached to a ListView, the template selector becomes the list's item template.
    /// </summary>
    public static class MvxTemplateSelectorAttribute
    {
        public static readonly BindableProperty TemplateSelectorProperty =
            BindableProperty.CreateAttached("TemplateSelector", typeof(DataTemplateSelector), typeof(MvxTemplateSelectorAttribute), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ListView)bindable).ItemTemplate = (DataTemplateSelector)newValue);

        public static DataTemplateSelector GetTemplateSelector(BindableObject bindable) => (DataTemplateSelector)bindable.GetValue(TemplateSelectorProperty);

        public static void SetTemplateSelector(BindableObject bindable, DataTemplateSelector value) => bindable.SetValue(TemplateSelectorProperty, value);
    }
}
