/*
 * Checks email sign-up and password sign-in end to end, each test with a fresh in-process Backend:
 * the password rules and the unverified account on sign-up, the mailed verification code on first
 * sign-in, and the wrong-password count that locks the account. Besides the screen, the tests read
 * the server's live User objects from the Store, and the last test calls the app's IServiceBase
 * from DependencyService directly to show that the lock holds on the server whatever the phone
 * sends back.
 */
using System;
using System.Threading;
using Cytanix.Services;
using Cytanix.Views;
using Xamarin.Forms;
using Xunit;

namespace Cytanix.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignUpChecksThePasswordAndShowsTheSuccessPage()
        {
            using var backend = new Backend();
            var app = new Driver();
            app.Tap("Sign Up").Type("Enter your name", "Ann").Type("Your email address", "ann@example.com")
                .Type("Password", "secret").Type("Confirm Password", "secret").Tap("button: Sign Up");
            // A short all-lower-case password fails the upper-case rule before the two fields are
            // compared.
            Assert.Contains("snackbar: Password should contain atleast one uppercase letter", app.Said());

            app.Type("Password", "Secret1!").Type("Confirm Password", "Secret2!").Tap("button: Sign Up");
            Assert.Contains("snackbar: Password & confirm password mismatch", app.Said());
            Assert.Empty(backend.Store.Users);

            app.Type("Confirm Password", "Secret1!").Tap("button: Sign Up");
            // A valid sign-up opens the success page naming the account and the address the code
            // was mailed to.
            Assert.IsType<SignupSuccessPage>(app.Phone.CurrentPage);
            Assert.Contains("Welcome Ann!", app.Screen());
            Assert.Contains("Check ann@example.com", app.Screen());
            var user = backend.Store.UserByEmail("ann@example.com");
            // Status 0 marks the account unverified until the mailed code is entered.
            Assert.Equal(0, user.status);
            // The code reaches the user only by mail; it does not appear in the stored data JSON.
            Assert.Contains(backend.Store.Mails, mail => mail.Contains(user.verificationnumber));
            Assert.DoesNotContain(user.verificationnumber, user.data);

            app.Tap("left_arrow.png");
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);
        }

        [Fact]
        public void FirstSignInAsksForTheMailedCode()
        {
            using var backend = new Backend();
            // After 32768 calls the next user id is 32769, the value checked against App.UserId at
            // the end.
            for (var i = 0; i < 32768; i++)
                backend.Store.NextId("user");
            var app = new Driver().SignUp("Ann", "ann@example.com", "Secret1!");
            // The first password sign-in of an unverified account asks for the mailed code instead
            // of opening a page.
            app.Type("Your email address", "ann@example.com").Type("Password", "Secret1!").Tap("button: Login");
            Assert.Contains("Code sent to your email", app.Screen());

            app.Type("Code sent to your email", "000000").Tap("button: Login");
            Assert.Contains("snackbar: Invalid verification code", app.Said());
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);

            // The right code, read from the server's record, sets status 1 and signs in.
            app.Type("Code sent to your email", backend.Store.UserByEmail("ann@example.com").verificationnumber).Tap("button: Login");
            Assert.IsType<SecurityQuestion>(app.Phone.CurrentPage);
            Assert.Equal(1, backend.Store.UserByEmail("ann@example.com").status);
            Assert.Equal(32769, App.UserId);
        }

        [Fact]
        public void SignInWithThePasswordCountsWrongAttemptsThenLocks()
        {
            using var backend = new Backend();
            // Leaves a verified account whose password is used below.
            new Driver().SignIn(backend);
            var app = new Driver();
            app.Type("Your email address", "ann@example.com").Type("Password", "Secret1!").Tap("button: Login");
            Assert.IsType<SecurityQuestion>(app.Phone.CurrentPage);

            app = new Driver();
            // Each wrong attempt is counted on the server: the first gives the general message,
            // the second warns that one attempt is left, and the third locks the account with
            // status 0 and a lock time.
            app.Type("Your email address", "ann@example.com").Type("Password", "Wrong1!x").Tap("button: Login");
            Assert.Contains("snackbar: Enter valid email id & password", app.Said());
            app.Tap("button: Login");
            Assert.Contains("snackbar: Your have only one more attempt", app.Said());
            app.Tap("button: Login");
            // user is the server's own object in the Store, so the checks on it read server state
            // directly.
            var user = backend.Store.UserByEmail("ann@example.com");
            Assert.Equal(0, user.status);
            Assert.NotNull(user.aclockedat);
            // The phone gets neither the hash nor the salt, cannot lift the lock, and gets no token.
            var service = DependencyService.Get<IServiceBase>();
            var mine = service.IsExistingUser("ann@example.com", null).Result[0];
            Assert.Equal((null, null), (mine.password, mine.passwordsalt));
            mine.status = 1;
            mine.unsuccessfulattemptcount = 0;
            mine.aclockedat = null;
            service.UpdatePasswordCount(mine).Wait();
            Assert.NotNull(user.aclockedat);
            Assert.Empty(service.GetAccessToken().Result);

            // The right password during the lock shows the wait message instead of signing in.
            app.Type("Password", "Secret1!").Tap("button: Login");
            // The countdown ticks on a timer thread; wait for its first tick.
            for (var i = 0; i < 50 && !app.Screen().Contains("Attempt Count.Wait for"); i++)
            {
                Thread.Sleep(200);
                app.Do("show");
            }
            Assert.Contains("You have reached unsuccessful password Attempt Count.Wait for", app.Screen());
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);
        }
    }
}
