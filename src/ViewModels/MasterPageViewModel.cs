/*
 * Master page view model that holds the navigation service; GetDetailPage returns null for every
 * name, so no detail page comes from it.
 */
using System.Threading.Tasks;
using Cytanix.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class MasterPageViewModel : BaseViewModel
    {
        public MasterPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        public async Task<Page> GetDetailPage(string name)
        {
            return null;

        }
    }
}
