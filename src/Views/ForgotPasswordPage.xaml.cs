/*
 * Builds a security-question form at runtime. Nothing is drawn until the view model sends
 * "Message" over MessagingCenter; BindData then adds a label and an entry for each item in
 * LstSecurityQuestions, plus a Submit button, to the XAML layout stk, or a notice when the list is
 * null or empty. Each entry carries its question id, and when it loses focus a non-blank answer is
 * written into that question's Value and the id is counted once. Submit calls ForgotPassword only
 * once two distinct questions have answers; otherwise it shows an alert.
 */
using Cytanix.Models;
using Cytanix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        ForgotPasswordPageViewModel viewModel;
        /// <summary>
        /// Mirrors answeredIds.Count. For example, answering question 3, returning to it, then
        /// answering question 5 leaves the set as {3, 5} and the count at 2.
        /// </summary>
        int answeredCount = 0;
        HashSet<int> answeredIds = new HashSet<int>();

        public ForgotPasswordPage()
        {
            InitializeComponent();
            // The as-cast yields null when the XAML-set BindingContext is another type, which is
            // why BindData checks viewModel for null.
            viewModel = BindingContext as ForgotPasswordPageViewModel;

            // The form is built here, on each message from the view model, rather than in the
            // constructor, so it reflects whatever list the view model holds when it sends.
            MessagingCenter.Subscribe<ForgotPasswordPageViewModel>(this, "Message", (sender) =>
            {
                BindData();
            });
        }

        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            viewModel.SignOut();
        }

        public void BindData()
        {
            if (viewModel != null && viewModel.LstSecurityQuestions != null && viewModel.LstSecurityQuestions.Count > 0)
            {
                StackLayout stkAllSecurityQuestions = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // One block per question: its title, then its answer entry, 20 units below the
                // previous block.
                foreach (SecurityQuestions item in viewModel.LstSecurityQuestions)
                {
                    StackLayout stkSecurityQuestion = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 2,
                        Margin = new Thickness(0, 20, 0, 0)
                    };
                    Label label = new Label()
                    {
                        Text = item.SQTitle,
                        TextColor = Color.Black,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(10, 10, 10, 0)
                    };
                    // AutomationId stores the question's SQId as text so CustomEntry_Unfocused can
                    // parse it back and find the matching question.
                    CustomControls.CustomEntry txtEntry = new CustomControls.CustomEntry()
                    {
                        Placeholder = "Answere",
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(10, 0, 10, 0),
                        AutomationId = item.SQId.ToString()
                    };
                    // Answers are captured only when an entry loses focus, not on each keystroke.
                    txtEntry.Unfocused += CustomEntry_Unfocused;
                    stkSecurityQuestion.Children.Add(label);
                    stkSecurityQuestion.Children.Add(txtEntry);
                    stkAllSecurityQuestions.Children.Add(stkSecurityQuestion);
                }
                Button button = new Button
                {
                    Text = "Submit",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 150,
                    Margin = new Thickness(0, 20, 0, 0),
                    BackgroundColor = Color.FromHex("#007197")
                };
                button.Clicked += Button_Clicked;
                stkAllSecurityQuestions.Children.Add(button);
                // stk is declared in the XAML; the whole form goes inside it as a single child.
                stk.Children.Add(stkAllSecurityQuestions);
            }
            else
            {
                Label lblNoQuestions = new Label()
                {
                    Text = "User does not mentioned any security questions. So, please contact Administrator",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 15,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 10, 0, 0)
                };
                stk.Children.Add(lblNoQuestions);
            }
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // Two is the minimum number of distinct non-blank answers; fewer leaves ForgotPassword
            // uncalled.
            if (answeredCount >= 2)
            {
                viewModel.ForgotPassword();
            }
            else
            {
                DisplayAlert("", "Please correctly answer atleast 2 question", "OK");
            }
        }

        void CustomEntry_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            Entry txt = (Entry)sender;
            string answere = txt.Text;
            // This reverses the SQId.ToString() set in BindData, and Single then expects exactly
            // one question with that id.
            int id = Convert.ToInt32(txt.AutomationId);

            // Blank or whitespace-only text is ignored, so neither Value nor the count changes.
            if (!string.IsNullOrWhiteSpace(answere))
            {
                // The answer goes to the server with the others, which checks them; here each answered
                // question counts once.
                viewModel.LstSecurityQuestions.Single(s => s.SQId == id).Value = answere;
                // HashSet.Add returns false for an id already present, so refocusing an answered
                // entry adds nothing to the count.
                if (answeredIds.Add(id))
                {
                    answeredCount = answeredCount + 1;
                }
            }
        }
    }
}
