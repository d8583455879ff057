/*
 * A view model for a password-change form. It holds three string fields, each paired with a
 * placeholder colour that turns red when that field is blank. The submit command checks that all
 * three fields are filled, that the new and re-entered values match, and that the new value fits a
 * pattern. It then sends the old and new values to ServiceBase.ChangePassword and shows the
 * returned message. The back command navigates to the profile page, and both commands check the
 * IsLoading flag before doing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Navigation;
using System.Text.RegularExpressions;

namespace Cytanix.ViewModels
{
    public class ResetPasswordPageViewModel : BaseViewModel
    {
        #region properties
        /// <summary>
        /// These backing fields are public, so a direct write skips SetProperty and raises no
        /// change notification for bound views.
        /// </summary>
        public string _OldPassword;
        public Color _OldPasswordPHColor;
        public string _NewPassword;
        public Color _NewPasswordPHColor;
        public string _ReenterPassword;
        public Color _ReenterPasswordPHColor;

        public ICommand BackClicked { get; set; }
        public ICommand ResetPasswordSubmit { get; set; }

        public string OldPassword
        {
            get
            {
                return _OldPassword;
            }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when the new value
                // differs from the stored one.
                SetProperty(ref _OldPassword, value);
            }
        }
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
        public string NewPassword
        {
            get
            {
                return _NewPassword;
            }
            set
            {
                SetProperty(ref _NewPassword, value);
            }
        }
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
        public string ReenterPassword
        {
            get
            {
                return _ReenterPassword;
            }
            set
            {
                SetProperty(ref _ReenterPassword, value);
            }
        }
        public Color ReenterPasswordPHColor
        {
            get
            {
                return _ReenterPasswordPHColor;
            }
            set
            {
                SetProperty(ref _ReenterPasswordPHColor, value);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The commands have no CanExecute, so the IsLoading checks inside each method are what
        /// stop repeated taps.
        /// </summary>
        public ResetPasswordPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            this.BackClicked = new Command(Back);
            this.ResetPasswordSubmit = new Command(ResetPassword);
        }

        /// <summary>
        /// This is async void so a Command can invoke it. IsLoading stays true until NavigateAsync
        /// finishes, so a second tap during navigation is ignored.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ProfileAndSettingsPage");
                IsLoading = false;
            }
        }

        public async void ResetPassword()
        {
            // IsLoading is held while the change request is in flight, so repeated taps send no
            // overlapping requests.
            if (!IsLoading)
            {
                // Each blank field is flagged separately, so one tap marks every empty field red
                // at once. Nothing here sets the colours back.
                if (string.IsNullOrWhiteSpace(OldPassword))
                {
                    OldPasswordPHColor = Color.Red;
                }
                if (string.IsNullOrWhiteSpace(NewPassword))
                {
                    NewPasswordPHColor = Color.Red;
                }
                if (string.IsNullOrWhiteSpace(ReenterPassword))
                {
                    ReenterPasswordPHColor = Color.Red;
                }

                if ((!string.IsNullOrWhiteSpace(OldPassword)) && (!string.IsNullOrWhiteSpace(NewPassword)) && (!string.IsNullOrWhiteSpace(ReenterPassword)))
                {
                    // The comparison is ordinal and case-sensitive. It runs before the pattern
                    // check, so a mismatch is reported first.
                    if (NewPassword != ReenterPassword)
                    {
                        DisplayAlert("", "Password mismatch");
                        return;
                    }
                    // Lookaheads need at least one uppercase, one lowercase and one non-word
                    // character anywhere; the whole password is 8 to 12 characters.
                    Regex regex = new Regex(@"^((?=.*[A-Z])(?=.*[a-z])(?=.*\W).{8,12}$)");
                    // For example, "Abcdef1!" has 8 characters, an uppercase A, lowercase letters
                    // and '!', so it matches. "Abcdefg_" fails because underscore counts as a word
                    // character.
                    if (!regex.Match(NewPassword).Success)
                    {
                        DisplayAlert("", "Password should contain atleast one uppercase letter,one lowercase letter,one special character,should be between 8 to 12 characters");
                        return;
                    }
                    Dictionary<string, string> pswdChangeResult;
                    // IsLoading is set only after validation passes, so validation alerts never
                    // leave the form blocked.
                    IsLoading = true;
                    pswdChangeResult = await ServiceBase.ChangePassword(OldPassword,NewPassword);
                    IsLoading = false;
                    // A null or empty result, or one without a "success" key, ends silently with
                    // no alert.
                    if ((pswdChangeResult != null) && (pswdChangeResult.Count > 0))
                    {
                        if (pswdChangeResult.ContainsKey("success"))
                        {
                            // Convert.ToBoolean accepts "True" or "False" in any letter case. Both
                            // branches show the server's message.
                            if (Convert.ToBoolean(pswdChangeResult["success"]))
                            {
                                DisplayAlert("", pswdChangeResult["message"]);
                            }
                            else
                            {
                                DisplayAlert("", pswdChangeResult["message"]);
                            }
                        }

                    }
                }
            }

        }

        #endregion

    }
}
