/*
 * Shows a success message passed in on navigation, and both its back and home commands go to
 * WalletPage. IsLoading keeps a repeat tap from starting a second navigation while one is running.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class SelfVierfiedFileUploadSuccessMessageViewModel : BaseViewModel, INavigationAware
    {
        public ICommand BackClicked
        {
            get; set;

        }

        public string _SuccessMessage;
        public string SuccessMessage
        {
            get { return this._SuccessMessage; }
            set { SetProperty(ref _SuccessMessage, value); }
        }

        public  ICommand HomeButtonClicked { get; set; }

        public SelfVierfiedFileUploadSuccessMessageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            HomeButtonClicked = new Command(Home);
        }
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("WalletPage");
                IsLoading = false;
            }
        }

        public async void Home()
        {
            if (!IsLoading)
            {
                IsLoading = true;

                await _navigationService.NavigateAsync("WalletPage");
                IsLoading = false;
            }


        }

        public  void OnNavigatingTo(NavigationParameters parameters)
        {
            if(parameters.ContainsKey("SuccessMessage"))
            {
                // ToString accepts a parameter of any type. Without the key, the previous message
                // stays.
                SuccessMessage = parameters["SuccessMessage"].ToString();
            }
        }


    }
       
}
