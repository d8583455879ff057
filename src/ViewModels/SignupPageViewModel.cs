/*
 * Creates an account either from a typed name, email and password or from Facebook or Google
 * details, sending both through ServiceBase.SaveUserInfo. SignUp validates the typed fields,
 * registers the account as inactive and passes the name and email on to SignupSuccessPage. The
 * social buttons set isSocialLogin and start the platform login, and the details return as a
 * comma-separated "Details" message. The constructor's subscriptions turn that message into an
 * active registration for SocialMediaRegistration, which stores the returned token and user data
 * in App and opens LandingPage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Cytanix.Interfaces;
using Cytanix.Models;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class SignupPageViewModel : BaseViewModel
    {
        #region Global Declarations
        public string _Name;
        public string _Email;
        public string _Password;
        public Color _NamePHColor;
        public Color _EmailPHColor;
        public Color _PasswordPHColor;
        public string _ConfirmPassword;
        public Color _ConfirmPasswordPHColor;
        // Only the page that started a Facebook or Google sign-up takes its details.
        private bool isSocialLogin;
        #endregion

        #region Public Properties
        public ICommand BackButtonClicked { get; set; }

        public ICommand SignUpClicked { get; set; }

        public ICommand FacebookClicked { get; set; }

        public ICommand GooglePlusClicked { get; set; }

        public ICommand TermsAndConditionClicked { get; set; }

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        public Color NamePHColor
        {
            get { return _NamePHColor; }
            set { SetProperty(ref _NamePHColor, value); }
        }

        public Color EmailPHColor
        {
            get { return _EmailPHColor; }
            set { SetProperty(ref _EmailPHColor, value); }
        }

        public Color PasswordPHColor
        {
            get { return _PasswordPHColor; }
            set { SetProperty(ref _PasswordPHColor, value); }
        }

        public string ConfirmPassword
        {
            get { return _ConfirmPassword; }
            set { SetProperty(ref _ConfirmPassword, value); }
        }

        public Color ConfirmPasswordPHColor
        {
            get { return _ConfirmPasswordPHColor; }
            set { SetProperty<Color>(ref _ConfirmPasswordPHColor, value); }
        }
        #endregion

        #region Constructor
        public SignupPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            BackButtonClicked = new Command(Back);
            SignUpClicked = new Command(SignUp);
            FacebookClicked = new Command(FacebookLogin);
            GooglePlusClicked = new Command(GooglePlusLogin);
            TermsAndConditionClicked = new Command(TermsAndConditions);

            // Google details arrive as name then email. The flag is cleared before registering, so
            // a repeated message is ignored until another social login starts.
            MessagingCenter.Subscribe<GoogleUser, string>(this, "Details", (sender, args) =>
            {
                if (args != null && isSocialLogin)
                {
                    isSocialLogin = false;
                    // Fields are read by position: index 0 becomes the username and index 1 the
                    // email.
                    var splittedStrings = args.Split(',');
                    UserRegistrationModel userRegistrationModel = new UserRegistrationModel
                    {
                        username = splittedStrings[0],
                        email = splittedStrings[1],
                        providertype = (int)Helepers.Enums.SignUpType.Google,
                        status = (int)Helepers.Enums.LoginStatus.Active,
                        role = (int)Helepers.Enums.Roles.user
                    };
                    SocialMediaRegistration(userRegistrationModel);
                }
            }, null);

            MessagingCenter.Subscribe<FacebookUserModel, string>(this, "Details", (sender, args) =>
            {
                if (args != null && isSocialLogin)
                {
                    isSocialLogin = false;
                    // Facebook details arrive as first name, last name, then email. The username
                    // is the first and last names joined by a single space.
                    var splittedStrings = args.Split(',');
                    UserRegistrationModel userRegistrationModel = new UserRegistrationModel
                    {
                        firstname = splittedStrings[0],
                        lastname = splittedStrings[1],
                        email = splittedStrings[2],
                        username = splittedStrings[0] + " " + splittedStrings[1],
                        providertype = (int)Helepers.Enums.SignUpType.Facebook,
                        status = (int)Helepers.Enums.LoginStatus.Active,
                        role = (int)Helepers.Enums.Roles.user
                    };
                    SocialMediaRegistration(userRegistrationModel);
                }
            }, null);
        }
        #endregion

        #region Commands
        public async void SignUp()
        {
            if (!IsLoading)
            {
                try
                {
                    // All four blank checks run before any return, so every empty field turns red
                    // at once. A blank name or email is reset to empty, which clears
                    // whitespace-only input.
                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        Name = string.Empty;
                        NamePHColor = Color.Red;
                    }
                    if (string.IsNullOrWhiteSpace(Email))
                    {
                        Email = string.Empty;
                        EmailPHColor = Color.Red;
                    }
                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        PasswordPHColor = Color.Red;
                    }
                    if (string.IsNullOrWhiteSpace(ConfirmPassword))
                    {
                        ConfirmPasswordPHColor = Color.Red;
                    }

                    // The email format is checked even when other fields are blank, and a bad
                    // address stops before the password rules run.
                    if (!string.IsNullOrEmpty(Email))
                    {
                        // Email validation
                        Regex reEmail = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");

                        // The pattern needs word characters, dots or hyphens before the @, then
                        // one domain label, then one or more dot-separated endings of at least two
                        // word characters. A one-letter ending such as .c fails, while a
                        // two-letter ending passes.
                        if (!string.IsNullOrEmpty(Email) && !(reEmail.Match(Email).Success))
                        {
                            DisplayAlert("", "Enter valid email address");
                            return;
                        }
                    }
                    // Registration goes ahead only when none of the four fields is blank;
                    // otherwise the red markers set above are the only feedback.
                    if (!string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password) && !string.IsNullOrWhiteSpace(ConfirmPassword))
                    {
                        // Password validation
                        Regex rePass = new Regex(@"^((?=.*[A-Z])(?=.*[a-z])(?=.*\W).{8,12}$)");


                        // The pattern needs an uppercase letter, a lowercase letter and a non-word
                        // character somewhere, with 8 to 12 characters in total. "Abcdefg!"
                        // passes, "abcdefg!" has no uppercase letter, and "Abcdefghijk!1" fails at
                        // 13 characters. Digits are not required.
                        if (!string.IsNullOrEmpty(Password) && !(rePass.Match(Password).Success))
                        {
                            DisplayAlert("", "Password should contain atleast one uppercase letter,one lowercase letter,one special character,should be between 8 to 12 characters");
                            return;
                        }

                        #region Password & Confirm Password Matching
                        // String != compares ordinally, so case and trailing spaces must match.
                        if (Password != ConfirmPassword)
                        {
                            DisplayAlert("", "Password & confirm password mismatch");
                            return;
                        }
                        #endregion

                        IsLoading = true;
                        // The server makes the verification code and mails it.
                        UserRegistrationModel userRegistrationModel = new UserRegistrationModel
                        {
                            username = Name,
                            email = Email,
                            password = Password,
                            providertype = (int)Helepers.Enums.SignUpType.Cytanix,
                            status = (int)Helepers.Enums.LoginStatus.InActive,
                            role = (int)Helepers.Enums.Roles.user
                        };
                        IsLoading = true;
                        // The reply is a key/value map. A missing "success" key leaves an empty
                        // string, which counts as failure and shows the "message" value, or an
                        // empty alert if that key is missing too.
                        Dictionary<string, string> signupResult = await ServiceBase.SaveUserInfo(userRegistrationModel);
                        IsLoading = false;
                        if (signupResult != null)
                        {
                            string success = string.Empty;
                            string message = string.Empty;
                            if (signupResult.ContainsKey("success"))
                                success = signupResult["success"];
                            if (signupResult.ContainsKey("message"))
                                message = signupResult["message"];
                            // ToLower makes "True" and "true" both count as success.
                            if (success.ToLower() == "true")
                            {
                                // SignupSuccessPageViewModel reads these two keys in
                                // OnNavigatingTo to show the new user's name and email.
                                NavigationParameters parameters = new NavigationParameters();
                                parameters.Add("UserName", userRegistrationModel.username);
                                parameters.Add("Email", userRegistrationModel.email);
                                await _navigationService.NavigateAsync("SignupSuccessPage", parameters);
                            }
                            else
                                DisplayAlert("", message);
                        }
                        else
                        {
                            DisplayAlert("", "Something went wrong");
                            IsLoading = false;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception from validation or the service call clears the busy flag and
                    // shows one generic alert.
                    IsLoading = false;
                    DisplayAlert("", "Something went wrong");
                }
            }
        }

        public void Back()
        {
            // Navigates forward to LoginPage by name rather than popping this page.
            _navigationService.NavigateAsync("LoginPage");
        }

        public void FacebookLogin()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                // The flag must be set before Login so the "Details" subscriptions accept the
                // reply. IsLoading is reset as soon as Login returns, so it guards only this call
                // and leaves SocialMediaRegistration free to take its own busy flag.
                isSocialLogin = true;
                DependencyService.Get<IFacebookManager>().Login(OnLoginComplete);
                IsLoading = false;
            }
        }
        public void GooglePlusLogin()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                isSocialLogin = true;
                // Same sequence as FacebookLogin; the reply is picked up by the GoogleUser
                // "Details" subscription.
                DependencyService.Get<IGoogleManager>().Login(OnLoginComplete);
                IsLoading = false;
            }
        }

        public void TermsAndConditions()
        {

        }

        public async void SocialMediaRegistration(UserRegistrationModel userRegistrationModel)
        {
            // The whole registration is skipped while IsLoading is set, so a social reply that
            // arrives during a typed sign-up is dropped.
            if (!IsLoading)
            {
                IsLoading = true;
                Dictionary<string, string> signupResult = await ServiceBase.SaveUserInfo(userRegistrationModel);
                if (signupResult != null)
                {
                    string success = string.Empty;
                    string message = string.Empty;
                    if (signupResult.ContainsKey("success"))
                        success = signupResult["success"];
                    if (signupResult.ContainsKey("message"))
                        message = signupResult["message"];
                    // Token, user id and username are copied into App whenever present, before
                    // success is checked. userId must be numeric text for Convert.ToInt32.
                    if (signupResult.ContainsKey("token"))
                        App.AccessToken = signupResult["token"];
                    if (signupResult.ContainsKey("userId"))
                        App.UserId = Convert.ToInt32(signupResult["userId"]);
                    if (signupResult.ContainsKey("username"))
                        App.Username = signupResult["username"].ToString();
                    // Social accounts are registered as Active, so success opens LandingPage
                    // directly, unlike the typed path, which opens SignupSuccessPage.
                    if (success.ToLower() == "true")
                    {
                        await _navigationService.NavigateAsync("LandingPage");
                    }
                    else
                        DisplayAlert("", message);
                }
                else
                {
                    IsLoading = false;
                    DisplayAlert("", "Something went wrong");
                }
                IsLoading = false;
            }
        }

        private void OnLoginComplete(GoogleUser googleUser, string message)
        {
        }
        private void OnLoginComplete(FacebookUserModel facebookUser, string message)
        {
        }
        #endregion
    }
}
