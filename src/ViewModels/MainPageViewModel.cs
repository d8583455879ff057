/*
 * Main page view model titled Cytanix; SignOut clears App's access token and user id, then
 * replaces the application's main page with a new LoginPage.
 */
using System;
using Cytanix.Views;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class MainPageViewModel : BaseViewModel
    {
        public MainPageViewModel(INavigationService navigationService)
        {
            Title = "Cytanix";
            _navigationService = navigationService;
        }
        public async void SignOut()
        {
            App.AccessToken = String.Empty;
            App.UserId = 0;
            Application.Current.MainPage = new LoginPage();
        }
    }
}
