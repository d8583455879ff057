// Replacement for Prism.Ioc and Prism.IPlatformInitializer (Prism.Forms package, not served here):
// pages registered for navigation under their class name, view models made by the Unity container.
using System;
using System.Collections.Generic;
using Unity;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView>() where TView : Page;

        void RegisterForNavigation<TView, TViewModel>() where TView : Page;
    }

    public class ContainerRegistry : IContainerRegistry
    {
        // The registry of the running application; pages made with `new` find their view model here.
        public static ContainerRegistry Current { get; set; }

        private readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();
        private readonly Dictionary<Type, Type> viewModels = new Dictionary<Type, Type>();

        public ContainerRegistry(IUnityContainer container)
        {
            Container = container;
        }

        public IUnityContainer Container { get; }

        public void RegisterForNavigation<TView>() where TView : Page => pages[typeof(TView).Name] = typeof(TView);

        public void RegisterForNavigation<TView, TViewModel>() where TView : Page
        {
            RegisterForNavigation<TView>();
            viewModels[typeof(TView)] = typeof(TViewModel);
        }

        public Type PageOf(string name) =>
            pages.TryGetValue(name, out var type) ? type : throw new ArgumentException($"No page is registered for navigation as '{name}'.");

        public Type ViewModelOf(Type view) => viewModels.TryGetValue(view, out var type) ? type : null;
    }
}
