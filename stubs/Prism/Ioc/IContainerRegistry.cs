// Stand-in for Prism.Core's and Prism.Forms' Prism.Ioc: the container abstractions, their generic
// helpers, the page registrations (also by idiom) and dialog registrations, and the locator of the
// application's container.
using System;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);

        /// <summary>
        /// The parameters fill constructor parameters of their type.
        /// </summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    public interface IContainerExtension<TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }

        public static T Resolve<T>(this IContainerProvider provider, string name)
        {
            return (T)provider.Resolve(typeof(T), name);
        }
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
        {
            return registry.RegisterInstance(typeof(T), instance);
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
        {
            return registry.RegisterSingleton(typeof(T), typeof(T));
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
        {
            return registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
        {
            return registry.Register(typeof(TFrom), typeof(TTo));
        }

        /// <summary>
        /// The page is navigated to by the name (its class name by default); its view model is
        /// found by convention.
        /// </summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null)
        {
            return registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
        }

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null)
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            return registry.RegisterForNavigation<TView>(name);
        }

        /// <summary>
        /// The view for the device's idiom is navigated to by the name (TView's class name by
        /// default), with the one view model: the desktop or tablet view where one is given,
        /// else TView.
        /// </summary>
        public static IContainerRegistry RegisterForNavigationOnIdiom<TView, TViewModel>(this IContainerRegistry registry, string name = null, Type desktopView = null, Type tabletView = null)
        {
            var view = (Device.Idiom == TargetIdiom.Desktop ? desktopView : Device.Idiom == TargetIdiom.Tablet ? tabletView : null) ?? typeof(TView);
            ViewModelLocator.Register(view, typeof(TViewModel));
            return registry.Register(typeof(object), view, name ?? typeof(TView).Name);
        }

        /// <summary>
        /// The dialog view is shown by the name (its class name by default).
        /// </summary>
        public static IContainerRegistry RegisterDialog<TView>(this IContainerRegistry registry, string name = null)
        {
            return registry.RegisterForNavigation<TView>(name);
        }

        public static IContainerRegistry RegisterDialog<TView, TViewModel>(this IContainerRegistry registry, string name = null)
        {
            return registry.RegisterForNavigation<TView, TViewModel>(name);
        }
    }

    /// <summary>
    /// The application's container, for the parts that are not built by it (view model
    /// auto-wiring, XAML extensions).
    /// </summary>
    public static class ContainerLocator
    {
        public static IContainerExtension Container { get; private set; }

        public static void SetContainerExtension(Func<IContainerExtension> factory)
        {
            Container = factory();
        }
    }
}
