using System;
using System.IO;
using System.Linq;
using Cytanix.Host;
using Xunit;

// Xamarin.Forms keeps the application, DependencyService and MessagingCenter in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cytanix.Tests
{
    // Drives the app through the host's own start and commands, as a user at its screen.
    public class Driver
    {
        private readonly StringWriter output = new StringWriter();
        private int seen;

        public Driver()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Phone = new Phone(output);
            Phone.Start();
        }

        public Phone Phone { get; }

        // Everything printed since the last call.
        public string Said()
        {
            var text = output.ToString();
            var said = text.Substring(seen);
            seen = text.Length;
            return said;
        }

        public string Screen()
        {
            var text = output.ToString();
            return text.Substring(text.LastIndexOf("== ", StringComparison.Ordinal));
        }

        // The number of the first line of the current screen that contains the text.
        public int Line(string text)
        {
            var line = Screen().Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new Xunit.Sdk.XunitException($"No line with '{text}' on the screen:\n{Screen()}");
            return int.Parse(line.Trim().Split(' ')[0]);
        }

        public Driver Do(string command)
        {
            Phone.Execute(command);
            return this;
        }

        public Driver Tap(string text) => Do($"tap {Line(text)}");

        // Types into the entry with that placeholder.
        public Driver Type(string placeholder, string value) => Do($"type {Line($"\"{placeholder}\"")} {value}");

        public Driver Pick(string text, int index) => Do($"pick {Line(text)} {index}");

        // J3: signs up through the sign-up page, then returns to the login page.
        public Driver SignUp(string name, string email, string password)
        {
            Tap("Sign Up").Type("Enter your name", name).Type("Your email address", email)
                .Type("Password", password).Type("Confirm Password", password).Tap("button: Sign Up");
            return Tap("left_arrow.png");
        }

        // J2: the first sign-in with the mailed code, then "Remind me later": the dashboard shows.
        public Driver SignIn(Backend backend, string name = "Ann", string email = "ann@example.com", string password = "Secret1!") =>
            Verify(backend, name, email, password).Tap("Remind me later");

        // J7: the first sign-in as SignIn, but question i is picked in slot i and given answers[i], then Submit.
        public Driver SignInAnswering(Backend backend, params string[] answers)
        {
            Verify(backend, "Ann", "ann@example.com", "Secret1!");
            for (var i = 0; i < answers.Length; i++)
            {
                var slot = Line("= (none)");
                Do($"pick {slot} {i}").Do($"type {slot + 1} {answers[i]}");
            }
            return Tap("button: Submit");
        }

        private Driver Verify(Backend backend, string name, string email, string password)
        {
            SignUp(name, email, password).Type("Your email address", email).Type("Password", password).Tap("button: Login");
            return Type("Code sent to your email", backend.Store.UserByEmail(email).verificationnumber).Tap("button: Login");
        }

        // J15-J18, the free path from MyFiles: Add New, Non-certified, a small .pdf, its name and item `folder` of the
        // folder picker, the terms checked, Submit: the page is MyFiles again.
        public Driver AddFile(string name, int folder)
        {
            var pdf = Path.Combine(Path.GetTempPath(), $"cytanix-test-{Guid.NewGuid():N}.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            Tap("Add New").Tap("Non-Certified Files").Tap("Upload File").Do(pdf);
            File.Delete(pdf);
            Type("What is the name of this documnet?", name).Pick("Select Folder", folder).Tap("button: UPLOAD");
            return Tap("check_box_empty.png").Tap("button: Submit");
        }
    }
}
