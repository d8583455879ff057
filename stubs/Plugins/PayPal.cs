// Stand-in for PayPal.Forms (billing): a purchase answers Cancelled, so nothing is paid. Only a
// test's own call may set Answer to Successful.
using System.Threading.Tasks;
using PayPal.Forms.Abstractions;

namespace PayPal.Forms.Abstractions
{
    public enum PaymentIntent
    {
        Sale,
        Authorize,
        Order
    }

    public enum PayPalStatus
    {
        Cancelled,
        Error,
        Successful
    }

    public class PayPalItem
    {
        public PayPalItem(string name, decimal price, string currency)
        {
            Name = name;
            Price = price;
            Currency = currency;
        }

        public string Name { get; }

        public decimal Price { get; }

        public string Currency { get; }
    }

    public class ShippingAddress
    {
    }

    public class PaymentResult
    {
        public PayPalStatus Status { get; set; }
    }
}

namespace PayPal.Forms
{
    public class CrossPayPalManager
    {
        public static CrossPayPalManager Current { get; } = new CrossPayPalManager();

        public PayPalStatus Answer { get; set; } = PayPalStatus.Cancelled;

        /// <summary>
        /// Item, tax, address and intent are ignored and no PayPal payment screen opens, unlike
        /// PayPal.Forms, which shows one.
        /// </summary>
        public Task<PaymentResult> Buy(PayPalItem item, decimal tax, ShippingAddress address, PaymentIntent intent) =>
            Task.FromResult(new PaymentResult { Status = Answer });
    }
}
