// Replacement for Prism.Unity.PrismApplication (Prism.Unity.Forms package, not served here): makes the
// Unity container, lets the app register its pages, then calls OnInitialized.
using Prism.Ioc;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer)
        {
            var registry = new ContainerRegistry(new UnityContainer());
            ContainerRegistry.Current = registry;
            RegisterTypes(registry);
            NavigationService = new PageNavigationService(registry, null);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
