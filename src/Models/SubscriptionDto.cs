using Xamarin.Forms;
using System;
using System.ComponentModel;

namespace Cytanix.Models
{
    /// <summary>
    /// Subscription package row for bound lists. Only Radio raises PropertyChanged, so it is the
    /// one value a view sees change live. activecredits, paymentvia, customPrice and PaymentLogo
    /// are recomputed on every read, and their setters discard assigned values.
    /// </summary>
    public class SubscriptionDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts as "RadioOff.png" through the implicit string-to-ImageSource conversion. Writing
        /// this public field directly skips the change notification that the Radio setter raises.
        /// </summary>
        public ImageSource radio = "RadioOff.png";
        public int packageId { get; set; }
        public string packagename { get; set; }

        public double price { get; set; }
        public int? credits { get; set; }
        public double size { get; set; }
        public string serviceids { get; set; }
        public string servicenames { get; set; }
        public string paymentdate { get; set; }
        public string customDate { get; set; }
        public int? usedcredits { get; set; }
        public int? totalcredits { get; set; }
        public int? activecredits
        {
            get
            {
                // Both counts must have values. For example, total 10 and used 3 gives 7, and if
                // either is null the result is null.
                if((totalcredits.HasValue) && usedcredits.HasValue)
                {
                    return (totalcredits - usedcredits);
                }
                return null;
                
            }
            set { }
        }
        public int? paymenttype { get; set; }
        public string paymentvia
        {
            get {
                if (paymenttype.HasValue)
                {
                    // Turns the number into the PaymentType member name, so 2 gives "Stripe". A
                    // number with no matching member gives null.
                    return Enum.GetName(typeof(Helepers.Enums.PaymentType), paymenttype);
                }
                else
                    return string.Empty;
            }
            set { }
        }
        public string customPrice
        {
            get {
                // Uses default double formatting, so 9.5 shows as "$ 9.5" with no fixed two
                // decimals, and the decimal separator follows the current culture.
                return "$ " + price;
            }
            set { }
        }
        public int servicetype { get; set; }
        public bool isavailableonline { get; set; }

        public int packagestatus { get; set; }

        public string description { get; set; }
        public string couponcode { get; set; }
        public ImageSource Radio
        {
            get
            {
                return radio;
            }
            set
            {
                radio = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Radio"));
            }
        }
        public ImageSource PaymentLogo
        {
            get
            {
                // Only Paypal and Stripe have logos. Venmo, CouponCode, any other number and null
                // all fall through to an empty source.
                if (paymenttype == (int)Helepers.Enums.PaymentType.Paypal)
                {
                    return "paypal.png";
                }
                else if (paymenttype == (int)Helepers.Enums.PaymentType.Stripe)
                {
                    return "stripe.png";
                }
                else {
                    return "";
                }
            }
            set { }
        }
        public string PackageNameAndSize { get; set; }
    }
}
