/*
 * Lists the signed-in user's recent assets under the heading "Recent Docs". BindData runs from the
 * constructor without being awaited and requests assets with zero for both filter arguments. When
 * any come back, it exposes them in lstassets, shows the search bar and sends the "Message"
 * signal. Tapping a document stores its id in App.SelectedCertificateId and opens
 * ViewCertificatePage. OnNavigatingTo turns incoming certificate parameters into a success banner.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class RecentDocsViewModel : BaseViewModel
    {
        public string _Headinglbl;
        public bool _SuccessMessageVisible;
        public string _SavedCertificateName;
        /// <summary>
        /// Zero selects the "added" wording of the banner and any other value the "updated"
        /// wording.
        /// </summary>
        public int CertificateId;
        public bool _IsAddNewVisible = true;
        public bool _IsSearchBarVisible;

        /// <summary>
        /// Exposed to the view; it stays a fresh empty list when the service returns null or
        /// nothing.
        /// </summary>
        public List<AssetsDto> lstassets { get; set; }
        public List<AssetsDto> templstassets { get; set; }
        public string Headinglbl
        {
            get { return _Headinglbl; }
            set { SetProperty(ref _Headinglbl, value); }
        }

        public bool IsAddNewVisible
        {
            get { return _IsAddNewVisible; }
            set { SetProperty(ref _IsAddNewVisible, value); }
        }

        public bool SuccessMessageVisible
        {
            get { return _SuccessMessageVisible; }
            set { SetProperty(ref _SuccessMessageVisible, value); }
        }

        public string SavedCertificateName
        {
            get { return _SavedCertificateName; }
            set { SetProperty(ref _SavedCertificateName, value); }
        }
        public ICommand BackClicked { get; set; }
        public ICommand AddNewClicked { get; set; }
        public bool IsSearchBarVisible
        {
            get { return _IsSearchBarVisible; }
            set { SetProperty(ref _IsSearchBarVisible, value); }
        }

        public RecentDocsViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Headinglbl = "Recent Docs";
            BackClicked = new Command(Back);
            AddNewClicked = new Command(AddNew);
            BindData();
        }

        public async void BindData()
        {
            // IsLoading is held for the whole request, so AddNew and document taps are ignored
            // until the list arrives.
            IsLoading = true;
            lstassets = new List<AssetsDto>();
            templstassets = new List<AssetsDto>();
            templstassets = await ServiceBase.GetListOfAssets(App.UserId, 0,0);
            if (templstassets != null && templstassets.Count > 0)
            {
                lstassets = templstassets;
                IsSearchBarVisible = true;
            }            
            // Sent even when nothing came back, so the view refreshes in every case.
            MessagingCenter.Send(this, "Message");
            IsLoading = false;
        }

        public async void Back()
        {
            // Always goes to LandingPage by name, with no IsLoading guard.
            await _navigationService.NavigateAsync("LandingPage");
        }

        public async void AddNew()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                 NavigationParameters keys = new NavigationParameters();
                // Tells AddNewPage that the request came from this page.
                keys.Add("IsFromRecentDocs", true);
                await _navigationService.NavigateAsync("AddNewPage", keys);
                IsLoading = false;
            }
        }

        public async void TappedDocumnet(int certificateId)
        {
            // Cleared before the guard, so a tap during loading leaves no certificate selected.
            App.SelectedCertificateId = 0;
            if (!IsLoading)
            {
                IsLoading = true;
                CommonModel.IsFromWalletPage = true;
                CommonModel.IsFromEmailPage = false;
                App.SelectedCertificateId = certificateId;
                NavigationParameters keys = new NavigationParameters();
                // Besides the shared CommonModel flag, IsFromWalletPage is also passed as a
                // navigation parameter.
                keys.Add("IsFromWalletPage", true);
                await _navigationService.NavigateAsync("ViewCertificatePage", keys);
                IsLoading = false;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Read first because the banner wording depends on it; if the key is absent, the
            // earlier value stays.
            if (parameters.ContainsKey("CertificateId"))
            {
                CertificateId = Convert.ToInt32(parameters["CertificateId"]);
            }
            if (parameters.ContainsKey("certificateName"))
            {
                // Showing the banner hides the AddNew button while the message is up.
                SuccessMessageVisible = true;
                IsAddNewVisible = false;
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
    }
}
