using Cytanix.Views;
using Xunit;

namespace Cytanix.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoginPageChecksItsFieldsAndOpensSignUp()
        {
            var app = new Driver();
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);

            app.Tap("button: Login");
            Assert.Contains("\"Your email address\" [red]", app.Screen());
            Assert.Contains("\"Password\" [red]", app.Screen());

            app.Type("Your email address", "someone.example").Type("Password", "Secret1!").Tap("button: Login");
            Assert.Contains("snackbar: Enter valid email address", app.Said());

            app.Tap("Sign Up");
            Assert.IsType<SignupPage>(app.Phone.CurrentPage);
            app.Do("back");
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);
        }
    }
}
