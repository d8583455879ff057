/*
 * Signing out clears the shared access token and user id on App, then makes a new login page the
 * application's main page.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class AccountPageViewModel : BaseViewModel
    {
        public AccountPageViewModel(INavigationService navigationService)
        {
            Title = "Account";
            _navigationService = navigationService;
        }

        public void SignOut()
        {
            App.AccessToken = string.Empty;
            App.UserId = 0;
            Xamarin.Forms.Application.Current.MainPage = new Views.LoginPage();
        }
    }
}
