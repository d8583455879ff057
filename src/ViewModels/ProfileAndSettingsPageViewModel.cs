/*
 * Backs the profile and settings menu: each command navigates by page name to one screen. Every
 * command sits behind the same IsLoading guard, so a tap made while a navigation is in progress is
 * ignored. UserName is copied from App.Username once, at construction, and the security-question
 * entry shows for one sign-up type only. SignOut clears the shared App session values before
 * moving to LoginPage.
 */
using Cytanix.Helepers;
using Cytanix.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace Cytanix.ViewModels
{
    public class ProfileAndSettingsPageViewModel : BaseViewModel
    {
        public string _UserName;
        public bool _IsSecurityQuestionVisible;

        public ICommand BackClicked { get; set; }
        public ICommand SignOutClicked { get; set; }
        public ICommand PersonalInfo { get; set; }
        public ICommand ResetPassword { get; set; }
        public ICommand UpdateSecurityQuestionClicked { get; set; }
        public ICommand CreditHistoryClicked { get; set; }
        public ICommand DocumentHistoryClicked { get; set; }
        public ICommand  PaymentHistoryClicked { get; set; }

        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        public bool IsSecurityQuestionVisible
        {
            get { return _IsSecurityQuestionVisible;  }
            set { SetProperty(ref _IsSecurityQuestionVisible, value); }
        }

        public ProfileAndSettingsPageViewModel(Prism.Navigation.INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Read only once, so a later name change shows here only when this constructor runs
            // again.
            UserName = App.Username;
            BackClicked = new Command(Back);
            SignOutClicked = new Command(SignOut);
            PersonalInfo = new Command(PersonalInformation);
            ResetPassword = new Command(ResetPswd);
            UpdateSecurityQuestionClicked = new Command(UpdateSecurityQuestion);
            CreditHistoryClicked = new Command(CreditHistory);
            DocumentHistoryClicked = new Command(DocumentHistory);
            PaymentHistoryClicked = new Command(PaymentHistory);
            // The security-question item shows only when CommonModel.LoginType equals the
            // SignUpType value in this check; every other login type hides it.
            if( CommonModel.LoginType == (int)Enums.SignUpType.Cytanix)
            {
                IsSecurityQuestionVisible = true;
            }
            else
            {
                IsSecurityQuestionVisible = false;
            }
        }

        /// <summary>
        /// Like the other commands, IsLoading is set before navigating and cleared only after
        /// NavigateAsync completes.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("LandingPage");
                IsLoading = false;
            }           
        }
        /// <summary>
        /// Clears the token, user id, name and selection values before navigating, so LoginPage
        /// starts without them. CommonModel values such as LoginType are left unchanged.
        /// </summary>
        public async void SignOut()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                App.AccessToken = string.Empty;
                App.UserId = 0;
                App.Username = string.Empty;
                App.SelectedCertificateId = 0;
                App.SelectedFromPage = string.Empty;
                await _navigationService.NavigateAsync("LoginPage");
                IsLoading = false;
            }           
        }

        /// <summary>
        /// Opens PersonalInformationPage, whose Save updates the App.Username value this page read.
        /// </summary>
        public async void PersonalInformation()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("PersonalInformationPage");
                IsLoading = false;
            }           
        }

        public async void ResetPswd()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ResetPasswordPage");
                IsLoading = false;
            }          
        }

        /// <summary>
        /// Reached only from the item that IsSecurityQuestionVisible shows.
        /// </summary>
        public async void UpdateSecurityQuestion()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("UpdateSecurityQuestionPage");
                IsLoading = false;
            }            
        }

        public async void CreditHistory()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("CreditHistoryPage");
                IsLoading = false;
            }           
        }

        public async void PaymentHistory()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("PaymentHistoryPage");
                IsLoading = false;
            }           
        }

        public async void DocumentHistory()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("DocumentHistoryPage");
                IsLoading = false;
            }            
        }
    }
}
