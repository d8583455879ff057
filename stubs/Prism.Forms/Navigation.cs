// Replacement for Prism.Navigation (Prism.Forms package, not served here): navigation by page name,
// with the INavigationAware callbacks on the view models.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);

        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name);

        Task NavigateAsync(string name, NavigationParameters parameters);

        Task GoBackAsync();
    }

    public class PageNavigationService : INavigationService
    {
        private readonly ContainerRegistry registry;
        private readonly Page page;

        // page is the page navigated from; null for the application's own service.
        public PageNavigationService(ContainerRegistry registry, Page page)
        {
            this.registry = registry;
            this.page = page;
        }

        public Task NavigateAsync(string name) => NavigateAsync(name, null);

        /// <summary>
        /// Only a single registered page name works: Prism also parses a path such as "A/B", a
        /// leading "/" or a query string, which here reach PageOf and throw.
        /// </summary>
        public async Task NavigateAsync(string name, NavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            var target = (Page)registry.Container.Resolve(registry.PageOf(name));
            if (ViewModelLocator.GetAutowireViewModel(target) == null)
                ViewModelLocator.SetAutowireViewModel(target, true);
            (target.BindingContext as INavigatingAware)?.OnNavigatingTo(parameters);

            var application = Application.Current;
            var left = page == null ? application.MainPage : page;
            if (page == null || application.MainPage == null)
                application.MainPage = target;
            else if (page.Parent is NavigationPage navigationPage)
                await navigationPage.PushAsync(target);
            else
                await page.Navigation.PushModalAsync(target);

            (left?.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
            (target.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Unlike Prism, the page left gets no OnNavigatedFrom and the page shown gets empty
        /// parameters.
        /// </summary>
        public async Task GoBackAsync()
        {
            if (page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                await navigationPage.PopAsync();
            else if (page.Navigation.ModalStack.Contains(page))
                await page.Navigation.PopModalAsync();
            else
                return;
            var shown = Shown(Application.Current.MainPage);
            (shown?.BindingContext as INavigatedAware)?.OnNavigatedTo(new NavigationParameters());
        }

        private static Page Shown(Page main)
        {
            var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            return top is NavigationPage navigationPage ? navigationPage.CurrentPage : top;
        }
    }
}
