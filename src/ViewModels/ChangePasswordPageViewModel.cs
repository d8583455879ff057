/*
 * Validates the three password fields each time the submit command runs, and calls
 * ServiceBase.ChangePassword only when all are filled and the two new entries match. Empty fields
 * are flagged through placeholder colours, and a mismatch is reported as a snackbar through
 * DisplayAlert. SignOut clears the shared session values the same way the account page does.
 */
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class ChangePasswordPageViewModel : BaseViewModel
    {

        public string _oldPassword;
        public string OldPassword
        {
            get
            {
                return _oldPassword;
            }
            set
            {
                SetProperty(ref _oldPassword, value);
            }
        }

        public string _newPassword;
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                SetProperty(ref _newPassword, value);
            }
        }

        public string _ReEnterdPassword;
        public string ReEnterdPassword
        {
            get
            {
                return _ReEnterdPassword;
            }
            set
            {
                SetProperty(ref _ReEnterdPassword, value);
            }
        }

        /// <summary>
        /// The placeholder colours keep their default until ChangePassword first runs. After that
        /// each one is red or gray depending on whether its field was empty.
        /// </summary>
        public Color _OldPasswordPHColor;
        public Color OldPasswordPHColor
        {
            get
            {
                return _OldPasswordPHColor;
            }
            set
            {
                SetProperty(ref _OldPasswordPHColor, value);
            }
        }
        public Color _NewPasswordPHColor;
        public Color NewPasswordPHColor
        {
            get
            {
                return _NewPasswordPHColor;
            }
            set
            {
                SetProperty(ref _NewPasswordPHColor, value);
            }
        }
        public Color _ReEnterdPasswordPHColor;
        public Color ReEnterdPasswordPHColor
        {
            get
            {
                return _ReEnterdPasswordPHColor;
            }
            set
            {
                SetProperty(ref _ReEnterdPasswordPHColor, value);
            }
        }

        public ICommand ChangePasswordSubmit { get; set; }
        public ChangePasswordPageViewModel(INavigationService navigationService)
        {
            Title = "Change Password";
            _navigationService = navigationService;
            ChangePasswordSubmit = new Command(ChangePassword);
        }
        /// <summary>
        /// Runs as async void from the command, so the caller does not wait for the service call to
        /// finish.
        /// </summary>
        public async void ChangePassword()
        {

            // Each empty field turns its placeholder red independently, so several can be flagged
            // at once; a filled field turns back to gray.
            if(string.IsNullOrWhiteSpace(OldPassword))
            {
                OldPasswordPHColor = Color.Red;
            }
            else OldPasswordPHColor = Color.Gray;
            if(string.IsNullOrWhiteSpace(NewPassword))
            {
                NewPasswordPHColor = Color.Red;
            }
            else NewPasswordPHColor = Color.Gray;
            if(string.IsNullOrWhiteSpace(ReEnterdPassword))
            {
                ReEnterdPasswordPHColor = Color.Red;
            }
            else ReEnterdPasswordPHColor = Color.Gray;
            // The mismatch is reported only when both new fields are filled, so an empty field is
            // flagged by colour alone and not also as a mismatch.
            if(!string.IsNullOrWhiteSpace(NewPassword)&&!string.IsNullOrWhiteSpace(ReEnterdPassword))
            {
                // This is exact, case-sensitive string equality. For example, "Abc1" and "abc1"
                // count as a mismatch.
                if(NewPassword!=ReEnterdPassword)
                {
                DisplayAlert("", "Password MisMatch"); 
                    
                }
            }
            // The old password is checked with IsNullOrWhiteSpace, as it was coloured above.
            if(NewPassword==ReEnterdPassword&&!string.IsNullOrWhiteSpace(OldPassword)&&!string.IsNullOrWhiteSpace(NewPassword)&&!string.IsNullOrWhiteSpace(ReEnterdPassword))
            {
                 // Reached only when all three fields are non-blank and the new entries are
                 // identical.
                 await ServiceBase.ChangePassword(OldPassword,NewPassword);

            }
        }
        /// <summary>
        /// Clears App.AccessToken and App.UserId, then replaces the main page with a new login
        /// page. It contains no await, so it finishes synchronously.
        /// </summary>
        public async void SignOut()
        {
            App.AccessToken = string.Empty;
            App.UserId = 0;
            Application.Current.MainPage = new Views.LoginPage();
         }
    }
}
