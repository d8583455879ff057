/*
 * Holds nothing but the injected navigation service, stored in the inherited field.
 */
using Prism.Navigation;

namespace Cytanix.ViewModels
{
    public class LinkedInPageViewModel : BaseViewModel
    {
        public LinkedInPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
    }
}
