/*
 * Shared base for the view models. It resolves IServiceBase from DependencyService on first access
 * and caches it, and it holds the navigation service that each derived constructor assigns. It
 * raises change notifications for Title and IsLoading through BindableBase's SetProperty.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class BaseViewModel : BindableBase
    {
        private Services.IServiceBase serviceBase;
        public Services.IServiceBase ServiceBase
        {
            get
            {
                if (serviceBase == null)
                    serviceBase = DependencyService.Get<Services.IServiceBase>();

                return serviceBase;
            }
        }
        public INavigationService _navigationService { get; set; }
        public string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool _IsLoading;

        public bool IsLoading
        {
            get { return _IsLoading; }
            set { SetProperty(ref _IsLoading, value); }
        }

        public BaseViewModel()
        {
        }
        /// <summary>
        /// The title argument is ignored. Only the message is shown, as a snackbar, and it is
        /// posted to the main thread so it can be called after an await from any thread.
        /// </summary>
        public void DisplayAlert(string title,string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<Interfaces.INotificationService>().ShowSnackbar(message);
            });
        }

        /// <summary>
        /// These navigation callbacks do nothing. Derived classes that need arrival logic declare
        /// their own OnNavigatingTo.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
