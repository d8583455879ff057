/*
 * Loads the signed-in user's shared documents into a list, with a no-records view as fallback, and
 * lets each active share be revoked. The constructor starts BindData without awaiting it. Revoke
 * calls the service and, on success, reloads through BindData.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Cytanix.Helepers;
using Cytanix.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class ShareHistoryPageViewModel : BaseViewModel
    {
        #region Global Declarations
        public List<DocumentDto> _lstshareDocumentDto;
        public bool _IsNorecordsFoundVisible;
        public bool _IsShareHistoryVisible;
        #endregion

        #region Public Properties
        public ICommand BackClicked { get; set; }

        public List<DocumentDto> lstshareDocumentDto
        {
            get { return _lstshareDocumentDto; }
            set { SetProperty(ref _lstshareDocumentDto, value); }
        }

        public bool IsNorecordsFoundVisible
        {
            get { return _IsNorecordsFoundVisible; }
            set { SetProperty(ref _IsNorecordsFoundVisible, value); }
        }

        public bool IsShareHistoryVisible
        {
            get { return _IsShareHistoryVisible; }
            set { SetProperty(ref _IsShareHistoryVisible, value); }
        }

        public ICommand RevokeClicked { get; set; }
        #endregion

        #region Constructor

        public ShareHistoryPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            BackClicked = new Command(Back);
            RevokeClicked = new Command<int>(Revoke);
            BindData();
        }
        #endregion

        #region Commands

        public async void BindData()
        {
            // The IsLoading guard skips a load while another is running, so a Revoke that finishes
            // during a load does not start a second fetch.
            if (!IsLoading)
            {
                IsLoading = true;
                lstshareDocumentDto = await ServiceBase.GetSharedDocuments(App.UserId);
                // A null result and an empty list both show the no-records view.
                if (lstshareDocumentDto != null && lstshareDocumentDto.Count > 0)
                {
                    IsShareHistoryVisible = true;
                    IsNorecordsFoundVisible = false;
                    foreach (var item in lstshareDocumentDto)
                    {
                        // sharetype is mapped to a PermissionTypes name; Enum.GetName returns null
                        // when no member has that value.
                        item.ShareTypeText = System.Enum.GetName(typeof(Helepers.Enums.PermissionTypes), item.sharetype);
                        // Only docstatus 1 gets a revoke button.
                        if (item.docstatus == 1)
                            item.isRevokeButtonVisible = true;
                        else
                            item.isRevokeButtonVisible = false;
                    }
                }
                else
                {
                    IsShareHistoryVisible = false;
                    IsNorecordsFoundVisible = true;
                }
                IsLoading = false;
            }
        }


        public async void Back()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Bound as Command&lt;int&gt;, so the view must pass the document id as an int parameter.
        /// </summary>
        public async void Revoke(int id)
        {
            bool result = await ServiceBase.RevokeSharedDoc(App.UserId, id);
            if (result)
                BindData();
            else
                DisplayAlert("", "Some thing went wrong");
        }
        #endregion
    }
}
