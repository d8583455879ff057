/*
 * Drives the login screen: email and password sign-in against the server, an account lock
 * countdown, a verification code step for inactive accounts, and Facebook or Google sign-in whose
 * details arrive as comma-separated MessagingCenter messages. Login asks ServiceBase for the user
 * record and reads its attempt counters and lock time. It then navigates on, warns, or starts a
 * one-second System.Timers countdown that Timer_Elapsed runs on the main thread. The countdown and
 * the lock reset share the userRegistrationModel list from the last Login call with the duration,
 * minutes and seconds fields. A separate one-second Device timer watches App.IsConnection while
 * the page is shown, and the navigation callbacks stop and restart it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Input;
using Cytanix.Helepers;
using Cytanix.Interfaces;
using Cytanix.Models;
using Cytanix.Views;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    /// <summary>
    /// Properties raise change notifications through BaseViewModel's SetProperty, so the view
    /// updates when Login or the timers change them.
    /// </summary>
    public class LoginPageViewModel : BaseViewModel, INavigationAware
    {
        public string _Email;
        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string _username;
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        public string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }
        #region MyRegion
        /// <summary>
        /// Placeholder colours for the email and password entries; Login turns each one red when
        /// its field is blank.
        /// </summary>
        public Color _EmailPHColor;
        public Color EmailPHColor
        {
            get { return _EmailPHColor; }
            set
            {
                SetProperty(ref _EmailPHColor, value);
            }
        }

        public Color _PasswordPHColor;
        public Color PasswordPHColor
        {
            get { return _PasswordPHColor; }
            set
            {
                SetProperty(ref _PasswordPHColor, value);
            }
        }

        /// <summary>
        /// Set together with GoogleUser by the Google OnLoginComplete callback.
        /// </summary>
        private bool isLogedIn;
        public bool IsLogedIn
        {
            get { return isLogedIn; }
            set { SetProperty(ref isLogedIn, value); }
        }

        private GoogleUser googleUser;
        public GoogleUser GoogleUser
        {
            get { return googleUser; }
            set { SetProperty(ref googleUser, value); }
        }

        public ICommand LoginClicked { get; set; }
        public ICommand SignUpClicked { get; set; }
        public ICommand FacebookClicked { get; set; }
        public ICommand GooglePlusClicked { get; set; }
        public ICommand ForgotPasswordClicked { get; set; }

        /// <summary>
        /// Shown once Login finds an inactive account with no failed attempts, so the user can type
        /// the code and press login again.
        /// </summary>
        public bool _IsVerificationCodeVisible;
        public bool IsVerificationCodeVisible
        {
            get { return _IsVerificationCodeVisible; }
            set { SetProperty(ref _IsVerificationCodeVisible, value); }
        }

        public string _vertificationCode;
        public string vertificationCode
        {
            get { return _vertificationCode; }
            set { SetProperty(ref _vertificationCode, value); }
        }

        /// <summary>
        /// isTimerEnabled and timerlabel drive the lock countdown display, and Timer_Elapsed
        /// rewrites the label each second.
        /// </summary>
        public bool _isTimerEnabled;
        public bool isTimerEnabled
        {
            get { return _isTimerEnabled; }
            set { SetProperty(ref _isTimerEnabled, value); }
        }

        public string _timerlabel;
        public string timerlabel
        {
            get { return _timerlabel; }
            set { SetProperty(ref _timerlabel, value); }
        }

        /// <summary>
        /// One timer serves every lock countdown; Login removes and re-adds Timer_Elapsed before
        /// starting it, so only one handler is attached however often a lock starts.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer();
        // The network check runs while this page is shown and alerts once each time the connection goes.
        private Func<bool> checkNetwork;
        /// <summary>
        /// Returned by checkNetwork: true keeps the Device timer repeating, and false ends it after
        /// the current tick.
        /// </summary>
        private bool isShown = true;
        private bool wasOffline;
        // Only the page that started a Facebook or Google login takes its details.
        private bool isSocialLogin;
        public LoginPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            LoginClicked = new Command(Login);
            SignUpClicked = new Command(SignUp);
            FacebookClicked = new Command(FacebookLogin);
            GooglePlusClicked = new Command(GooglePlusLogin);
            ForgotPasswordClicked = new Command(ForgotPassword);

            // The lambda is also kept in checkNetwork so OnNavigatedTo can restart the same check
            // after it has stopped.
            Device.StartTimer(TimeSpan.FromSeconds(1), checkNetwork = () =>
            {
                var isOffline = App.IsConnection == false;
                // wasOffline holds the previous tick's state, so an unbroken outage raises a
                // single alert.
                if (isOffline && !wasOffline)
                {
                    DisplayAlert("No Internet Connection", "Make sure Wi-Fi or cellular data is turned on, then try again");
                }
                wasOffline = isOffline;
                return isShown;
            });

            // Google details arrive as "name,email": dataArray[0] becomes the username and
            // dataArray[1] the email, with Google as provider and status Active.
            MessagingCenter.Subscribe<GoogleUser, String>(this, "Details", (sender, args) =>
            {
                if (args != null && isSocialLogin)
                {
                    // Clearing the flag before registering means a repeated Details message for
                    // the same login is ignored.
                    isSocialLogin = false;
                    string[] dataArray = args.Split(',');
                    UserRegistrationModel userRegistrationModel = new UserRegistrationModel { username = dataArray[0], email = dataArray[1], providertype = (int)Enums.SignUpType.Google, status = (int)Enums.LoginStatus.Active };
                    SocialMediaRegistration(userRegistrationModel);
                }
            });
            // Facebook details arrive as "first,last,email"; a first name A and last name B give
            // the username "A B".
            MessagingCenter.Subscribe<FacebookUserModel, String>(this, "Details", (sender, args) =>
            {
                if (args != null && isSocialLogin)
                {
                    isSocialLogin = false;
                    string[] dataArray = args.Split(',');
                    UserRegistrationModel userRegistrationModel = new UserRegistrationModel { firstname = dataArray[0], lastname = dataArray[1], email = dataArray[2], username = dataArray[0] + " " + dataArray[1], providertype = (int)Enums.SignUpType.Facebook, status = (int)Enums.LoginStatus.Active };
                    SocialMediaRegistration(userRegistrationModel);
                }
            });
        }
        #endregion

        private List<UserRegistrationModel> userRegistrationModel;
        /// <summary>
        /// Runs on LoginClicked. Blank fields are only marked red, and a malformed non-empty email
        /// is the only check that returns early; the server is called only when both fields have
        /// text.
        /// </summary>
        public async void Login()
        {
            if (App.IsConnection == false)
            {
                DisplayAlert("No Internet Connection", "Make sure Wi-Fi or cellular data is turned on, then try again");
                return;
            }
            if (String.IsNullOrWhiteSpace(Email))
            {
                EmailPHColor = Color.Red;
            }
            if (String.IsNullOrWhiteSpace(Password))
            {
                PasswordPHColor = Color.Red;
            }

            if (!string.IsNullOrEmpty(Email))
            {
                // Needs word characters, dots or hyphens before @, one domain label, then one or
                // more dot parts of at least two word characters, so a domain ending b.c fails and
                // b.co passes.
                Regex regexPat = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                if (!string.IsNullOrEmpty(Email) && regexPat.Match(Email).Success == false)
                {
                    DisplayAlert("", "Enter valid email address");
                    return;
                }
            }

            if (!string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password))
            {
                IsLoading = true;
                try
                {
                    userRegistrationModel = new List<UserRegistrationModel>();
                    userRegistrationModel = await ServiceBase.IsExistingUser(Email, Password);
                    // A null or empty result falls through to the Invalid User alert, as does any
                    // admin account.
                    if (userRegistrationModel != null && userRegistrationModel.Count > 0)
                    {
                        if (userRegistrationModel[0].role != (int)Enums.Roles.Admin)
                        {
                            // Still locked: not Active, attempts within the limit, and aclockdiff
                            // below the lock time in minutes times 60. A lock time of 5 and
                            // aclockdiff 120 give duration 300 - 120 = 180. A null aclockdiff
                            // makes this comparison false.
                            if (userRegistrationModel[0].status != (int)Enums.LoginStatus.Active && userRegistrationModel[0].unsuccessfulattemptcount <= userRegistrationModel[0].passwordattemptcount && userRegistrationModel[0].aclockdiff < userRegistrationModel[0].useraccountlocktime * 60)
                            {
                                duration = (userRegistrationModel[0].useraccountlocktime * 60) - (int)userRegistrationModel[0].aclockdiff;
                                isTimerEnabled = true;
                                timer.Interval = 1000;
                                timer.Enabled = true;
                                timer.Elapsed -= Timer_Elapsed;
                                timer.Elapsed += Timer_Elapsed;
                                timer.Start();
                                IsLoading = false;

                                return;
                            }
                            // The lock time has passed, so the record is reset to Active with no
                            // failed attempts and sent back, and the method goes on to log in.
                            // When aclockdiff is null or equals the lock time exactly, neither
                            // lock branch runs.
                            if (userRegistrationModel[0].status != (int)Enums.LoginStatus.Active && userRegistrationModel[0].unsuccessfulattemptcount <= userRegistrationModel[0].passwordattemptcount && userRegistrationModel[0].aclockdiff > userRegistrationModel[0].useraccountlocktime * 60)
                            {
                                timer.Stop();
                                isTimerEnabled = false;
                                userRegistrationModel[0].unsuccessfulattemptcount = 0;
                                userRegistrationModel[0].aclockedat = null;
                                userRegistrationModel[0].status = (int)Enums.LoginStatus.Active;
                                userRegistrationModel[0].aclockreason = null;
                                UpdatePasswordCount(userRegistrationModel[0]);
                                IsLoading = false;
                            }

                            // App's session values are overwritten only by non-empty record
                            // fields; otherwise earlier values stay.
                            if (userRegistrationModel[0].userid != 0)
                            {
                                App.UserId = userRegistrationModel[0].userid;
                            }
                            if (!string.IsNullOrWhiteSpace(userRegistrationModel[0].username))
                            {
                                App.Username = userRegistrationModel[0].username;
                            }
                            if (!string.IsNullOrEmpty(userRegistrationModel[0].email))
                            {
                                App.UserEmail = userRegistrationModel[0].email;
                            }
                            if (userRegistrationModel[0].providertype != 0)
                            {
                                CommonModel.LoginType = userRegistrationModel[0].providertype;
                            }
                            // A missing count is treated as zero, which the check below reads as a
                            // right password.
                            if (!userRegistrationModel[0].unsuccessfulattemptcount.HasValue)
                            {
                                userRegistrationModel[0].unsuccessfulattemptcount = 0;
                            }
                            // IsExistingUser sent the password: the server checked it and keeps the count and the
                            // lock, so a right password comes back with no unsuccessful attempt counted.
                            if (userRegistrationModel[0].unsuccessfulattemptcount == 0)
                            {
                                // An inactive account with no failed attempts needs the
                                // verification code; while the code is blank, the press only shows
                                // the code entry and returns.
                                if (userRegistrationModel[0].status == (int)Enums.LoginStatus.InActive)
                                {
                                    IsVerificationCodeVisible = true;
                                    CommonModel.IsVerificationCode = true;
                                    if (string.IsNullOrWhiteSpace(vertificationCode))
                                    {
                                        return;
                                    }
                                    // The reply is a string dictionary, and one with no "success"
                                    // key ends the attempt with no message.
                                    var data = await ServiceBase.ValidateVerificationCode(Email, vertificationCode);
                                    if (data == null || !data.ContainsKey("success"))
                                    {
                                        return;
                                    }
                                    if (Convert.ToBoolean(data["success"]))
                                    {
                                        if (data.ContainsKey("token"))
                                        {
                                            App.AccessToken = data["token"];
                                        }
                                        if (data.ContainsKey("userid"))
                                        {
                                            App.UserId = Convert.ToInt32(data["userid"]);
                                        }
                                        if (data.ContainsKey("username"))
                                        {
                                            App.Username = data["username"];
                                        }
                                        // With no token stored, no navigation happens.
                                        if (App.AccessToken == null)
                                        {
                                            return;
                                        }
                                        // data holds the user record as JSON; a parsed record with
                                        // no userSecurityQuestions goes to SecurityQuestion with
                                        // it, and every other case goes to LandingPage.
                                        if (!string.IsNullOrWhiteSpace(userRegistrationModel[0].data))
                                        {
                                            Data myDeserializedData = JsonConvert.DeserializeObject<Data>(userRegistrationModel[0].data);
                                            if (myDeserializedData != null)
                                            {
                                                if (myDeserializedData.userSecurityQuestions == null)
                                                {
                                                    var navigationParam = new NavigationParameters();
                                                    navigationParam.Add("Data", myDeserializedData);
                                                    await _navigationService.NavigateAsync("SecurityQuestion", navigationParam);
                                                    return;
                                                }
                                            }
                                        }
                                        await _navigationService.NavigateAsync("LandingPage");
                                        return;
                                    }
                                    // Shows the server's message when success is false.
                                    DisplayAlert("", data["message"]);
                                    return;
                                }

                                // Active account with a right password: an access token is fetched
                                // first, and a missing token stops before any navigation.
                                var getTokendata = await ServiceBase.GetAccessToken();
                                if (getTokendata == null || !getTokendata.ContainsKey("token"))
                                {
                                    return;
                                }
                                App.AccessToken = getTokendata["token"];
                                if (App.AccessToken == null)
                                {
                                    return;
                                }
                                // The literal text "null" sends the user to SecurityQuestion with
                                // a null Data parameter.
                                if (userRegistrationModel[0].data == "null")
                                {
                                    Data data = null;
                                    var navigationParam = new NavigationParameters();
                                    navigationParam.Add("Data", data);
                                    await _navigationService.NavigateAsync("SecurityQuestion", navigationParam);
                                    return;
                                }
                                // Any other non-empty data is parsed as in the verification path;
                                // empty data goes straight to LandingPage below.
                                if (!string.IsNullOrEmpty(userRegistrationModel[0].data) || userRegistrationModel[0].data == "null")
                                {
                                    Data myDeserializedData = JsonConvert.DeserializeObject<Data>(userRegistrationModel[0].data);
                                    if (myDeserializedData != null)
                                    {
                                        if (myDeserializedData.userSecurityQuestions == null)
                                        {
                                            var navigationParam = new NavigationParameters();
                                            navigationParam.Add("Data", myDeserializedData);
                                            await _navigationService.NavigateAsync("SecurityQuestion", navigationParam);
                                            return;
                                        }
                                    }
                                    await _navigationService.NavigateAsync("LandingPage");
                                    return;
                                }
                                await _navigationService.NavigateAsync("LandingPage");
                                return;
                            }
                            // Failed attempts were counted. With a limit of 3, a count of 2 gives
                            // the last-attempt warning, 3 or more locks the account, and 1 shows
                            // the invalid credentials alert.
                            if (userRegistrationModel[0].unsuccessfulattemptcount == (userRegistrationModel[0].passwordattemptcount - 1))
                            {
                                DisplayAlert("", "Your have only one more attempt");
                            }
                            else
                            if (userRegistrationModel[0].unsuccessfulattemptcount >= userRegistrationModel[0].passwordattemptcount)
                            {
                                // The lock is recorded on the local record with the current time
                                // and InActive status, and UpdatePasswordCount below sends it
                                // back.
                                userRegistrationModel[0].aclockedat = System.DateTime.Now;
                                userRegistrationModel[0].status = (int)Enums.LoginStatus.InActive;
                                userRegistrationModel[0].aclockreason = "You have reached unsuccessful password Attempt Count";
                                // With no aclockdiff the full lock time runs, so 5 minutes gives
                                // 300 seconds; otherwise the seconds already passed are taken off.
                                if (!userRegistrationModel[0].aclockdiff.HasValue)
                                {
                                    duration = (userRegistrationModel[0].useraccountlocktime * 60);
                                }
                                else
                                {
                                    if (userRegistrationModel[0].aclockdiff.HasValue)
                                    {
                                        duration = (userRegistrationModel[0].useraccountlocktime * 60) - (int)userRegistrationModel[0].aclockdiff.Value;
                                    }
                                }
                                isTimerEnabled = true;
                                timer.Interval = 1000;
                                timer.Enabled = true;
                                timer.Elapsed -= Timer_Elapsed;
                                timer.Elapsed += Timer_Elapsed;
                                timer.Start();
                            }

                            else
                            {
                                DisplayAlert("", "Enter valid email id & password");
                                timer.Stop();
                                isTimerEnabled = false;
                                timerlabel = "";
                            }
                            // All three failure branches send the record back, whatever they
                            // changed in it.
                            UpdatePasswordCount(userRegistrationModel[0]);
                            return;
                        }
                    }
                    DisplayAlert("", "Invalid User");

                }
                catch (Exception)
                {
                    // Any exception from the service calls, navigation or JSON parsing ends here
                    // with a generic alert.
                    IsLoading = false;
                    DisplayAlert("", "Something went wrong");
                }
                finally
                {
                    IsLoading = false;
                }
            }

            // Also reached when a field was blank and no request was made.
            IsLoading = false;

        }

        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread, so the work moves to the main
        /// thread because it changes bound properties.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (duration > 0)
                {
                    // duration drops before it is formatted, so 180 shows as 02 : 59 on the first
                    // tick.
                    duration--;
                    // Both parts are padded to two digits; 125 becomes 124, which gives minutes
                    // "02" and seconds "04".
                    if (duration % 60 < 10)
                    {
                        seconds = "0" + (duration % 60);
                    }
                    else
                    {
                        seconds = (duration % 60).ToString();
                    }

                    if ((duration / 60) < 10)
                    {
                        minutes = "0" + duration / 60;
                    }
                    else
                    {
                        minutes = (duration / 60).ToString();
                    }
                    timerlabel = "You have reached unsuccessful password Attempt Count.Wait for  " + minutes + " : " + seconds + " minutes.";

                    // Both parts read "00" only once duration reaches 0. The lock is then cleared
                    // on the record from the last Login call and sent to the server.
                    if (minutes == "00" && seconds == "00")
                    {
                        timer.Stop();
                        isTimerEnabled = false;
                        userRegistrationModel[0].unsuccessfulattemptcount = 0;
                        userRegistrationModel[0].aclockedat = null;
                        userRegistrationModel[0].status = (int)Enums.LoginStatus.Active;
                        userRegistrationModel[0].aclockreason = null;
                        UpdatePasswordCount(userRegistrationModel[0]);
                    }
                }
            });
        }
        /// <summary>
        /// The IsLoading check stops a second tap from starting another navigation while one is in
        /// progress.
        /// </summary>
        public async void SignUp()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("SignupPage");
                IsLoading = false;
            }
        }
        /// <summary>
        /// Marks this page as the one waiting for social details. The manager's Login is not
        /// awaited, so IsLoading drops as soon as it returns, and the details arrive later through
        /// the Details subscription.
        /// </summary>
        public async void FacebookLogin()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                isSocialLogin = true;
                // The compiler picks the OnLoginComplete overload that matches the manager's
                // callback type.
                DependencyService.Get<IFacebookManager>().Login(OnLoginComplete);
                IsLoading = false;
            }
        }
        public async void GooglePlusLogin()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                isSocialLogin = true;
                DependencyService.Get<IGoogleManager>().Login(OnLoginComplete);
                IsLoading = false;
            }
        }
        public async void ForgotPassword()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ForgotPasswordPage");
                IsLoading = false;
            }
        }
        /// <summary>
        /// Does nothing if IsLoading is already set. Otherwise the reply is a string dictionary:
        /// token, userId and username are stored when present. A success of "true" in any letter
        /// case leads to LandingPage; any other value shows the message.
        /// </summary>
        public async void SocialMediaRegistration(UserRegistrationModel userRegistrationModel)
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                var UserRegistrationData = await ServiceBase.SaveUserInfo(userRegistrationModel);
                IsLoading = false;
                if (UserRegistrationData != null)
                {
                    string success = string.Empty;
                    string message = string.Empty;
                    if (UserRegistrationData.ContainsKey("success"))
                    {
                        success = UserRegistrationData["success"];
                    }
                    if (UserRegistrationData.ContainsKey("message"))
                    {
                        message = UserRegistrationData["message"];
                    }
                    if (UserRegistrationData.ContainsKey("token"))
                    {
                        App.AccessToken = UserRegistrationData["token"];
                    }
                    if (UserRegistrationData.ContainsKey("userId"))
                    {
                        App.UserId = Convert.ToInt32(UserRegistrationData["userId"]);
                    }
                    if (UserRegistrationData.ContainsKey("username"))
                    {
                        App.Username = UserRegistrationData["username"].ToString();
                    }
                    if (success.ToLower() == "true")
                    {
                        await _navigationService.NavigateAsync("LandingPage");
                    }
                    else
                    {
                        IsLoading = true;
                        DisplayAlert("", message);
                    }
                }
                else
                {
                    IsLoading = false;
                    DisplayAlert("", "Something went wrong");
                }
                IsLoading = false;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Stores the Google user and marks the page as logged in; a null user changes nothing.
        /// </summary>
        private void OnLoginComplete(GoogleUser googleUser, string message)
        {
            if (googleUser != null)
            {
                GoogleUser = googleUser;
                IsLogedIn = true;

            }
        }
        /// <summary>
        /// Countdown state shared by Login and Timer_Elapsed: duration in seconds, plus minutes and
        /// seconds as two-digit text.
        /// </summary>
        private string minutes;
        private string seconds;
        private int duration;

        /// <summary>
        /// As async void, this lets callers go on without waiting for the server, and an exception
        /// here is not caught by Login's catch.
        /// </summary>
        public async void UpdatePasswordCount(UserRegistrationModel userRegistrationModel)
        {
            await ServiceBase.UpdatePasswordCount(userRegistrationModel);

        }
        private void OnLoginComplete(FacebookUserModel facebookUser, string message)
        {

        }

        /// <summary>
        /// With isShown false, the network check returns false on its next tick, which ends that
        /// Device timer.
        /// </summary>
        public new void OnNavigatedFrom(NavigationParameters parameters)
        {
            isShown = false;
        }

        /// <summary>
        /// Restarts the check, reusing the same checkNetwork lambda, only after leaving the page
        /// has set isShown to false.
        /// </summary>
        public new void OnNavigatedTo(NavigationParameters parameters)
        {
            if (!isShown)
            {
                isShown = true;
                Device.StartTimer(TimeSpan.FromSeconds(1), checkNetwork);
            }
        }
    }
}
