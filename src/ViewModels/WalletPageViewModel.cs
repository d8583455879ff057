/*
 * Drives the wallet screen. The constructor schedules BindData on the main thread, which loads the
 * user's wallet assets from ServiceBase into lstassets and then broadcasts a MessagingCenter
 * "Message". The back command, the add-new command and the document tap handler each navigate
 * through Prism. AddNew and TappedDocumnet check IsLoading first, so a tap that arrives while they
 * are busy does nothing. OnNavigatingTo reads the CertificateId and certificateName parameters to
 * build an "added" or "updated" success message and to hide the add-new button.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Cytanix.ViewModels;
using Cytanix.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class WalletPageViewModel : BaseViewModel, INavigationAware
    {
        public string _SavedCertificateName;
        public bool _SuccessMessageVisible;
        public string _Headinglbl;
        public int CertificateId;
        public bool _IsSearchBarVisible;
        public List<AssetsDto> lstassets { get; set; }
        public List<AssetsDto> templstassets { get; set; }
        public ICommand BackClicked
        {
            get;
            set;
        }
        public string certificateName { get; set; }

        public string SavedCertificateName
        {
            get => _SavedCertificateName;
            set => SetProperty(ref _SavedCertificateName, value);
        }

        public bool SuccessMessageVisible
        {
            get => _SuccessMessageVisible;
            set => SetProperty(ref _SuccessMessageVisible, value);
        }
        public string Headinglbl
        {
            get => _Headinglbl;
            set => SetProperty(ref _Headinglbl, value);
        }
        public bool IsAddNewVisible
        {
            get => _IsAddNewVisible;
            set => SetProperty(ref _IsAddNewVisible, value);
        }
        public ICommand AddNewClicked
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as true. OnNavigatingTo sets it to false whenever a certificateName parameter
        /// arrives.
        /// </summary>
        public bool _IsAddNewVisible = true;

        public bool IsSearchBarVisible
        {
            get => _IsSearchBarVisible;
            set => SetProperty(ref _IsSearchBarVisible, value);
        }
        public WalletPageViewModel(INavigationService navigationService) : base()
        {
            _navigationService = navigationService;
            Headinglbl = "My Wallet";
            BackClicked = new Command(Back);
            AddNewClicked = new Command(AddNew);
            // BindData is async void, so the constructor returns before any data has loaded. The
            // "Message" broadcast is the only signal that loading has finished.
            Device.BeginInvokeOnMainThread(async () =>
            {
                BindData();
            });
        }

        public async void SignOut()
        {
            App.AccessToken = string.Empty;
            App.UserId = 0;
            App.Current.MainPage = new LoginPage();
        }

        public async void BindData()
        {
            IsLoading = true;
            lstassets = new List<AssetsDto>();
            templstassets = new List<AssetsDto>();
            // The service result replaces the empty list created on the line above.
            templstassets = await ServiceBase.GetListOfAssets(App.UserId,(int)Enums.FileUploadEnums.Wallet, 0);
            // If the service returns null or an empty list, lstassets stays empty, the search bar
            // stays hidden and no message is sent. IsLoading is cleared in both cases.
            if (templstassets != null && templstassets.Count > 0)
            {
                IsSearchBarVisible = true;
                lstassets = templstassets;
                // The message carries no payload, so subscribers have to read lstassets from this
                // instance.
                MessagingCenter.Send(this, "Message");
            }
            IsLoading = false;
        }

        public async void TappedDocumnet(int certificateId)
        {
            // The reset happens before the IsLoading guard, so a tap that is ignored still sets
            // the previous selection back to 0.
            App.SelectedCertificateId = 0;
            if (IsLoading == false)
            {
                IsLoading = true;
                // The origin is recorded in the static CommonModel flags and also passed as a
                // navigation parameter.
                CommonModel.IsFromWalletPage = true;
                CommonModel.IsFromEmailPage = false;
                App.SelectedCertificateId = certificateId;
                NavigationParameters Parameter = new NavigationParameters();
                Parameter.Add("IsFromWalletPage", true);
                await _navigationService.NavigateAsync("ViewCertificatePage", Parameter);
                // IsLoading is cleared only after NavigateAsync completes. This blocks repeated
                // taps during the page transition.
                IsLoading = false;
            }
        }
        public async void Back()
        {
            await _navigationService.NavigateAsync("LandingPage");
        }
        public async void AddNew()
        {
            if (IsLoading == false)
            {
                IsLoading = true;
                NavigationParameters Parameter = new NavigationParameters();
                Parameter.Add("IsFromWalletPage", true);
                await _navigationService.NavigateAsync("AddNewPage", Parameter);
                IsLoading = false;
            }
        }
        #region NavigatingAware implementation
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("CertificateId"))
            {
                // Nothing else resets CertificateId, so it keeps the value from the last
                // navigation that supplied one. Convert.ToInt32 throws on a value that is not
                // numeric.
                CertificateId = Convert.ToInt32(parameters["CertificateId"]);
            }
            if (parameters.ContainsKey("certificateName"))
            {
                SuccessMessageVisible = true;
                IsAddNewVisible = false;
                // For a certificateName of "Passport", a CertificateId of 0 gives "Passport has
                // been added to My Wallet", while a CertificateId of 5 gives "Passport has been
                // updated to My Wallet".
                if (CertificateId == 0)
                {
                    SavedCertificateName = parameters["certificateName"].ToString() + " has been added to " + Headinglbl;
                }
                else
                {
                    SavedCertificateName = parameters["certificateName"].ToString() + " has been updated to " + Headinglbl;
                }
            }
        }
        #endregion

    }
}
