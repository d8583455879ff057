/*
 * Groups the app's integer-coded enumerations inside one Enums class. They cover authentication,
 * sign-up, coupon, upload, login, role, permission, certificate, service, payment and share kinds.
 * Most members have explicit numbers, so reordering them does not change their stored values.
 */
using System.ComponentModel;

namespace Cytanix.Helepers
{
    public class Enums
    {
        public enum AuthenticationType
        {
            SelfVerified =1,
            CytanixCertified =2,
            OrganizationIssued =3,
            NonCertified =4
        }
        public enum SignUpType
        {
            Cytanix = 1,
            Facebook = 2,
            Google = 3
        }
        public enum CouponType
        {
            Absolute =1,
            Percentage =2
        }
        /// <summary>
        /// None is zero, which is also the value of an unassigned field of this enum type.
        /// </summary>
        public enum FileUploadEnums
        {
            None =  0,
            Wallet=1,
            FileFolder=2
        }
        public enum LoginStatus
        {
            InActive = 0,
            Active = 1,
            Deleted = 2
        }
        public enum Roles
        {
            Admin = 1,
            user = 2
        }
        /// <summary>
        /// The Description attributes supply readable labels such as "Expires On", which
        /// System.ComponentModel reflection can read in place of the member names.
        /// </summary>
        public enum PermissionTypes
        {
            [Description("One Time Use")]
            OneTimeUse = 1,
            [Description("Expires On")]
            Expires_On = 2,
            [Description("Secret Key")]
            Secret_Key = 3
        }
        public enum CertificateType
        {
            SelfVerified = 1,
            IssuedCertificate = 2
        }
        public enum ServiceType
        {
            Service = 1,
            Space = 2,
            Both = 3
        }
        /// <summary>
        /// SubscriptionDto turns its integer paymenttype into a name and a logo through this enum.
        /// </summary>
        public enum PaymentType
        {
            Paypal = 1,
            Stripe = 2,
            Venmo = 3,
            CouponCode = 4
        }

        /// <summary>
        /// No explicit values here, so the numbers follow position: none is 0, Email is 1 and
        /// LinkedIn is 2. Inserting a member shifts the members after it.
        /// </summary>
        public enum ShareType
        {
            none,
            Email,
            LinkedIn
        }
    }
}
