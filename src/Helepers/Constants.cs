/*
 * Holds the server endpoints the app calls as compile-time string constants: an API root, a
 * separate payment root under stripeUrl, and one full address per authentication or dashboard
 * operation. Each endpoint is written out in full rather than built from BaseUrl, so the host
 * appears in every constant on its own. Because the values are const, they are copied into any
 * assembly that uses them at build time, and callers must be rebuilt after a change.
 */
namespace Cytanix.Helepers
{
    public static class Constants
    {
        /// <summary>
        /// Ends with a slash, so appending a path that also starts with a slash yields a double
        /// slash.
        /// </summary>
        public const string BaseUrl = "https://docs-dev.example/api/";

        /// <summary>
        /// Payment root, a sibling of the API root rather than a path beneath it.
        /// </summary>
        public const string stripeUrl = "https://docs-dev.example/stripe/";

        //Authentication Urls
        public const string ExistingUser = "https://docs-dev.example/api/auth/getuserbyusername";
        /// <summary>
        /// This constant, GetSecurityQuestions, GetAccessToken and UpdatePasswordCount already
        /// carry a pageaccess query, so any further parameter must be joined with &amp; rather than
        /// ?.
        /// </summary>
        public const string SaveUser = "https://docs-dev.example/api/auth/registration?pageaccess=access";
        public const string GetSecurityQuestions = "https://docs-dev.example/api/auth/getSecurityQuestions?pageaccess=access";
        public const string GetPasswordHash = "https://docs-dev.example/api/auth/sha256Encrypt";
        public const string GetAccessToken = "https://docs-dev.example/api/auth/getJWToken?pageaccess=access";

        //Dashboard Urls
        public const string ChangePassword = "https://docs-dev.example/api/dashboard/changepassword";
        /// <summary>
        /// Paths mix letter case and are sent exactly as written, so any edit to a path string must
        /// still match the server's route.
        /// </summary>
        public const string SaveDocumnrtUrl = "https://docs-dev.example/api/dashboard/SaveUserDoument";
        public const string GetAssetsUrl = "https://docs-dev.example/api/dashboard/GetAssets";
        public const string GetAssetById = "https://docs-dev.example/api/dashboard/GetCertificatebyId";
        public const string DeleteAssetById = "https://docs-dev.example/api/dashboard/DeleteCertificatebyId";
        public const string ShareViaEmail = "https://docs-dev.example/api/dashboard/savesharedoument";
        public const string UpdateDocumnetUrl = "https://docs-dev.example/api/dashboard/updateuserdocument";
        public const string AvailableSpace = "https://docs-dev.example/api/dashboard/getfolderspace";
        public const string GetUserDetilasById ="https://docs-dev.example/api/dashboard/GetUserDetailsByUserId";
        public const string UpdateUserDetails = "https://docs-dev.example/api/dashboard/updateUserAndContactDetails";
        public const string UpdateSecurityQuestion ="https://docs-dev.example/api/dashboard/UpdateUserSecurityQuestion";
        /// <summary>
        /// Although it sits among the dashboard constants, this endpoint and UpdatePasswordCount
        /// point under the auth path.
        /// </summary>
        public const string ValidateVerificationCode ="https://docs-dev.example/api/auth/checknativeappcode";
        public const string GetSecurityQuestionByUserId ="https://docs-dev.example/api/dashboard/getsecurityquestion";
        public const string GetFolders = "https://docs-dev.example/api/dashboard/getfolders";
        public const string SaveFolders = "https://docs-dev.example/api/dashboard/addfolder";
        /// <summary>
        /// Points under a sendMail path rather than dashboard or auth.
        /// </summary>
        public const string ForgotPasswordMail = "https://docs-dev.example/api/sendMail/resetpasswordnotification";
        public const string SubFolderurl = "https://docs-dev.example/api/dashboard/getsubfolders";
        public const string DeleteFolderUrl ="https://docs-dev.example/api/dashboard/deletefolderpath";
        public const string EditFolderUrl ="https://docs-dev.example/api/dashboard/editfolder";
        public const string VerifyCertificateNameUrl ="https://docs-dev.example/api/dashboard/certificatename";
        public const string GetSubscriptionsUrl = "https://docs-dev.example/api/dashboard/getonlinesubscriptions";
        public const string SavePaymentDetailsUrl = "https://docs-dev.example/api/dashboard/addpaymentdetails";
        public const string ValidatePackage = "https://docs-dev.example/api/dashboard/validatepackage";
        public const string GetServices ="https://docs-dev.example/api/dashboard/getservices";
        public const string GetUserSubscriptions ="https://docs-dev.example/api/dashboard/getusersubscriptions";
        public const string GetDocumentHistory = "https://docs-dev.example/api/dashboard/getdocumenthistory";
        public const string GetCreditsHistory = "https://docs-dev.example/api/dashboard/getcredithistory";
        /// <summary>
        /// Combines the auth path with the pageaccess query, unlike the other constants in this
        /// group.
        /// </summary>
        public const string UpdatePasswordCount ="https://docs-dev.example/api/auth/updatepasswordcount?pageaccess=access";
        public const string MoveToWallet ="https://docs-dev.example/api/dashboard/movetowallet";
        public const string GetCouponCodeDetails ="https://docs-dev.example/api/dashboard/getusercoupondetailsbycode";
        public const string GetShareHistory ="https://docs-dev.example/api/dashboard/getsharedocumenthistory";
        public const string RevokeShareDocumnet = "https://docs-dev.example/api/dashboard/revokedocument";
    }
}
