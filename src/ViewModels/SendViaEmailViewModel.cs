/*
 * Collects a recipient address, message and permission choice for sharing the selected certificate
 * by email, then posts it through ServiceBase.ShareViaEmail. The constructor fills the picker list
 * from the PermissionTypes enum names. PermissionTypeChanged turns the picked name into
 * SelectedItemId and shows or hides the secret-key and expiry inputs. SendEmail validates, builds
 * a ShareDocumentDto from these fields plus the App user state, and on success records the
 * recipient in CommonModel before opening ViewCertificatePage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Cytanix.Helepers;
using static Cytanix.Helepers.Enums;
using Cytanix.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class SendViaEmailViewModel : BaseViewModel, INavigationAware
    {
        #region Global Declarations
        public string _Email;
        public string _Message;
        public Color _EmailPCHColor;
        public List<string> _PermissionsType;
        public string _SelectedPermissionType;
        public bool _IsSecreteKeyVisible;
        public bool _IsExpiresOnVisible;
        /// <summary>
        /// Set when the view model is built, so an untouched expiry picker sends the day the page
        /// opened.
        /// </summary>
        public DateTime _ExpireDate = DateTime.Now;
        public string _SecreteKey;
        public Color _SecreteKeyPCHColor;
        public DateTime _PropertyMinimumDate = DateTime.Now;
        /// <summary>
        /// Added to the date part of ExpireDate in SendEmail to form the expiry moment.
        /// </summary>
        public TimeSpan _ExpiryTime;
        #endregion

        #region Public Properties
        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value); }
        }

        public Color EmailPCHColor
        {
            get { return _EmailPCHColor; }
            set { SetProperty(ref _EmailPCHColor, value); }
        }

        public ICommand CancelClicked { get; set; }

        public ICommand SendClicked { get; set; }

        public ICommand PermissionsTypeCommand { get; set; }

        public List<string> PermissionsTypes
        {
            get { return _PermissionsType; }
            set { SetProperty(ref _PermissionsType, value); }
        }

        public string SelectedPermissionType
        {
            get { return _SelectedPermissionType; }
            set { SetProperty(ref _SelectedPermissionType, value); }
        }

        public int SelectedItemId { get; set; }

        public bool IsSecreteKeyVisible
        {
            get { return _IsSecreteKeyVisible; }
            set { SetProperty(ref _IsSecreteKeyVisible, value); }
        }

        public bool IsExpiresOnVisible
        {
            get { return _IsExpiresOnVisible; }
            set { SetProperty(ref _IsExpiresOnVisible, value); }
        }

        public DateTime ExpireDate
        {
            get { return _ExpireDate; }
            set { SetProperty<DateTime>(ref _ExpireDate, value); }
        }

        public string SecreteKey
        {
            get { return _SecreteKey; }
            set { SetProperty(ref _SecreteKey, value); }
        }

        public Color SecreteKeyPCHColor
        {
            get { return _SecreteKeyPCHColor; }
            set { SetProperty(ref _SecreteKeyPCHColor, value); }
        }

        public DateTime PropertyMinimumDate
        {
            get { return _PropertyMinimumDate; }
            set { SetProperty(ref _PropertyMinimumDate, value); }
        }

        public TimeSpan ExpiryTime
        {
            get { return _ExpiryTime; }
            set { SetProperty(ref _ExpiryTime, value); }
        }


        #endregion

        #region Constructor
        public SendViaEmailViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            PermissionsTypes = new List<string>();
            // Enum.GetNames yields the identifiers, so the list shows the enum names as written,
            // underscores included. PermissionTypeChanged can then parse them back with
            // Enum.Parse.
            foreach (var item in Enum.GetNames(typeof(PermissionTypes)))
            {
                PermissionsTypes.Add(item);
            }
            CancelClicked = new Command(Cancel);
            SendClicked = new Command(SendEmail);
            PermissionsTypeCommand = new Command(PermissionTypeChanged);
        }
        #endregion

        #region Commands

        public async void Cancel()
        {
            await _navigationService.GoBackAsync();
        }

        public async void SendEmail()
        {
            // Each failed check recolours only its own field and stops. The request goes out only
            // when the email is non-blank and, if the key field is shown, a key was typed.
            if (string.IsNullOrWhiteSpace(Email))
            {
                EmailPCHColor = Color.Red;
                return;
            }
            if (IsSecreteKeyVisible && string.IsNullOrEmpty(SecreteKey))
            {
                SecreteKeyPCHColor = Color.Red;
                return;
            }

            var date = ExpireDate;
            var time = ExpiryTime;

            ShareDocumentDto model = new ShareDocumentDto();
            model.sharewith = Email;
            model.shareddate = DateTime.Now;
            model.message = Message;
            model.sharetype = (int)ShareType.Email;
            model.userid = App.UserId;
            model.certificateid = App.SelectedCertificateId;
            model.status = 1;
            model.username = App.Username;
            model.secretkey = SecreteKey;
            // Only the day is kept from ExpireDate, and the picked time is added to it: a day
            // picked at any clock time with ExpiryTime 14:30 gives that day at 14:30. The value is
            // sent even when the expiry inputs are hidden.
            model.Date = date.Date + time;
            model.sharedfrom = App.UserEmail;
            // PermissionTypeChanged sets this from the parsed enum; before any pick it holds 0.
            model.permissionstype = SelectedItemId;

            IsLoading = true;
            int result = await ServiceBase.ShareViaEmail(model);
            IsLoading = false;
            // Any positive result counts as sent. Zero or a negative value shows the retry alert
            // and leaves the user on this page.
            if (result > 0)
            {
                // These flags and the recipient address are shared through CommonModel for the
                // page opened next.
                CommonModel.IsFromWalletPage = false;
                CommonModel.IsFromEmailPage = true;
                CommonModel.UserEmailId = model.sharewith;
                await _navigationService.NavigateAsync("ViewCertificatePage");
            }
            else
            {
                DisplayAlert("", "Unable to send mail, please try again");
            }
        }

        public void PermissionTypeChanged()
        {
            // The parsed enum's integer becomes SelectedItemId. An empty selection leaves the
            // previous id in place.
            if (!string.IsNullOrEmpty(SelectedPermissionType))
                SelectedItemId = (int)Enum.Parse(typeof(PermissionTypes), SelectedPermissionType);
            // OneTimeUse hides both inputs only when the id is non-zero; with id 0 the comparisons
            // below are tried instead. A name matching none of the three checks leaves visibility
            // unchanged.
            if (SelectedItemId != 0)
            {
                if (SelectedPermissionType == PermissionTypes.OneTimeUse.ToString())
                {
                    IsSecreteKeyVisible = false;
                    IsExpiresOnVisible = false;
                    return;
                }
            }
            if (SelectedPermissionType == PermissionTypes.Expires_On.ToString())
            {
                IsSecreteKeyVisible = false;
                IsExpiresOnVisible = true;
                return;
            }
            // Secret_Key shows both inputs, and SendEmail then requires a key before sending.
            if (SelectedPermissionType == PermissionTypes.Secret_Key.ToString())
            {
                IsSecreteKeyVisible = true;
                IsExpiresOnVisible = true;
            }
        }
        #endregion

    }
}
