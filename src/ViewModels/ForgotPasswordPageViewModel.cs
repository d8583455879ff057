/*
 * Runs a two-step password reset. Submit checks the typed email, asks the service whether the user
 * exists and which security questions they answered, then swaps the email field for a list of
 * those questions. ForgotPassword sends the typed answers with the user id and email and shows the
 * service's reply. Submit must succeed first, since it sets the UserId and LstSecurityQuestions
 * that ForgotPassword reads.
 */
using Cytanix.Models;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseViewModel
    {
        public ForgotPasswordPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Forgot Password";
            SubmitClicked = new Command(Submit);
            BackButtonClicked = new Command(Back);
        }

        #region Properties:
        private List<UserRegistrationModel> lstuserRegistrationModel { get; set; }
        private List<SecurityQuestions> securityQuestions { get; set; }
        private List<Answers> Answers { get; set; }
        /// <summary>
        /// Starts true so the page opens on the email step; Submit turns it off when the questions
        /// are shown.
        /// </summary>
        public bool _IsUserNameVisible = true;
        public bool IsUserNameVisible
        {
            get
            {
                return _IsUserNameVisible;
            }
            set
            {
                SetProperty(ref _IsUserNameVisible, value, "IsUserNameVisible");
            }
        }
        public string _UserName;
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                SetProperty(ref _UserName, value, "UserName");
            }
        }
        public bool _IsSecurityQuestionVisible;
        public bool IsSecurityQuestionVisible
        {
            get
            {
                return _IsSecurityQuestionVisible;
            }
            set
            {
                SetProperty(ref _IsSecurityQuestionVisible, value, "IsSecurityQuestionVisible");
            }
        }
        public int _position;
        public int position
        {
            get
            {
                return _position;
            }
            set
            {
                SetProperty(ref _position, value, "position");
            }
        }
        public ObservableCollection<SecurityQuestions> _LstSecurityQuestions;
        public ObservableCollection<SecurityQuestions> LstSecurityQuestions
        {
            get
            {
                return _LstSecurityQuestions;
            }
            set
            {
                SetProperty(ref _LstSecurityQuestions, value, "LstSecurityQuestions");
            }
        }
        /// <summary>
        /// Set from the first lookup entry in Submit and sent back by ForgotPassword; it stays 0
        /// until a lookup succeeds.
        /// </summary>
        public int UserId;

        #endregion

        #region Commands:
        public ICommand SubmitClicked { get; set; }
        public ICommand BackButtonClicked { get; set; }
        #endregion

        #region Methods:
        public async void Submit()
        {
            if (string.IsNullOrEmpty(UserName))
            {
                DisplayAlert("", "Enter Email");
                return;
            }
            if (!string.IsNullOrEmpty(UserName))
            {
                Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                if (!string.IsNullOrEmpty(UserName))
                {
                    if (!regex.Match(UserName).Success)
                    {
                        DisplayAlert("", "Enter valid email address");
                        return;
                    }
                }
            }
            IsLoading = true;
            // The user lookup is awaited but the question list comes back synchronously; IsLoading
            // is raised over both.
            lstuserRegistrationModel = await ServiceBase.IsExistingUser(UserName, null);
            securityQuestions = ServiceBase.GetSecurityQuestions(0);
            IsLoading = false;
            if (lstuserRegistrationModel != null && lstuserRegistrationModel.Count > 0)
            {
                // The first entry holds the user's saved questions as a JSON string, parsed into
                // Data; a null parse leaves Answers as an earlier Submit set it.
                var data = lstuserRegistrationModel[0].data;
                UserId = lstuserRegistrationModel[0].userid;
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Data>(data);
                if (result != null)
                {
                    Answers = result.userSecurityQuestions;
                }
                if (Answers != null && Answers.Count > 0)
                {
                    Answers.ForEach(answer =>
                    {
                        securityQuestions.ForEach(question =>
                        {
                            if (answer.QuestionId == question.SQId)
                            {
                                // The server keeps the answers and checks them: an answered question gets an
                                // empty Value, which takes the answer typed on the page.
                                question.Value = string.Empty;
                            }
                        });

                    });
                }
                // Only questions with a non-null Value reach the page: matched ones pass because
                // an empty string is not null, while any whose Value is still null are dropped.
                // Example: saved answers for SQId 2 and 5 keep those two questions, plus any that
                // already had a non-null Value.
                LstSecurityQuestions = new ObservableCollection<SecurityQuestions>(securityQuestions.Where(s => s.Value != null).ToList());
                // MessagingCenter delivers this synchronously, so subscribers to Message from this
                // view model run before the view switches below.
                MessagingCenter.Send(this, "Message");
                IsSecurityQuestionVisible = true;
                IsUserNameVisible = false;
            }
            else
            {
                DisplayAlert("", "User not exists");
            }
        }
        /// <summary>
        /// Clears the app-wide token and user id, then sets MainPage to a new LoginPage directly
        /// instead of through the navigation service, which discards the current page stack.
        /// </summary>
        public async void SignOut()
        {
            App.AccessToken = string.Empty;
            App.UserId = 0;
            App.Current.MainPage = new Cytanix.Views.LoginPage();
        }

        /// <summary>
        /// LstSecurityQuestions is only assigned in Submit, so this needs a prior successful
        /// Submit. Blank answers are left out, so only filled questions are sent as SQId and value
        /// pairs.
        /// </summary>
        public async void ForgotPassword()
        {
            IsLoading = true;
            var answers = LstSecurityQuestions.Where(s => !string.IsNullOrEmpty(s.Value)).Select(s => new Answers(s.SQId, s.Value)).ToList();
            var result = await ServiceBase.ForgotPassword(UserId, UserName, answers);
            IsLoading = false;
            // A reply without a success key, or with success false and no message, ends in a
            // generic alert. Convert.ToBoolean reads the success text case-insensitively, so true
            // and True both count.
            if (result.ContainsKey("success"))
            {
                if (Convert.ToBoolean(result["success"]))
                {
                    DisplayAlert("", "Reset Password link sent to your mail.");
                }
                else
                {
                    DisplayAlert("", result.ContainsKey("message") ? result["message"] : "Something went wrong");
                }
            }
            else
            {
                DisplayAlert("", "Something went wrong");
            }
        }
        /// <summary>
        /// The IsLoading check makes a second tap during navigation do nothing.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("LoginPage");
                IsLoading = false;
            }
        }
        #endregion
    }
}
