/*
 * Loads the signed-in user's credit history once, from the constructor, through
 * ServiceBase.GetCreditsHistory(App.UserId). It splits the result into active and used lists. From
 * those lists it derives the visibility flags and list heights the page binds to. BindData is
 * async void and not awaited, so the constructor returns first and the properties fill in when the
 * call completes, reaching the view through change notifications. A null result hides the history
 * and shows the not-found message instead.
 */
using Cytanix.Models;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class CreditHistoryPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Holds the fetched history. It is only read inside BindData.
        /// </summary>
        CreditsHistoryDto creditsHistoryDto;
        public ObservableCollection<SubscriptionDto> _LstActiveCredits;
        public ObservableCollection<SubscriptionDto> LstActiveCredits
        {
            get
            {
                return _LstActiveCredits;
            }
            set
            {
                SetProperty(ref _LstActiveCredits, value);
            }
        }
        public ObservableCollection<SubscriptionDto> _LstUsedCredits;
        public ObservableCollection<SubscriptionDto> LstUsedCredits
        {
            get
            {
                return _LstUsedCredits;
            }
            set
            {
                SetProperty(ref _LstUsedCredits, value);
            }
        }
        public ICommand BackClicked { get; set; }

        public bool _ActiveCreditsEmptyMessage;
        public bool ActiveCreditsEmptyMessage
        {
            get
            {
                return _ActiveCreditsEmptyMessage;
            }
            set
            {
                SetProperty(ref _ActiveCreditsEmptyMessage, value);
            }
        }
        public bool _UsedCreditsEmptyMessage;
        public bool UsedCreditsEmptyMessage
        {
            get
            {
                return _UsedCreditsEmptyMessage;
            }
            set
            {
                SetProperty(ref _UsedCreditsEmptyMessage, value);
            }
        }

        public bool _ActiveCreditListviewVisible;
        public bool ActiveCreditListviewVisible
        {
            get
            {
                return _ActiveCreditListviewVisible;
            }
            set
            {
                SetProperty(ref _ActiveCreditListviewVisible, value);
            }
        }

        public bool _UsedCreditListviewVisible;
        public bool UsedCreditListviewVisible
        {
            get
            {
                return _UsedCreditListviewVisible;
            }
            set
            {
                SetProperty(ref _UsedCreditListviewVisible, value);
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

        public bool _IsCreditHistoryVisible;
        public bool IsCreditHistoryVisible
        {
            get
            {
                return _IsCreditHistoryVisible;
            }
            set
            {
                SetProperty(ref _IsCreditHistoryVisible, value);
            }
        }

        /// <summary>
        /// Each height is set only when its list has rows, so it stays 0 for an empty or missing
        /// list.
        /// </summary>
        public double _ActiveCreditsHeight;
        public double ActiveCreditsHeight { get { return _ActiveCreditsHeight; } set { SetProperty(ref _ActiveCreditsHeight, value); } }
        public double _UsedCreditsHeight;
        public double UsedCreditsHeight { get { return _UsedCreditsHeight; } set { SetProperty(ref _UsedCreditsHeight, value); } }

        public CreditHistoryPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            // Not awaited: a service failure surfaces from the async void method rather than from
            // the constructor.
            BindData();
        }

        public async void BindData()
        {
            creditsHistoryDto = new CreditsHistoryDto();
           
            // App.UserId is the shared signed-in user id. After SignOut it is 0.
            creditsHistoryDto = await ServiceBase.GetCreditsHistory(App.UserId);

            // Only a null result counts as not found. A history object whose two lists are both
            // null or empty still shows the history section, with both empty messages.
            if(creditsHistoryDto!=null)
            {
                IsCreditHistoryVisible = true;
                NotFoundMessageVisible = false;

                LstActiveCredits = creditsHistoryDto.lstactivecredits;
                LstUsedCredits = creditsHistoryDto.lstusedcredits;

                if(LstActiveCredits!=null&&LstActiveCredits.Count>0)
                {
                    // The list height is a fixed 150 per row, so 3 active credits give 450. These
                    // height properties raise change notifications, so a binding sees the value set
                    // after the data arrives.
                    ActiveCreditsHeight = LstActiveCredits.Count * 150;
                    ActiveCreditsEmptyMessage = false;
                    ActiveCreditListviewVisible = true;
                    
                }
                else
                {
                    ActiveCreditsEmptyMessage = true;
                    ActiveCreditListviewVisible = false;
                }
                
                // A null or empty used list hides that list view and shows its empty message,
                // independently of the active list.
                if(LstUsedCredits!=null&&LstUsedCredits.Count>0)
                {
                    // Used rows get a fixed 100 each, so 4 used credits give 400.
                    UsedCreditsHeight = LstUsedCredits.Count * 100;
                    UsedCreditsEmptyMessage = false;
                    UsedCreditListviewVisible = true;
                }
                else
                {
                    UsedCreditsEmptyMessage = true;
                    UsedCreditListviewVisible = false;
                }
                
            }
            else
            {
                // No history object: the whole history section is hidden and the not-found message
                // is shown.
                IsCreditHistoryVisible = false;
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
