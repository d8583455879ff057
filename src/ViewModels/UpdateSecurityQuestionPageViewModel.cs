/*
 * Loads a user's saved security questions and the question catalogue, and lets the user pick and
 * answer up to four distinct questions on one page. BindData runs from the constructor. It fills
 * each of the four slots by index from the saved answers, and it writes the saved answer text onto
 * the matching catalogue entries. The four selection commands keep the slots distinct.
 * SubmitSecurityQuestions maps the filled slots back to question ids and sends them inside the
 * loaded data object. The catalogue and the data object are shared state, and submitting relies on
 * BindData having set both.
 */
using Cytanix.Models;
using Cytanix.Views;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using Newtonsoft.Json;

namespace Cytanix.ViewModels
{
    public class UpdateSecurityQuestionPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Question catalogue from the service. Selected titles are matched back to SQId, so each
        /// title is expected to occur only once.
        /// </summary>
        public List<SecurityQuestions> SecurityQuestions { get; set; }
        /// <summary>
        /// Response data object loaded in BindData. Submitting replaces its answer list and then
        /// serializes the whole object.
        /// </summary>
        public Data data { get; set; }
        /// <summary>
        /// Saved answers in slot order: index 0 fills the first slot, index 1 the second, and so
        /// on.
        /// </summary>
        public List<Answers> userSecurityQuestions { get; set; }
        public List<Verification> userVerification { get; set; }
        public GetSecurityQuestion getSecurityQuestion { get; set; }

        public List<string> _question;
        /// <summary>
        /// Titles in catalogue order. Slot selections are held and compared as these title strings,
        /// not as ids.
        /// </summary>
        public List<string> question { get { return _question; } set { SetProperty(ref _question, value); } }

        public ICommand BackClicked { get; set; }

        public ICommand SubmitClicked { get; set; }

        public bool _IsSubmitEnabled;
        public bool IsSubmitEnabled { get { return _IsSubmitEnabled; } set { SetProperty(ref _IsSubmitEnabled, value); } }

        public bool _IsSecurityQuestionsVisible;
        public bool IsSecurityQuestionsVisible { get { return _IsSecurityQuestionsVisible; } set { SetProperty(ref _IsSecurityQuestionsVisible, value); } }
        public bool _Message;
        /// <summary>
        /// True only when the service returned no saved question data; in that case the questions
        /// and the submit button are hidden.
        /// </summary>
        public bool Message { get { return _Message; } set { SetProperty(ref _Message, value); } }

        public string _SelectedFirstQuestion;
        public string SelectedFirstQuestion { get { return _SelectedFirstQuestion; } set { SetProperty(ref _SelectedFirstQuestion, value); } }

        public ICommand SelectedQuestion { get; set; }

        public string _FirstQuesAnswer;
        public string FirstQuesAnswer { get { return _FirstQuesAnswer; } set { SetProperty(ref _FirstQuesAnswer, value); } }

        public string _SelectedSecondQuestion;
        public string SelectedSecondQuestion { get { return _SelectedSecondQuestion; } set { SetProperty(ref _SelectedSecondQuestion, value); } }

        public ICommand SecondQuestionSelected { get; set; }

        public string _SecondQuesAnswere;
        public string SecondQuesAnswere { get { return _SecondQuesAnswere; } set { SetProperty(ref _SecondQuesAnswere, value); } }

        public string _SelectedThirdQuestion;
        public string SelectedThirdQuestion { get { return _SelectedThirdQuestion; } set { SetProperty(ref _SelectedThirdQuestion, value); } }

        public ICommand ThirdQuestionSelected { get; set; }

        public string _ThirdQuesAnswere;
        public string ThirdQuesAnswere { get { return _ThirdQuesAnswere; } set { SetProperty(ref _ThirdQuesAnswere, value); } }

        public string _SelectedFourthQuestion;
        public string SelectedFourthQuestion { get { return _SelectedFourthQuestion; } set { SetProperty(ref _SelectedFourthQuestion, value); } }

        public ICommand FourthQuestionSelected { get; set; }

        public string _FourthQuesAnswere;
        public string FourthQuesAnswere { get { return _FourthQuesAnswere; } set { SetProperty(ref _FourthQuesAnswere, value); } }
        public bool _FirstAnswerEnable;

        public bool _SecondAnswerEnable;

        public bool _ThirdAnswerEnable;

        public bool _FourthAnswerEnable;

        public bool FirstAnswerEnable { get { return _FirstAnswerEnable; } set { SetProperty(ref _FirstAnswerEnable, value); } }

        public bool SecondAnswerEnable { get { return _SecondAnswerEnable; } set { SetProperty(ref _SecondAnswerEnable, value); } }

        public bool ThirdAnswerEnable { get { return _ThirdAnswerEnable; } set { SetProperty(ref _ThirdAnswerEnable, value); } }

        public bool FourthAnswerEnable { get { return _FourthAnswerEnable; } set { SetProperty(ref _FourthAnswerEnable, value); } }

        /// <summary>
        /// Payload string from the most recent submit, kept after the call returns.
        /// </summary>
        public string JsonData;

        public bool _IsSubmitButtonVisible;

        public bool IsSubmitButtonVisible { get { return _IsSubmitButtonVisible; } set { SetProperty(ref _IsSubmitButtonVisible, value); } }



        /// <summary>
        /// The commands are wired before BindData runs. BindData calls the service without awaiting
        /// it, so construction waits for the fetch to finish.
        /// </summary>
        public UpdateSecurityQuestionPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            SubmitClicked = new Command(SubmitSecurityQuestions);
            SelectedQuestion = new Command(FirstQuestion);
            SecondQuestionSelected = new Command(SecondQuestion);
            ThirdQuestionSelected = new Command(ThirdQuestion);
            FourthQuestionSelected = new Command(FourthQuestion);
            BindData();
        }

        public void BindData()
        {
            try
            {
                // Any exception from here on, including one from the service call, is caught below
                // and reported with a generic alert.
                getSecurityQuestion = ServiceBase.GetSecurityQuestionsByUserId(App.UserId);
                // The response must carry data with a saved-answer list, even an empty one;
                // otherwise the page switches to its message state.
                if (getSecurityQuestion != null && getSecurityQuestion.Data != null && getSecurityQuestion.Data.userSecurityQuestions != null)
                {
                    IsSecurityQuestionsVisible = true;
                    IsSubmitButtonVisible = true;
                    Message = false;

                    data = getSecurityQuestion.Data;
                    if (getSecurityQuestion.Data.userSecurityQuestions != null)
                    {
                        userSecurityQuestions = getSecurityQuestion.Data.userSecurityQuestions;
                    }
                    if (getSecurityQuestion.Data.userVerification != null)
                    {
                        userVerification = getSecurityQuestion.Data.userVerification;
                    }
                    // SecurityQuestion may be null. In that case no slot is filled, but the page
                    // stays visible.
                    SecurityQuestions = getSecurityQuestion.SecurityQuestion;
                    if (SecurityQuestions != null && userSecurityQuestions != null)
                    {
                        // Each catalogue entry is checked against every saved answer. With an
                        // empty saved list the inner loop never runs, so the Next/Prev flags stay
                        // unset. If two saved answers share one id, the text of the later one
                        // wins.
                        SecurityQuestions.ForEach(securityQuestion =>
                        {
                            userSecurityQuestions.ForEach(savedAnswer =>
                            {
                                securityQuestion.IsNextVisible = true;
                                securityQuestion.IsPrevVisible = true;
                                if (securityQuestion.SQId == savedAnswer.QuestionId)
                                {
                                    securityQuestion.Value = savedAnswer.Answer;
                                }
                            }
                            );
                        });
                        // The title list is built after the marking loop, from the same catalogue,
                        // so its order matches SecurityQuestions.
                        question = SecurityQuestions.Select(S => S.SQTitle).ToList();
                        if (userSecurityQuestions != null && userSecurityQuestions.Count > 0)
                        {
                            // A QuestionId of 0 counts as an unanswered slot, so that slot stays
                            // empty and its answer field stays disabled.
                            if (userSecurityQuestions[0] != null && userSecurityQuestions[0].QuestionId != 0)
                            {
                                // Single throws when no catalogue entry has this id, or more than
                                // one does; the catch below tells the user, and the remaining slots
                                // are left unfilled.
                                SelectedFirstQuestion = SecurityQuestions.Single(s => s.SQId == userSecurityQuestions[0].QuestionId).SQTitle;
                                FirstQuesAnswer = userSecurityQuestions[0].Answer;
                                FirstAnswerEnable = true;
                            }
                            // Indexes 1 to 3 are read only when the user saved that many answers.
                            if (userSecurityQuestions.Count > 1 && userSecurityQuestions[1] != null && userSecurityQuestions[1].QuestionId != 0)
                            {
                                SelectedSecondQuestion = SecurityQuestions.Single(s => s.SQId == userSecurityQuestions[1].QuestionId).SQTitle;
                                SecondQuesAnswere = userSecurityQuestions[1].Answer;
                                SecondAnswerEnable = true;
                            }
                            if (userSecurityQuestions.Count > 2 && userSecurityQuestions[2] != null && userSecurityQuestions[2].QuestionId != 0)
                            {
                                SelectedThirdQuestion = SecurityQuestions.Single(s => s.SQId == userSecurityQuestions[2].QuestionId).SQTitle;
                                ThirdQuesAnswere = userSecurityQuestions[2].Answer;
                                ThirdAnswerEnable = true;
                            }
                            if (userSecurityQuestions.Count > 3 && userSecurityQuestions[3] != null && userSecurityQuestions[3].QuestionId != 0)
                            {
                                SelectedFourthQuestion = SecurityQuestions.Single(s => s.SQId == userSecurityQuestions[3].QuestionId).SQTitle;
                                FourthQuesAnswere = userSecurityQuestions[3].Answer;
                                FourthAnswerEnable = true;
                            }
                        }
                    }
                }
                else
                {
                    IsSecurityQuestionsVisible = false;
                    IsSubmitButtonVisible = false;
                    Message = true;
                }
            }
            catch(Exception)
            {
                // Slots filled before the exception keep their values; only the alert signals that
                // loading stopped early.
                DisplayAlert("", "Something went wrong");
            }
        }

        /// <summary>
        /// The IsLoading guard stops repeated taps from starting a second navigation while the
        /// first is still pending.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync(nameof(ProfileAndSettingsPage));
                IsLoading = false;
            }
        }

        /// <summary>
        /// Builds the answer list from the slots in order, counting only slots where both the
        /// question and the answer are non-blank. For example, if slots 1 and 3 are complete and
        /// slot 2 has a question but a blank answer, count is 2. The two complete answers are then
        /// sent, and slot 2 is dropped.
        /// </summary>
        public async void SubmitSecurityQuestions()
        {
            int count = 0;
            List<Answers> lstAnswers = new List<Answers>();
            if (!string.IsNullOrWhiteSpace(SelectedFirstQuestion) && !string.IsNullOrWhiteSpace(FirstQuesAnswer))
            {
                // Single needs exactly one catalogue entry with the chosen title, because the
                // title is the only link back to SQId.
                int Question1Id = SecurityQuestions.Single(s => s.SQTitle == SelectedFirstQuestion).SQId;
                lstAnswers.Add(new Answers(Question1Id, FirstQuesAnswer));
                count += 1;
            }
            if (!string.IsNullOrWhiteSpace(SelectedSecondQuestion) && !string.IsNullOrWhiteSpace(SecondQuesAnswere))
            {
                int Question2Id = SecurityQuestions.Single(s => s.SQTitle == SelectedSecondQuestion).SQId;
                lstAnswers.Add(new Answers(Question2Id, SecondQuesAnswere));
                count += 1;
            }
            if (!string.IsNullOrWhiteSpace(SelectedThirdQuestion) && !string.IsNullOrWhiteSpace(ThirdQuesAnswere))
            {
                int Question3Id = SecurityQuestions.Single(s => s.SQTitle == SelectedThirdQuestion).SQId;
                lstAnswers.Add(new Answers(Question3Id, ThirdQuesAnswere));
                count += 1;
            }
            if (!string.IsNullOrWhiteSpace(SelectedFourthQuestion) && !string.IsNullOrWhiteSpace(FourthQuesAnswere))
            {
                int Question4Id = SecurityQuestions.Single(s => s.SQTitle == SelectedFourthQuestion).SQId;
                lstAnswers.Add(new Answers(Question4Id, FourthQuesAnswere));
                count += 1;
            }
            // With fewer than two complete slots, the method stops here before any data is changed
            // or sent.
            if (count < 2)
            {
                DisplayAlert("", "Please answer atleast 2 Questions");
                return;
            }
            // Leaves the verification entries loaded in BindData as they are, so they go back
            // unchanged alongside the new answers.
            data.userVerification = data.userVerification;
            // The new list replaces the whole answer list, so slots left blank are absent from the
            // payload.
            data.userSecurityQuestions = lstAnswers;
            // The whole data object is serialized into one string and sent as the data field of
            // the sample wrapper, not as nested JSON.
            JsonData = JsonConvert.SerializeObject(data, Formatting.None);
            sample sampleData = new sample { data = JsonData };
            var result = await ServiceBase.UpdateSecurityQuestion(App.UserId, sampleData);
            // The confirmation shows whenever the response has a success key, whatever its value;
            // otherwise nothing is shown.
            if (result.ContainsKey("success"))
            {
                DisplayAlert("", "Security question updated successfully");
            }
        }

        /// <summary>
        /// Runs when the first slot's selection changes. It enables the answer field, then clears
        /// the choice if another slot already holds the same title. For example, if slot 2 holds a
        /// title and the user picks that title in slot 1, slot 1 is set to empty and an alert
        /// appears, while its answer field stays enabled.
        /// </summary>
        public void FirstQuestion()
        {
            // A blank selection skips both steps; this includes the empty string left by a cleared
            // duplicate.
            if (!string.IsNullOrWhiteSpace(SelectedFirstQuestion))
            {
                FirstAnswerEnable = true;
                if (SelectedFirstQuestion == SelectedSecondQuestion || SelectedFirstQuestion == SelectedThirdQuestion || SelectedFirstQuestion == SelectedFourthQuestion)
                {
                    SelectedFirstQuestion = string.Empty;
                    DisplayAlert("", "Question is already answered,please select another question");
                }
            }

        }

        /// <summary>
        /// Same check as FirstQuestion, for the second slot against the other three.
        /// </summary>
        public void SecondQuestion()
        {
            if (!string.IsNullOrWhiteSpace(SelectedSecondQuestion))
            {
                SecondAnswerEnable = true;
                if (SelectedSecondQuestion == SelectedFirstQuestion || SelectedSecondQuestion == SelectedThirdQuestion || SelectedSecondQuestion == SelectedFourthQuestion)
                {
                    SelectedSecondQuestion = string.Empty;
                    DisplayAlert("", "Question is already answered,please select another question");
                }
            }
        }

        /// <summary>
        /// Same check as FirstQuestion, for the third slot against the other three.
        /// </summary>
        public void ThirdQuestion()
        {
            if (!string.IsNullOrWhiteSpace(SelectedThirdQuestion))
            {
                ThirdAnswerEnable = true;
                if (SelectedThirdQuestion == SelectedFirstQuestion || SelectedThirdQuestion == SelectedSecondQuestion || SelectedThirdQuestion == SelectedFourthQuestion)
                {
                    SelectedThirdQuestion = string.Empty;
                    DisplayAlert("", "Question is already answered,please select another question");
                }
            }
        }

        /// <summary>
        /// Same check as FirstQuestion, for the fourth slot. The order of the comparisons does not
        /// change the result.
        /// </summary>
        public void FourthQuestion()
        {
            if (!string.IsNullOrWhiteSpace(SelectedFourthQuestion))
            {
                FourthAnswerEnable = true;
                if (SelectedFourthQuestion == SelectedFirstQuestion || SelectedFourthQuestion == SelectedThirdQuestion || SelectedFourthQuestion == SelectedSecondQuestion)
                {
                    SelectedFourthQuestion = string.Empty;
                    DisplayAlert("", "Question is already answered,please select another question");
                }
            }
        }

    }
}
