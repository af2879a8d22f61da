// Stand-in for MvvmCross 4 (not served here): the IoC container, the application and app start,
// view models with navigation handed to a presenter, commands, bundles and the view-model loader.
// Only the members the app calls; written from its callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;

namespace MvvmCross.Platform
{
    /// <summary>
    /// Mvx keeps a locked map from each type to a factory, with lazy singletons and constructor
    /// injection through the widest public constructor. View models navigate by building a request
    /// and handing it to the registered IMvxViewPresenter. MvxViewModelLoader builds the requested
    /// view model through the IoC, calls its Init with the request's string values converted by
    /// parameter name, then calls Start.
    /// </summary>
    public static class Mvx
    {
        static readonly Dictionary<Type, Func<object>> _registrations = new Dictionary<Type, Func<object>>();
        static readonly object _lock = new object();

        public static void RegisterSingleton<T>(T instance) where T : class => Register(typeof(T), () => instance);

        /// <summary>The factory runs on the first resolve; its result is kept.</summary>
        public static void RegisterSingleton<T>(Func<T> factory) where T : class => RegisterLazy(typeof(T), () => factory());

        public static void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>((TInterface)IocConstruct(typeof(TType)));

        internal static void RegisterLazy(Type type, Func<object> factory)
        {
            var lazy = new Lazy<object>(factory);
            Register(type, () => lazy.Value);
        }

        static void Register(Type type, Func<object> factory)
        {
            lock (_lock) _registrations[type] = factory;
        }

        public static bool CanResolve<T>() { lock (_lock) return _registrations.ContainsKey(typeof(T)); }

        public static T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            Func<object> factory;
            lock (_lock)
            {
                // An unregistered type throws InvalidOperationException here; MvvmCross throws
                // MvxIoCResolveException.
                if (!_registrations.TryGetValue(type, out factory))
                    throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }
            return factory();
        }

        public static T IocConstruct<T>() where T : class => (T)IocConstruct(typeof(T));

        /// <summary>Builds the type through its widest public constructor, resolving every parameter.</summary>
        public static object IocConstruct(Type type)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var args = ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return ctor.Invoke(args);
        }

        public static void Error(string message) => Console.Error.WriteLine(message);
    }
}

namespace MvvmCross.Platform.Core
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }
}

namespace MvvmCross.Platform.IoC
{
    public class MvxTypeRegistration
    {
        public Type ImplementationType { get; set; }
        public List<Type> ServiceTypes { get; set; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
            => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<MvxTypeRegistration> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new MvxTypeRegistration { ImplementationType = t, ServiceTypes = t.GetInterfaces().ToList() });

        /// <summary>One instance per implementation, built on the first resolve of any of its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeRegistration> registrations)
        {
            foreach (var registration in registrations)
            {
                var lazy = new Lazy<object>(() => Mvx.IocConstruct(registration.ImplementationType));
                foreach (var service in registration.ServiceTypes)
                    Mvx.RegisterLazy(service, () => lazy.Value);
            }
        }
    }
}

namespace MvvmCross.Core.Views
{
    public interface IMvxView : MvvmCross.Platform.Core.IMvxDataConsumer
    {
        IMvxViewModel ViewModel { get; set; }
    }

    /// <summary>Shows view model requests and applies presentation hints; the app registers its own.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }
}

namespace MvvmCross.Core.ViewModels
{
    using MvvmCross.Platform;

    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void Start();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle() : this(new Dictionary<string, string>()) { }

        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }

        /// <summary>Each public property of the object becomes a value, formatted invariantly.</summary>
        public static MvxBundle FromObject(object values)
        {
            var bundle = new MvxBundle();
            if (values == null) return bundle;
            foreach (var property in values.GetType().GetProperties())
            {
                var value = property.GetValue(values);
                if (value != null)
                    bundle.Data[property.Name] = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            }
            return bundle;
        }
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle?.Data ?? new Dictionary<string, string>();
            PresentationValues = presentationBundle?.Data ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> ParameterValues { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>
    /// Builds the view model of a request through the IoC, then calls its Init with the request's
    /// values matched by exact parameter name; a missing name gives the parameter's default.
    /// </summary>
    public static class MvxViewModelLoader
    {
        public static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var init = request.ViewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == "Init");
            if (init != null)
            {
                var args = init.GetParameters().Select(p => request.ParameterValues.TryGetValue(p.Name, out var text)
                    ? Convert(text, p.ParameterType)
                    : (p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null))).ToArray();
                init.Invoke(viewModel, args);
            }
            // Start follows Init directly; MvvmCross also calls ReloadState with the saved-state
            // bundle between them, which this stub never does.
            viewModel.Start();
            return viewModel;
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }

    public abstract class MvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>The concrete, constructible classes of the application's assembly.</summary>
        protected IEnumerable<Type> CreatableTypes()
            => GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructors().Any());

        protected void RegisterAppStart(IMvxAppStart appStart) => Mvx.RegisterSingleton<IMvxAppStart>(appStart);
    }

    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// The event fires on the caller's thread; MvvmCross 4 by default marshals it to the UI
        /// thread.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public void RaiseAllPropertiesChanged() => RaisePropertyChanged(string.Empty);
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
            => ShowViewModel<TViewModel>(parameterValuesObject as IMvxBundle ?? MvxBundle.FromObject(parameterValuesObject), presentationBundle);

        protected bool ShowViewModel<TViewModel>(IMvxBundle parameterBundle, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            // The presenter is resolved and called on the caller's thread; MvvmCross sends the
            // request through IMvxViewDispatcher, which shows it on the main thread.
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), parameterBundle, presentationBundle));
            return true;
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            Mvx.Resolve<IMvxViewPresenter>().ChangePresentation(hint);
            return true;
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Start() { }
    }

    public class MvxCommand : ICommand
    {
        readonly Action _execute;
        readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter = null) => _canExecute == null || _canExecute();
        public void Execute(object parameter = null)
        {
            if (CanExecute(parameter)) _execute();
        }
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand<T> : ICommand
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute((T)parameter);
        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) _execute((T)parameter);
        }
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection() { }
        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }
    }
}
