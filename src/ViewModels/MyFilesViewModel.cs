/*
 * Browses the signed-in user's assets and folders, one folder at a time. BindData requests assets
 * with the FileFolder upload value, keeps those whose folderpath matches the current folder, and
 * loads that folder's subfolders. The current folder is held twice, and both copies must agree:
 * SelectedFolderName is a relative path starting at "MyFiles" and ending in a backslash, used to
 * filter assets, and the shared CommonModel.FolderPath is the full path sent to the server.
 * TappedFolder, Back and EditFolderName set both and then rebind, while LongPressed records a
 * folder for a later DeleteFolder or EditFolderName. The view learns of new lists through the
 * MessagingCenter "Message" signal, not through property notices.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Cytanix.ViewModels;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class MyFilesViewModel : BaseViewModel, INavigationAware
    {
        public string _SavedCertificateName;
        public bool _SuccessMessageVisible;
        public string _Headinglbl;
        /// <summary>
        /// Set only from the "CertificateId" navigation parameter: zero picks the "added" wording
        /// of the banner and any other value picks "updated".
        /// </summary>
        public int CertificateId;
        public bool _IsAddNewVisible = true;
        public bool _PopUpIsVisible;
        public Color _GridBackgroundcolor = Color.White;
        public string _FolderName;
        /// <summary>
        /// Chooses what SaveFolder does: false creates a folder under CommonModel.FolderPath and
        /// true renames OldPath. AddFolder and EditFolderName set it, and a non-null rename
        /// response clears it.
        /// </summary>
        public bool IsEditFolder;
        public Color _FolderNamePHColor;
        /// <summary>
        /// Empty means the root listing. Otherwise it holds a path such as "MyFiles\Docs\",
        /// compared case-insensitively with each asset's folderpath.
        /// </summary>
        public string SelectedFolderName = string.Empty;
        public bool _IsSearchBarVisible;
        /// <summary>
        /// Empty until a subfolder listing supplies folderbackpath. Back leaves the page when this
        /// is empty or lacks "MyFiles".
        /// </summary>
        public string BackPath = string.Empty;

        /// <summary>
        /// Raw result of the latest asset request, before folder filtering. A null or empty result
        /// is treated as no assets.
        /// </summary>
        public List<AssetsDto> lstassets { get; set; }
        /// <summary>
        /// Assets of the current folder for the view; after a non-empty load it is the same list
        /// object as tempAssetlist.
        /// </summary>
        public List<AssetsDto> finalAssets { get; set; }
        /// <summary>
        /// Folder listing of the current folder. Its dirpath feeds CommonModel.FolderPath at the
        /// root and its folderbackpath feeds BackPath below it.
        /// </summary>
        public FoldersList lstFolders { get; set; }
        public List<AssetsDto> tempAssetlist { get; set; }
        public FoldersList tempLstFolders { get; set; }
        public ICommand BackClicked { get; set; }
        public string certificateName { get; set; }

        public string SavedCertificateName
        {
            get { return _SavedCertificateName; }
            set { SetProperty(ref _SavedCertificateName, value); }
        }

        public bool SuccessMessageVisible
        {
            get { return _SuccessMessageVisible; }
            set { SetProperty(ref _SuccessMessageVisible, value); }
        }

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

        public ICommand AddNewClicked { get; set; }
        public ICommand AddFolderClicked { get; set; }
        public ICommand PopUpCloseClicked { get; set; }

        public bool PopUpIsVisible
        {
            get { return _PopUpIsVisible; }
            set { SetProperty(ref _PopUpIsVisible, value); }
        }

        public ICommand SaveFolderName { get; set; }

        public Color GridBackgroundcolor
        {
            get { return _GridBackgroundcolor; }
            set { SetProperty(ref _GridBackgroundcolor, value); }
        }

        public string FolderName
        {
            get { return _FolderName; }
            set { SetProperty(ref _FolderName, value); }
        }
        public ICommand LongPressedClicked { get; set; }
        /// <summary>
        /// DeletePath, OldPath, NewPath and TappedFolderName are filled together by LongPressed:
        /// the first two from the folder's path, NewPath from its dir and the last from its name.
        /// </summary>
        public string DeletePath { get; set; }
        public string OldPath { get; set; }
        public string NewPath { get; set; }
        public string TappedFolderName { get; set; }
        public Color FolderNamePHColor
        {
            get { return _FolderNamePHColor; }
            set { SetProperty(ref _FolderNamePHColor, value); }
        }

        public bool IsSearchBarVisible
        {
            get { return _IsSearchBarVisible; }
            set { SetProperty(ref _IsSearchBarVisible, value); }
        }

        /// <summary>
        /// The first load is posted to the main thread and not awaited, so the constructor returns
        /// before data arrives. SelectedFolderName is still empty then, so that load lists the
        /// root.
        /// </summary>
        public MyFilesViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Headinglbl = "My Files";
            BackClicked = new Command(Back);
            AddNewClicked = new Command(AddNew);
            AddFolderClicked = new Command(AddFolder);
            PopUpCloseClicked = new Command(PopUpClose);
            SaveFolderName = new Command(SaveFolder);
            LongPressedClicked = new Command<FolderDto>(LongPressed);
            lstFolders = new FoldersList();
            tempLstFolders = new FoldersList();
            Device.BeginInvokeOnMainThread(async () =>
            {
                BindData();
            });
        }

        /// <summary>
        /// Callers don't await this. IsLoading stays true for the whole load, so the guarded
        /// commands ignore taps meanwhile. If no assets come back, finalAssets stays a fresh empty
        /// list and IsSearchBarVisible keeps its earlier value.
        /// </summary>
        public async void BindData()
        {
            IsLoading = true;
            lstassets = new List<AssetsDto>();
            finalAssets = new List<AssetsDto>();
            tempAssetlist = new List<AssetsDto>();
            lstassets = await ServiceBase.GetListOfAssets(App.UserId, (int)Enums.FileUploadEnums.FileFolder, 0);
            if (string.IsNullOrEmpty(SelectedFolderName))
            {
                if (lstassets != null && lstassets.Count > 0)
                {
                    // At the root, only assets whose folderpath is exactly "MyFiles\"
                    // (case-sensitive) are kept, and assets with an empty folderpath are dropped.
                    tempAssetlist = lstassets.Where(s => !string.IsNullOrEmpty(s.folderpath) ? s.folderpath == "MyFiles\\":false).ToList();

                    finalAssets = tempAssetlist;

                    IsSearchBarVisible = true;
                }
                // The returned dirpath becomes CommonModel.FolderPath, the base that later
                // SaveFolder and subfolder loads send to the server.
                tempLstFolders = await ServiceBase.GetFolders(App.UserId, null);
                lstFolders = tempLstFolders;
                CommonModel.FolderPath = lstFolders.dirpath;
            }
            else
            {
                if (lstassets != null && lstassets.Count > 0)
                {
                    // Matches the whole relative path ignoring case. For example, folderpath
                    // "myfiles\docs\" matches "MyFiles\Docs\", but assets in deeper subfolders
                    // don't.
                    tempAssetlist = lstassets.Where(s => !string.IsNullOrEmpty(s.folderpath) ? s.folderpath.ToLower() == SelectedFolderName.ToLower() : false).ToList();
                    finalAssets = tempAssetlist;
                    
                    IsSearchBarVisible = true;
                }
                tempLstFolders = await ServiceBase.GetFolders(App.UserId, CommonModel.FolderPath);
                lstFolders = tempLstFolders;
                IsSearchBarVisible = true;
                // The parent path returned here is what the next Back moves to.
                BackPath = lstFolders.folderbackpath;
            }
            // The view must be told explicitly, because the list properties raise no change notice
            // of their own.
            MessagingCenter.Send(this, "Message");
            IsLoading = false;
        }

        /// <summary>
        /// App.SelectedCertificateId is cleared before the guard, so a tap during loading leaves it
        /// at zero. Otherwise it sets the shared page flags and the id before navigating.
        /// </summary>
        public async void TappedDocumnet(int CertificateId)
        {
            App.SelectedCertificateId = 0;
            if (!IsLoading)
            {
                IsLoading = true;
                CommonModel.IsFromWalletPage = true;
                CommonModel.IsFromEmailPage = false;
                App.SelectedCertificateId = CertificateId;
                await _navigationService.NavigateAsync("ViewCertificatePage");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Path is a full folder path. For example, "X\MyFiles\Docs" gives SelectedFolderName
        /// "MyFiles\Docs\", while CommonModel.FolderPath keeps the full path for the server.
        /// </summary>
        public async void TappedFolder(string Path,string Name)
        {
            CommonModel.FolderPath = Path;
            SelectedFolderName = Path.Substring(Path.IndexOf("MyFiles")) + "\\";
            lstassets = null;
            BindData();
        }

        /// <summary>
        /// Only records the pressed folder and sends "LongPress". The delete or rename happens
        /// later, when DeleteFolder or EditFolderName runs. A null folder is ignored.
        /// </summary>
        public async void LongPressed(FolderDto folderDto)
        {
            if(folderDto != null)
            {
                DeletePath = folderDto.path;
                OldPath = folderDto.path;
                NewPath = folderDto.dir;
                TappedFolderName = folderDto.name;
                MessagingCenter.Send(this, "LongPress");
            }
        }

        /// <summary>
        /// Moves up one level while BackPath lies inside MyFiles. For example, BackPath
        /// "X\MyFiles\Docs" reloads with SelectedFolderName "MyFiles\Docs\". Any other BackPath,
        /// including an empty one, goes to LandingPage.
        /// </summary>
        public async void Back()
        {
            if (!string.IsNullOrEmpty(BackPath) && BackPath.Contains("MyFiles"))
            {
                string parentFolderName = BackPath.Substring(BackPath.IndexOf("MyFiles")) + "\\";
                CommonModel.FolderPath = BackPath;
                SelectedFolderName = parentFolderName;
                BindData();
            }
            else
            {
                await _navigationService.NavigateAsync("LandingPage");
            }
        }

        /// <summary>
        /// Passes the "IsFromMyFiesPage" flag to AddNewPage. IsLoading blocks repeated taps until
        /// the navigation completes.
        /// </summary>
        public async void AddNew()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                 NavigationParameters keys = new NavigationParameters();
                keys.Add("IsFromMyFiesPage", true);
                await _navigationService.NavigateAsync("AddNewPage", keys);
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the name pop-up in create mode with an empty name; the folder is created in
        /// SaveFolder.
        /// </summary>
        public void AddFolder()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                FolderName = string.Empty;
                IsEditFolder = false;
                PopUpIsVisible = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Sets the placeholder back to gray, undoing the red that SaveFolder sets for a blank
        /// name.
        /// </summary>
        public void PopUpClose()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                PopUpIsVisible = false;
                FolderNamePHColor = Color.Gray;
                IsLoading = false;
            }
        }

        public async void SaveFolder()
        {
            // An empty or blank name only turns the placeholder red; no request is sent.
            if (string.IsNullOrWhiteSpace(FolderName))
            {
                FolderNamePHColor = Color.Red;
                return;
            }
            // Trimming happens after the blank check, so a name such as "  a  " is saved as "a".
            FolderName = FolderName.TrimStart();
            FolderName = FolderName.TrimEnd();
            //folder name validation
            if (!string.IsNullOrEmpty(FolderName))
            {
                // Any path separator, or any of : ? < > " * |, stops the save and sends
                // "Validation". The pop-up stays open because PopUpIsVisible isn't cleared on this
                // path.
                char[] invalidNameCharacters = { '\\', '/', ':', '?', '<', '>', '\"', '*', '|' };

                if (FolderName.IndexOfAny(invalidNameCharacters) != -1)
                {
                    MessagingCenter.Send(this, "Validation");
                    return;
                }
            }

            if (!IsLoading)
            {
                IsLoading = true;
                PopUpIsVisible = false;
                if (!IsEditFolder)
                {
                    // Creates FolderName under CommonModel.FolderPath. The response replaces the
                    // folder listing directly, without BindData, so assets aren't reloaded.
                    tempLstFolders = await ServiceBase.SaveFolders(CommonModel.FolderPath, FolderName);
                    lstFolders = tempLstFolders;
                    if (lstFolders != null && lstFolders.listofFolders != null)
                    {
                        // A duplicate name is reported with the server's reason, and the view
                        // still refreshes with the returned listing.
                        if (lstFolders.isFolderExists)
                        {
                            DisplayAlert("Error", lstFolders.reason);
                        }
                    }
                    MessagingCenter.Send(this, "Message");
                }
                else
                {
                    // NewPath stays the parent folder, so each attempt sends it with "//" and the name once.
                    Dictionary<string, string> result = await ServiceBase.EditFolderPath(OldPath, NewPath + "//" + FolderName);
                    // On a null result nothing is shown and IsEditFolder stays true, so the next
                    // SaveFolder is again a rename.
                    if (result != null)
                    {
                        if (result.ContainsKey("result"))
                        {
                            // The text must be something Convert.ToBoolean accepts, such as "true"
                            // or "False" in any case; other text throws.
                            if (Convert.ToBoolean(result["result"]))
                            {
                                BindData();
                            }
                            else
                            {
                                DisplayAlert("", result["reason"]);
                            }
                        }
                        IsEditFolder = false;
                    }
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Deletes the path recorded by the last LongPressed, with no IsLoading guard. On success
        /// it reloads the current folder.
        /// </summary>
        public async void DeleteFolder()
        {
            bool result = await ServiceBase.DeleteFolder(DeletePath);
            if (result)
            {
                BindData();
            }
            else
            {
                DisplayAlert("", "Something went wrong");
            }
        }

        /// <summary>
        /// Switches to rename mode for the folder recorded by LongPressed and fills the pop-up with
        /// its name. It makes the parent, NewPath, the current folder in both
        /// CommonModel.FolderPath and SelectedFolderName before calling SaveFolder.
        /// </summary>
        public void EditFolderName()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                PopUpIsVisible = true;
                FolderName = TappedFolderName;
                IsEditFolder = true;
                CommonModel.FolderPath = NewPath;
                SelectedFolderName = NewPath.Substring(NewPath.IndexOf("MyFiles")) + "\\";
                SaveFolder();
                IsLoading = false;
            }
        }

        /// <summary>
        /// Waits the given milliseconds, then runs the action on the awaiting context; here it
        /// hides the success banner.
        /// </summary>
        private async Task WaitAndExecute(int milisec, Action actionToExecute)
        {
            await Task.Delay(milisec);
            actionToExecute();
        }

        /// <summary>
        /// CertificateId is read first because the banner wording depends on it. If the key is
        /// absent, the value from an earlier navigation stays.
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("CertificateId"))
            {
                CertificateId = Convert.ToInt32(parameters["CertificateId"]);
            }
            if (parameters.ContainsKey("certificateName"))
            {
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

                // After five seconds the banner hides and AddNew returns. A second navigation
                // within that time starts another timer without stopping the first.
                await WaitAndExecute(5000, () =>
                {
                    SuccessMessageVisible = false;
                    IsAddNewVisible = true;
                });
            }
        }
    }
}
