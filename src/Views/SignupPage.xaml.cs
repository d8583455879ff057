/*
 * Checks the signup page's email and password entries when the user finishes each one, and shows
 * an alert if the text fails its pattern. Empty text is skipped, and a bad value is left in place.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Text.RegularExpressions;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupPage : ContentPage
    {
        public SignupPage()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        void EmailEntry_Completed(object sender, System.EventArgs e)
        {
            string entryText = EmailEntry.Text;
            if (!string.IsNullOrEmpty(entryText))
            {
                Regex emailRegex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                if (!string.IsNullOrEmpty(entryText) && (!emailRegex.Match(entryText).Success))
                    DisplayAlert("", "Enter valid email address", "OK");
            }
        }

        void PasswordEntry_Completed(object sender, System.EventArgs e)
        {
            string entryText = password.Text;
            if (!string.IsNullOrEmpty(entryText))
            {
                // "Abcdef!1" passes. An underscore counts as a word character, so it does not meet
                // the special-character rule.
                var regex = new Regex(@"^(?=.*[A-Z])(?=.*[a-z])(?=.*\W).{8,12}$");
                if (!string.IsNullOrEmpty(entryText) && (!regex.Match(entryText).Success))
                    DisplayAlert("", "Password should contain atleast one uppercase letter,one lowercase letter,one special character,should be between 8 to 12 characters", "Ok");
            }
        }
    }
}
