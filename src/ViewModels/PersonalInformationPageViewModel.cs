/*
 * Shows and edits the signed-in user's profile. The constructor loads the details into a kept
 * UserRegistrationModel and copies them into the bound fields. Save checks the user name, writes
 * the fields back onto that same model and sends it with UpdateUserDetails. On success it updates
 * App.Username, which ProfileAndSettingsPageViewModel reads when it is built.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Cytanix.Views;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class PersonalInformationPageViewModel : BaseViewModel
    {

        public string _UserName;
        public Color _UserNamePHColor;
        public string _Email;
        public Color _EmailPHColor;
        public bool _IsEmailEnabled;
        public string _PhoneNumber;
        public string _Address;


        /// <summary>
        /// Kept from load to save, so any fields this page doesn't edit go back to the server as
        /// they were loaded.
        /// </summary>
        private UserRegistrationModel userRegistrationModel = new UserRegistrationModel();


        public ICommand BackClicked { get; set; }
        public ICommand SaveUserData { get; set; }

        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        public Color UserNamePHColor
        {
            get { return _UserNamePHColor; }
            set { SetProperty(ref _UserNamePHColor, value); }
        }

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public Color EmailPHColor
        {
            get { return _EmailPHColor; }
            set { SetProperty(ref _EmailPHColor, value); }
        }

        public bool IsEmailEnabled
        {
            get { return _IsEmailEnabled; }
            set { SetProperty(ref _IsEmailEnabled, value); }
        }

        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { SetProperty(ref _PhoneNumber, value); }
        }

        public string Address
        {
            get { return _Address; }
            set { SetProperty(ref _Address, value); }
        }



        public PersonalInformationPageViewModel(Prism.Navigation.INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            SaveUserData = new Command(Save);
            BindData();
        }

        public async void BindData()
        {
            // This call is not awaited; a null result leaves every field unset, and Save starts from an
            // empty model.
            userRegistrationModel = ServiceBase.GetUserDetailsByID(App.UserId) ?? new UserRegistrationModel();

            if (userRegistrationModel != null)
            {
                Email = userRegistrationModel.email;
                UserName = userRegistrationModel.username;
                // The literal text "null" is treated like a missing address, so it never appears
                // in the entry.
                if( !string.IsNullOrEmpty(userRegistrationModel.address) && userRegistrationModel.address != "null")
                {
                    Address = userRegistrationModel.address;
                }
                else
                {
                    Address = string.Empty;
                }
                PhoneNumber = userRegistrationModel.phone;
              
            }
        }

        /// <summary>
        /// Navigates by name to ProfileAndSettingsPage instead of going back in the stack, behind
        /// the usual IsLoading guard.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ProfileAndSettingsPage");
                IsLoading = false;
            }          
        }

        public async void Save()
        {
            // A blank or whitespace-only name is cleared and its placeholder turns red; nothing is
            // sent.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                UserName = String.Empty;
                UserNamePHColor = Color.Red;
                return;
            }
            // Any space, even inside the name, is refused: "a b" is rejected and "ab" is accepted.
            if(!string.IsNullOrEmpty(UserName) && UserName.Contains(" "))
            {
                DisplayAlert("", "User Name not allow spaces");
                return;
            }

            userRegistrationModel.username = UserName;
            userRegistrationModel.email = Email;
            // userid is always set to App.UserId, so the update targets the signed-in user
            // whatever the loaded model held.
            userRegistrationModel.userid = App.UserId;
            userRegistrationModel.phone = PhoneNumber;
            userRegistrationModel.address = Address;

            bool result = await ServiceBase.UpdateUserDetails(userRegistrationModel);
            if (result)
            {
                // Keeps the shared name in step so other pages built later show the new one.
                App.Username = userRegistrationModel.username;
                DisplayAlert("", "Profile updated successfully");
            }
            else
            {
                DisplayAlert("", "Something went wrong,try again");
            }
        }
    }
}
