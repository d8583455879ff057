/*
 * Shows the name and email of a newly registered user, taken from the navigation parameters that
 * SignupPageViewModel sends, and offers a way on to LoginPage.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class SignupSuccessPageViewModel : BaseViewModel, INavigationAware
    {

        #region Global Declarations
        public string _UserName;
        public string _Email;
        #endregion

        #region Public Properties
        public ICommand BackButtonClicked { get; set; }
        public ICommand LearnMoreClick { get; set; }
        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }
        #endregion

        #region Constructor
        public SignupSuccessPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            LearnMoreClick = new Command(LearnMore);
            BackButtonClicked = new Command(Back);
        }
        #endregion

        #region Commands
        public void LearnMore()
        {

        }

        public async void Back()
        {
            // Opens LoginPage by name rather than returning to the sign-up form.
            await _navigationService.NavigateAsync("LoginPage");
        }
        #endregion

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // With exactly one parameter both fields keep their values. Otherwise "UserName" and
            // "Email" are both read, and each is copied only when it is not blank, so a blank
            // value keeps the previous text.
            if (parameters.Count == 1)
                return;
            if (!string.IsNullOrWhiteSpace(parameters["UserName"].ToString()))
                UserName = parameters["UserName"].ToString();
            if (!string.IsNullOrWhiteSpace(parameters["Email"].ToString()))
                Email = parameters["Email"].ToString();
        }


    }
}
