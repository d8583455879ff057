/*
 * Drives the phone app through account flows against an in-process test server: social sign-in and
 * sign-up, password recovery by security questions, setting and updating those questions, the
 * profile pages and changing the password. Each test starts its own Backend, whose Store it reads
 * and sometimes seeds directly, and a Driver that taps, types and picks on numbered screen lines
 * and returns what is on screen (Screen) and what was said (Said). Assertions combine the page
 * type on Driver.Phone, the App's static session values and the server's records, so each flow is
 * checked on both the phone and the server.
 */
using Cytanix.ViewModels;
using Cytanix.Views;
using Xunit;

namespace Cytanix.Tests
{
    public class AccountJobsTests
    {
        [Fact]
        public void SocialSignInAndSignUpOpenTheDashboard()
        {
            using var backend = new Backend();
            // After these 32768 calls the user counter stands at 32768, so NextId gives the first
            // account created below the id 32769 rather than 1, and the App.UserId check compares
            // against that id.
            for (var i = 0; i < 32768; i++)
                backend.Store.NextId("user");
            var app = new Driver();
            // The three Do values become the new user's first name, last name and email, as the
            // record checks below show, and the social path lands straight on the dashboard.
            app.Tap("LOGIN WITH FACEBOOK").Do("Ann").Do("Lee").Do("ann@fb.com");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
            Assert.Contains("Welcome Ann Lee", app.Screen());
            var user = backend.Store.UserByEmail("ann@fb.com");
            // Provider type 2 and status 1 (active) are set by the server for this social account.
            Assert.Equal((2, 1, "Ann", "Lee"), (user.providertype, user.status, user.firstname, user.lastname));
            // The session token the app keeps must be one the server issued and still records in
            // Tokens.
            Assert.Contains(App.AccessToken, backend.Store.Tokens.Keys);
            Assert.Equal(user.userid, App.UserId);

            // A second Driver runs the other social path against the same Backend, so the second
            // account joins the first in the Store.
            app = new Driver();
            // This path takes the full name as one value, and the welcome line shows it whole.
            app.Tap("Sign Up").Tap("SIGN UP WITH GOOGLE").Do("Bob Roe").Do("bob@gmail.com");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
            Assert.Contains("Welcome Bob Roe", app.Screen());
            Assert.Equal(3, backend.Store.UserByEmail("bob@gmail.com").providertype);
            // App.UserId now holds the second account's id, replaced by this sign-in.
            Assert.Equal(backend.Store.UserByEmail("bob@gmail.com").userid, App.UserId);
        }

        [Fact]
        public void ForgotPasswordNeedsTwoRightAnswersAndMailsTheLink()
        {
            using var backend = new Backend();
            // This helper run leaves the account with three saved answers, which the answers typed
            // below are checked against.
            new Driver().SignInAnswering(backend, "Rex", "Paris", "Smith");
            var app = new Driver();
            app.Tap("Forgot Password?").Type("Enter Email", "nobody@example.info").Tap("SUBMIT");
            // An address with no account is refused before any question is shown.
            Assert.Contains("snackbar: User not exists", app.Said());

            app.Type("Enter Email", "ann@example.com").Tap("SUBMIT");
            Assert.Contains("label: In which city were you born?", app.Screen());
            // Splitting on the entry text and subtracting one counts its occurrences: three answer
            // fields.
            Assert.Equal(3, app.Screen().Split("entry \"Answere\"").Length - 1);
            // The saved answers stay on the server, which checks the typed ones.
            var questions = ((ForgotPasswordPageViewModel)app.Phone.CurrentPage.BindingContext).LstSecurityQuestions;
            Assert.All(questions, question => Assert.Equal("", question.Value));
            // Line gives the screen line of the first answer field; the test reaches the next
            // answer fields at first + 2 and first + 4.
            var first = app.Line("\"Answere\"");
            // Typing twice into the same field leaves a single answer, so the submit is refused
            // with an alert asking for at least two.
            app.Do($"type {first} Rex").Do($"type {first} Rex").Tap("button: Submit");
            Assert.Contains("? alert: Please correctly answer atleast 2 question [OK]", app.Said());
            // The alert is dismissed with ok; the value typed into the second field does not match
            // its saved answer, so with one right out of two the request is refused again, now by
            // snackbar, and no reset token is issued.
            app.Do("ok").Do($"type {first + 2} Lyon").Tap("button: Submit");
            Assert.Contains("snackbar: Please correctly answer atleast 2 question", app.Said());
            Assert.Empty(backend.Store.ResetTokens);

            // A right answer in the third field makes two correct answers, so the server mails the
            // reset link, which Store.Mails logs.
            app.Do($"type {first + 4} Smith").Tap("button: Submit");
            Assert.Contains("snackbar: Reset Password link sent to your mail.", app.Said());
            Assert.Contains(backend.Store.Mails, mail => mail.StartsWith("MAIL to ann@example.com: reset your password"));
        }

        [Fact]
        public void SecurityQuestionsRefuseRepeatsAndNeedTwoAnswers()
        {
            using var backend = new Backend();
            // Only one answer is given, so the submit is refused and the server's data keeps no
            // trace of it.
            var app = new Driver().SignInAnswering(backend, "Rex");
            Assert.Contains("snackbar: Please answer atleast 2 Questions", app.Said());
            Assert.DoesNotContain("Rex", backend.Store.UserByEmail("ann@example.com").data);

            // Index 0 is the question already answered (QuestionId 1 in the saved data below), so
            // choosing it again is refused.
            app.Pick("= (none)", 0);
            Assert.Contains("snackbar: Question is already answered,please select another question", app.Said());
            var second = app.Line("= (none)");
            // Picking index 1 (QuestionId 2) and typing into the field on the next screen line
            // supplies the second answer, and the submit then opens the dashboard.
            app.Do($"pick {second} 1").Do($"type {second + 1} Paris").Tap("button: Submit");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
            // The answers are stored in the user's data JSON in the order they were given.
            Assert.Contains("\"userSecurityQuestions\":[{\"QuestionId\":1,\"Answer\":\"Rex\"},{\"QuestionId\":2,\"Answer\":\"Paris\"}]",
                backend.Store.UserByEmail("ann@example.com").data);
        }

        [Fact]
        public void UpdateSecurityQuestionsShowsAndSavesTheAnswers()
        {
            using var backend = new Backend();
            var app = new Driver().SignInAnswering(backend, "Rex", "Paris");
            app.Tap("Profile & Settings").Tap("tap: Security Questions");
            // The page fills each answer field from the answers the server saved.
            Assert.Contains("entry \"Answer\": Rex", app.Screen());
            Assert.Contains("entry \"Answer\": Paris", app.Screen());

            // Type changes the first field called Answer, the one for QuestionId 1, as the saved
            // data below shows.
            app.Type("Answer", "Max").Tap("button: Update");
            Assert.Contains("snackbar: Security question updated successfully", app.Said());
            var data = backend.Store.UserByEmail("ann@example.com").data;
            Assert.Contains("{\"QuestionId\":1,\"Answer\":\"Max\"}", data);
            // Updating the questions keeps the userVerification part of the same data JSON.
            Assert.Contains("\"userVerification\":[{", data);
        }

        [Fact]
        public void ProfileShowsTheNameAndSignOutClearsTheSession()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Profile & Settings");
            Assert.Contains("label: Ann", app.Screen());

            app.Tap("signout.png");
            // Signing out returns to the login page and resets the App's static token, user id and
            // user name.
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);
            Assert.Equal((string.Empty, 0, string.Empty), (App.AccessToken, App.UserId, App.Username));
        }

        [Fact]
        public void PersonalInfoChecksTheUserNameAndSavesIt()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Profile & Settings").Tap("tap: Personal Info");
            Assert.Contains("entry \"Enter Username\": Ann", app.Screen());
            Assert.Contains("entry \"Enter email\": ann@example.com", app.Screen());

            // An empty user name only marks the field red; a name with a space is refused by
            // snackbar.
            app.Type("Enter Username", "").Tap("button: Save");
            Assert.Contains("\"Enter Username\" [red]", app.Screen());
            app.Type("Enter Username", "Ann Lee").Tap("button: Save");
            Assert.Contains("snackbar: User Name not allow spaces", app.Said());

            // User name and address are saved to the server's record, while the email field is
            // left as it was.
            app.Type("Enter Username", "AnnLee").Type("Enter address", "1 Main St").Tap("button: Save");
            Assert.Contains("snackbar: Profile updated successfully", app.Said());
            var user = backend.Store.UserByEmail("ann@example.com");
            Assert.Equal(("AnnLee", "1 Main St"), (user.username, user.address));
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsAndOnlyTheNewPasswordSignsIn()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Profile & Settings").Tap("tap: Change Password");
            app.Tap("button: Submit");
            // Submitting with all fields empty marks each of the three password fields red; the
            // count is the number of [red] occurrences on screen.
            Assert.Equal(3, app.Screen().Split("[red]").Length - 1);

            app.Type("Old Password", "Secret1!").Type("New Password", "Newpass1!").Type("Re-enter New Password", "Newpass2!").Tap("button: Submit");
            Assert.Contains("snackbar: Password mismatch", app.Said());
            app.Type("New Password", "newpass1").Type("Re-enter New Password", "newpass1").Tap("button: Submit");
            Assert.Contains("snackbar: Password should contain atleast one uppercase letter", app.Said());
            app.Type("New Password", "aaaaaNewpass1!").Type("Re-enter New Password", "aaaaaNewpass1!").Tap("button: Submit");
            Assert.Contains("snackbar: Password should contain atleast one uppercase letter", app.Said());
            // Only when the new fields are valid and match does the wrong old password reach its
            // own message.
            app.Type("Old Password", "Wrong1!x").Type("New Password", "Newpass1&").Type("Re-enter New Password", "Newpass1&").Tap("button: Submit");
            Assert.Contains("snackbar: Old password is incorrect", app.Said());

            // Only the old field is retyped; the new fields still hold the value typed above, so
            // the password becomes that value.
            app.Type("Old Password", "Secret1!").Tap("button: Submit");
            Assert.Contains("snackbar: Password changed successfully", app.Said());

            // A fresh sign-in proves the change on the server: the old password is refused, and
            // the new one passes on to the security question page.
            app = new Driver();
            app.Type("Your email address", "ann@example.com").Type("Password", "Secret1!").Tap("button: Login");
            Assert.Contains("snackbar: Enter valid email id & password", app.Said());
            app.Type("Password", "Newpass1&").Tap("button: Login");
            Assert.IsType<SecurityQuestion>(app.Phone.CurrentPage);
        }
    }
}
