// Stand-in for Prism.DryIoc.Forms' Prism.DryIoc.PrismApplication: the Forms application base that
// builds the container, registers Prism's services and the application's, then starts the app.
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer platformInitializer)
        {
            var container = new DryIocContainerExtension();
            ContainerLocator.SetContainerExtension(() => container);
            container.RegisterInstance<IContainerExtension>(container);
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IApplicationProvider, ApplicationProvider>();
            container.Register<INavigationService, PageNavigationService>();
            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            Container = container;
            NavigationService = container.Resolve<INavigationService>();
            OnInitialized();
        }

        protected IContainerProvider Container { get; }

        /// <summary>
        /// Navigates from the page on top; OnInitialized typically starts with an absolute path.
        /// </summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
