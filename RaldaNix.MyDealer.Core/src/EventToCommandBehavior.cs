/*
 * Links a view event to an ICommand. On attach, it finds the event named by EventName on the
 * view's runtime type through reflection and subscribes a delegate to OnEvent; on detach, it
 * unsubscribes that delegate. Each time the event fires, the arguments are converted, or passed
 * unchanged when there is no converter, and Command runs if CanExecute allows.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Runs Command when the named event of the view fires, with the event arguments passed
    /// through Converter; a converter with extras also gets the sender.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        Delegate _handler;
        EventInfo _eventInfo;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName must be set before the behavior is attached. A name with no matching event
            // throws ArgumentException.
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(EventName)
                         ?? throw new ArgumentException($"EventToCommandBehavior: can't register the '{EventName}' event.");
            // The delegate is created with the event's own handler type, so events whose arguments
            // derive from EventArgs can still reach OnEvent's (object, EventArgs) signature.
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // The null check covers a detach after the attach failed to find the event.
            _eventInfo?.RemoveEventHandler(AssociatedObject, _handler);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            if (Command == null)
                return;

            // A converter with extras is tested first, so it also receives the sender; a plain
            // converter gets only the arguments.
            object parameter = Converter is IValueConverterWithExtras withExtras
                ? withExtras.Convert(eventArgs, typeof(object), null, null, sender)
                : Converter != null ? Converter.Convert(eventArgs, typeof(object), null, null) : eventArgs;

            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
