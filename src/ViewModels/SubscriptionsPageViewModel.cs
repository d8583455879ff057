/*
 * Gives the subscriptions page a back command; the only state it holds is the navigation service
 * it uses to return.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using System.Windows.Input;
using Cytanix.Models;

namespace Cytanix.ViewModels
{
   public  class SubscriptionsPageViewModel : BaseViewModel
    {

        #region Public Properties
        public ICommand BackClicked { get; set; }
        #endregion
        #region Constructor

        public SubscriptionsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
        }
        #endregion
        #region Commands
        public async void Back()
        {
            // Pops this page from the navigation stack instead of naming a target page.
            await _navigationService.GoBackAsync();
        }
        #endregion
    }
}
