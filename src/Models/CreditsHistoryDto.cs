/*
 * Pairs the used and active credit lists. ObservableCollection lets bound views see items being
 * added or removed.
 */
using System.Collections.ObjectModel;

namespace Cytanix.Models
{
    public class CreditsHistoryDto
    {
        public ObservableCollection<SubscriptionDto> lstusedcredits { get; set; }
        public ObservableCollection<SubscriptionDto> lstactivecredits { get; set; }
    }
}
