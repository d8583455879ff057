/*
 * Walks the app from the login page through a test driver, checking that a Login tap with empty
 * fields marks both red and that a malformed email raises a snackbar. With an offline network
 * stub, repeated show calls yield exactly one Wi-Fi snackbar, including after moving to sign-up;
 * the host connection is then restored and back returns to login.
 */
using System.Text.RegularExpressions;
using System.Threading;
using Cytanix.Interfaces;
using Cytanix.Views;
using Xamarin.Forms;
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

            // Offline: one alert, not one a second, and none once another page is shown.
            DependencyService.RegisterSingleton<INetworkConnection>(new Offline());
            var alerts = 0;
            // Polls up to 50 times at 200 ms, about 10 seconds, and stops once the first alert is
            // counted.
            for (var i = 0; i < 50 && alerts == 0; i++, Thread.Sleep(200))
                alerts += Alerts(app.Do("show"));
            // The 1.1 s waits let a repeating alert appear, so it would be counted.
            for (var i = 0; i < 2; i++, Thread.Sleep(1100))
                alerts += Alerts(app.Do("show"));
            Assert.Equal(1, alerts);

            app.Tap("Sign Up");
            Assert.IsType<SignupPage>(app.Phone.CurrentPage);
            for (var i = 0; i < 2; i++, Thread.Sleep(1100))
                alerts += Alerts(app.Do("show"));
            Assert.Equal(1, alerts);
            DependencyService.RegisterSingleton<INetworkConnection>(new Host.NetworkConnection());
            app.Do("back");
            Assert.IsType<LoginPage>(app.Phone.CurrentPage);
        }

        /// <summary>
        /// The pattern matches a prefix, so any snackbar text starting with it counts.
        /// </summary>
        private static int Alerts(Driver app) => Regex.Matches(app.Said(), "snackbar: Make sure Wi-Fi").Count;

        /// <summary>
        /// Registered as the network singleton so that the app sees no connection.
        /// </summary>
        private class Offline : INetworkConnection
        {
            public bool HaveNetworkConnection() => false;
        }
    }
}
