/*
 * Collects answers to up to four security questions and submits them for the current user.
 * BindData loads the question list during construction and gives its titles to all four pickers.
 * Each picker's command enables its answer field and empties a pick that repeats another slot's
 * question. OnNavigatingTo may replace the Data object, whose userVerification is sent along with
 * the answers. SubmitSecurityQuestions maps each chosen title back to its id and needs at least
 * two complete pairs; it serializes the Data object into JSON text inside sample, posts it, and
 * opens LandingPage on a true success flag. Skip opens LandingPage without submitting.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Cytanix.Views;
using Prism.Navigation;
using Xamarin.Forms;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Cytanix.Models;
using Cytanix.Helepers;
using Newtonsoft.Json;

namespace Cytanix.ViewModels
{
  public  class SecurityQuestionViewModel: BaseViewModel , INavigationAware
    {

        /// <summary>
        /// Full question records from the service. The title-to-id lookups in
        /// SubmitSecurityQuestions search this list, so it must hold every title shown in question.
        /// </summary>
        public List<Models.SecurityQuestions> LstSecurityQuestions { get; set; }

        public ObservableCollection<string> _question;

        /// <summary>
        /// Titles only, shared by all four pickers. Titles are never removed from this list;
        /// keeping a title to one slot is done by the four selection commands.
        /// </summary>
        public ObservableCollection<string> question
        {
            get { return this._question; }
            set { SetProperty(ref _question, value); }
        }

        public string _SelectedFirstQuestion;
        public string SelectedFirstQuestion
        {
            get { return this._SelectedFirstQuestion; }
            set { SetProperty(ref _SelectedFirstQuestion, value); }
        }

        public ICommand SelectedQuestion { get; set; }

        public string _FirstQuesAnswer;
        public string FirstQuesAnswer
        {
            get { return this._FirstQuesAnswer; }
            set { SetProperty(ref _FirstQuesAnswer, value); }
        }

        public string _SelectedSecondQuestion;
        public string SelectedSecondQuestion
        {
            get { return this._SelectedSecondQuestion; }
            set { SetProperty(ref _SelectedSecondQuestion, value); }
        }

        public ICommand SecondQuestionSelected { get; set; }

        public string _SecondQuesAnswere;
        public string SecondQuesAnswere
        {
            get { return this._SecondQuesAnswere; }
            set { SetProperty(ref _SecondQuesAnswere, value); }
        }

        public string _SelectedThirdQuestion;
        public string SelectedThirdQuestion
        {
            get { return this._SelectedThirdQuestion; }
            set { SetProperty(ref _SelectedThirdQuestion, value); }
        }

        public ICommand ThirdQuestionSelected { get; set; }

        public string _ThirdQuesAnswere;
        public string ThirdQuesAnswere
        {
            get { return this._ThirdQuesAnswere; }
            set { SetProperty(ref _ThirdQuesAnswere, value); }
        }

        public string _SelectedFourthQuestion;
        public string SelectedFourthQuestion
        {
            get { return this._SelectedFourthQuestion; }
            set { SetProperty(ref _SelectedFourthQuestion, value); }
        }

        public ICommand FourthQuestionSelected { get; set; }

        public string _FourthQuesAnswere;
        public string FourthQuesAnswere
        {
            get { return this._FourthQuesAnswere; }
            set { SetProperty(ref _FourthQuesAnswere, value); }
        }

        public ICommand SubmitClicked { get; set; }

        public ICommand RemindmelaterClikced { get; set; }

        /// <summary>
        /// Each *AnswerEnable flag turns true when its slot gets a non-blank pick, and nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool _FirstAnswerEnable;
        public bool FirstAnswerEnable
        {
            get { return this._FirstAnswerEnable; }
            set { SetProperty(ref _FirstAnswerEnable, value); }
        }

        public bool _SecondAnswerEnable;
        public bool SecondAnswerEnable
        {
            get { return this._SecondAnswerEnable; }
            set { SetProperty(ref _SecondAnswerEnable, value); }
        }

        public bool _ThirdAnswerEnable;
        public bool ThirdAnswerEnable
        {
            get { return this._ThirdAnswerEnable; }
            set { SetProperty(ref _ThirdAnswerEnable, value); }
        }

        public bool _FourthAnswerEnable;
        public bool FourthAnswerEnable
        {
            get { return this._FourthAnswerEnable; }
            set { SetProperty(ref _FourthAnswerEnable, value); }
        }
        public List<Models.SecurityQuestions> finalSecurityQuestion { get; set; }
        /// <summary>
        /// Holds the last serialized Data payload; it is rebuilt on every submit that passes the
        /// count check.
        /// </summary>
        public string JsonData;
        /// <summary>
        /// Number of complete question-and-answer pairs found by the latest submit; it is reset to
        /// zero at the start of each submit.
        /// </summary>
        public int count = 0;

        /// <summary>
        /// Starts as an empty Data object and is replaced by any "Data" navigation parameter; its
        /// userSecurityQuestions is overwritten on submit.
        /// </summary>
        Data data = new Data();

        public SecurityQuestionViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            SelectedQuestion = new Command(QuestionSelected);
            SecondQuestionSelected = new Command(SecondQuestion);
            ThirdQuestionSelected = new Command(ThirdQuestion);
            FourthQuestionSelected = new Command(FourthQuestion);
            SubmitClicked = new Command(SubmitSecurityQuestions);
            RemindmelaterClikced = new Command(Skip);
            // BindData runs inside the constructor, so the service call finishes before the view
            // model is returned.
            BindData();
        }

        public void BindData()
        {
            // When the list is empty, question stays null and the pickers have no items.
            LstSecurityQuestions = ServiceBase.GetSecurityQuestions(0);
            if(LstSecurityQuestions.Count>0)
            {
                // Only SQTitle is exposed; ids are recovered later by matching these titles.
                question = new ObservableCollection<string>(LstSecurityQuestions.Select(a => a.SQTitle).ToList());
            }
            
                                }

        public async void  SubmitSecurityQuestions()
        {
            // IsLoading stops a second tap from sending again while a submission is awaiting the
            // service.
            if (!IsLoading) { 
            List<Answers> objAnswers = new List<Answers>();
            count = 0;
            // A slot counts only when both its question and its answer are non-blank; a question
            // with a blank answer is skipped without an alert.
            if (!string.IsNullOrWhiteSpace(SelectedFirstQuestion) && !string.IsNullOrWhiteSpace(FirstQuesAnswer))
            {
                // Single expects exactly one record with this title and throws if there are none
                // or several.
                var SQId1 = LstSecurityQuestions.Where(s => s.SQTitle == SelectedFirstQuestion).Single().SQId;
                objAnswers.Add(new Answers(SQId1, FirstQuesAnswer));
                count++;
            }
            if (!string.IsNullOrWhiteSpace(SelectedSecondQuestion) && !string.IsNullOrWhiteSpace(SecondQuesAnswere))
            {
                var SQId2 = LstSecurityQuestions.Where(s => s.SQTitle == SelectedSecondQuestion).Single().SQId;
                objAnswers.Add(new Answers(SQId2, SecondQuesAnswere));
                count++;
            }   
            if(!string.IsNullOrWhiteSpace(SelectedThirdQuestion) && !string.IsNullOrWhiteSpace(ThirdQuesAnswere))
            {
                var SQId3 = LstSecurityQuestions.Where(s => s.SQTitle == SelectedThirdQuestion).Single().SQId;
                objAnswers.Add(new Answers(SQId3, ThirdQuesAnswere));
                count++;
            }
            if(!string.IsNullOrWhiteSpace(SelectedFourthQuestion) && !string.IsNullOrWhiteSpace(FourthQuesAnswere))
            {
                var SQId4 = LstSecurityQuestions.Where(s => s.SQTitle == SelectedFourthQuestion).Single().SQId;
                    objAnswers.Add(new Answers(SQId4, FourthQuesAnswere));
                count++;
            }
                // Example: slots one and three complete, with two and four empty, gives count 2
                // and the submit goes on. A single complete slot gives 1, the alert, and no
                // request.
                if(count<2)
                {
                    DisplayAlert("", "Please answer atleast 2 Questions");
                    return;
                }

                // Reached only when a "Data" navigation parameter held null; in every other case
                // the branch below keeps the passed userVerification.
                if (data == null)
                {
                    Data finalData = new Data();
                    finalData.userVerification = null;
                    finalData.userSecurityQuestions = objAnswers;



                    JsonData = JsonConvert.SerializeObject(finalData);
                }
                else
                {
                    data.userVerification = data.userVerification;
                    // The answers replace any earlier list, so only the pairs from this submit are
                    // sent.
                    data.userSecurityQuestions = objAnswers;

                    JsonData = JsonConvert.SerializeObject(data);
                }
                // The payload is JSON text carried in sample's single string property rather than
                // a nested object.
                var newData = new sample
                {
                    data = JsonData
                };
                IsLoading = true;
                var response = await ServiceBase.UpdateSecurityQuestion(App.UserId , newData);
                // A missing success key or a false value leaves the page in place with no alert;
                // IsLoading is still cleared below.
                if (response.ContainsKey("success"))
                {
                    if (Convert.ToBoolean(response["success"]))
                    {
                        await _navigationService.NavigateAsync("LandingPage");
                    }
                }
                IsLoading = false;

                }


        }

        public async void Skip()
        {
            await _navigationService.NavigateAsync("LandingPage");
        }

        /// <summary>
        /// Enables the first answer field for any non-blank pick, then empties the pick if another
        /// slot already holds it. An emptied slot counts as unanswered on submit.
        /// </summary>
        public void QuestionSelected()
        {
            if(!string.IsNullOrWhiteSpace(SelectedFirstQuestion))
            {
                FirstAnswerEnable = true;

                // Example: with "Q1" already chosen in slot three, choosing "Q1" here empties this
                // slot and shows the alert, while slot three keeps it.
                if (SelectedFirstQuestion == SelectedSecondQuestion || SelectedFirstQuestion == SelectedThirdQuestion || SelectedFirstQuestion == SelectedFourthQuestion)
                {
                    SelectedFirstQuestion = string.Empty;
                    DisplayAlert("", "Question is already answered,please select another question");
                }
            }
            
        }

        /// <summary>
        /// Same check as QuestionSelected, for the second slot against slots one, three and four.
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
        /// Same check for the third slot against slots one, two and four.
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
        /// Same check for the fourth slot against the other three.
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

        /// <summary>
        /// A "Data" parameter replaces the default Data object. Without it, the empty object
        /// created at construction is submitted.
        /// </summary>
        public  void OnNavigatingTo(NavigationParameters parameters)
        {
            if(parameters.ContainsKey("Data"))
            {
                data  = (Data)parameters["Data"];
            }
        }
    }


    /// <summary>
    /// Wrapper whose single string property carries the serialized Data JSON to
    /// UpdateSecurityQuestion.
    /// </summary>
    public class sample
    {
        public string  data { get; set; }
    }





}
