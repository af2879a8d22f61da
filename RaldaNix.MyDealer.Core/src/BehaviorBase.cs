/*
 * Mirrors the attached element's binding context onto the behavior, so bindings set on the
 * behavior resolve against the same data as the element. It also exposes that element as
 * AssociatedObject while the behavior is attached.
 */
namespace RaldaNix.MyDealer.Core
{
	public class BehaviorBase<T> : Xamarin.Forms.Behavior<T> where T : Xamarin.Forms.BindableObject
	{
		public T AssociatedObject { get; private set; }

		protected override void OnAttachedTo(T bindable)
		{
			base.OnAttachedTo(bindable);
			AssociatedObject = bindable;
			if (bindable.BindingContext != null)
			{
				BindingContext = bindable.BindingContext;
			}
			bindable.BindingContextChanged += OnBindingContextChanged;
		}

		protected override void OnDetachingFrom(T bindable)
		{
			base.OnDetachingFrom(bindable);
			// Unhooking before clearing AssociatedObject stops the handler from reading it after
			// it becomes null.
			bindable.BindingContextChanged -= OnBindingContextChanged;
			AssociatedObject = null;
		}

		void OnBindingContextChanged(object sender, System.EventArgs e)
		{
			OnBindingContextChanged();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			BindingContext = AssociatedObject.BindingContext;
		}
	}
}
