/*
 * Fetches the signed-in user's document history once, from the constructor, and exposes it as a
 * bound collection. A null result shows the not-found message in place of the history view.
 */
using Cytanix.Models;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class DocumentHistoryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned the collection the service returns. Change notification fires on assignment, so
        /// the list view updates when the fetch completes.
        /// </summary>
        public ObservableCollection<DocumentDto> _documentDto;
        
        public ObservableCollection<DocumentDto> DocumentDto
        {
            get
            {
                return _documentDto;

            }
            set
            {
                SetProperty(ref _documentDto, value);
            }
        }

        public ICommand BackClicked { get; set; }

        public bool _IsDocumnetHistoryVisible;
        public bool IsDocumnetHistoryVisible
        {
            get
            {
                return _IsDocumnetHistoryVisible;
            }
            set
            {
                SetProperty(ref _IsDocumnetHistoryVisible, value);
            }
        }
        public bool _NotFoundMessageVisible;
        public bool NotFoundMessageVisible
        {
            get
            {
                return _NotFoundMessageVisible;
            }
            set
            {
                SetProperty(ref _NotFoundMessageVisible, value);
            }
        }

        public DocumentHistoryPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            // Not awaited: the page can appear before the history arrives.
            BindData();
        }

        public async void BindData()
        {

            DocumentDto = await ServiceBase.GetDocumentHistory(App.UserId);
            // Only null counts as not found. An empty collection still shows the history view,
            // with no rows.
            if(DocumentDto != null)
            {
                IsDocumnetHistoryVisible = true;
                NotFoundMessageVisible = false;
            }
            else
            {
                IsDocumnetHistoryVisible = false;
                NotFoundMessageVisible = true;
            }

        }

        /// <summary>
        /// Pops this page off the Prism navigation stack.
        /// </summary>
        public async void Back()
        {
            await _navigationService.GoBackAsync();
        }
    }
}
