/*
 * User account record covering identity, credentials, sign-up provider, status, contact details,
 * role and account-lock tracking.
 */
using System;

namespace Cytanix.Models
{
    public class UserRegistrationModel
    {
        public int userid { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string passwordsalt { get; set; }
        public string externalrefid { get; set; }
        public int providertype { get; set; }
        public DateTime? createdon { get; set; }
        public int status { get; set; }
        public DateTime? lastlogin { get; set; }
        public string data { get; set; }
        public string verificationnumber { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Nullable, like the attempt counters and aclockdiff, so these can be absent rather than
        /// zero.
        /// </summary>
        public int? role { get; set; }
        public int? unsuccessfulattemptcount { get; set; }
        public string aclockreason { get; set; }
        public DateTime? aclockedat { get; set; }
        public int? passwordattemptcount { get; set; }
        /// <summary>
        /// Non-nullable, unlike the other lock fields, so an unset value reads as zero.
        /// </summary>
        public int useraccountlocktime { get; set; }
        public int? aclockdiff { get; set; }
    }
}
