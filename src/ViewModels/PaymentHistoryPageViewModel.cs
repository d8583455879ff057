/*
 * Loads the signed-in user's subscription payments once, from the constructor, and prepares them
 * for display. Each item's paymentdate, read as "dd/MM/yyyy", is rewritten into customDate, and a
 * copy sorted by date with the oldest first is exposed as finalsubscriptionDto. Two flags choose
 * between showing that list and a not-found message.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Cytanix.Views;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class PaymentHistoryPageViewModel : BaseViewModel
    {
        public ObservableCollection<SubscriptionDto> _subscriptionDto;
        public ObservableCollection<SubscriptionDto> _finalsubscriptionDto;
        public bool _IsPaymentHistoryVisible;
        public bool _NotFoundMessageVisible;
        public ObservableCollection<SubscriptionDto> subscriptionDto
        {
            get { return _subscriptionDto; }
            set { SetProperty(ref _subscriptionDto, value); }
        }

        public ObservableCollection<SubscriptionDto> finalsubscriptionDto
        {
            get { return _finalsubscriptionDto; }
            set { SetProperty(ref _finalsubscriptionDto, value); }
        }

        public ICommand BackClicked { get; set; }

        public bool IsPaymentHistoryVisible
        {
            get { return _IsPaymentHistoryVisible; }
            set { SetProperty(ref _IsPaymentHistoryVisible, value); }
        }

        public bool NotFoundMessageVisible
        {
            get { return _NotFoundMessageVisible; }
            set { SetProperty(ref _NotFoundMessageVisible, value); }
        }

        public PaymentHistoryPageViewModel(Prism.Navigation.INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            BindData();
        }

        public async void BindData()
        {
            // The service result replaces this empty collection. A null or empty result shows the
            // not-found message and leaves finalsubscriptionDto unset.
            subscriptionDto = new ObservableCollection<SubscriptionDto>();
            subscriptionDto = await ServiceBase.GetuserSubscriptions(App.UserId);
            if (subscriptionDto != null && subscriptionDto.Count > 0)
            {
                IsPaymentHistoryVisible = true;
                NotFoundMessageVisible = false;
                foreach (SubscriptionDto subscriptionDto1 in subscriptionDto)
                {
                    // The day comes first: "05/03/yyyy" parses as day 5, month 3, and becomes "5
                    // Mar yyyy" under an English device culture.
                    DateTime dateTime = DateTime.ParseExact(subscriptionDto1.paymentdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // Parsing uses the invariant culture, but the month name follows the device
                    // culture.
                    string monthName = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(dateTime.Month);
                    int day = dateTime.Day;
                    int year = dateTime.Year;
                    subscriptionDto1.customDate = day + " " + monthName + " " + year;
                }
                // Sorting parses the same strings again; ascending order puts the oldest payment
                // first.
                finalsubscriptionDto = new ObservableCollection<SubscriptionDto>(subscriptionDto.OrderBy(x => DateTime.ParseExact(x.paymentdate, "dd/MM/yyyy", CultureInfo.InvariantCulture)).ToList());
            }
            else
            {
                IsPaymentHistoryVisible = false;
                NotFoundMessageVisible = true;
            }
        }

        public async void Back()
        {
            await _navigationService.GoBackAsync();
        }
    }
}
