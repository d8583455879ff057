/*
 * Declares one contract for the app's service operations: user accounts and passwords, security
 * questions, uploaded assets and certificates, folders, sharing, subscriptions, payments and
 * coupons. Most members return a Task to be awaited, while some, such as the security-question,
 * asset-by-id, space, user-detail and package lookups, return their result directly. Many results
 * come back as string-to-string dictionaries rather than typed models.
 */
using Cytanix.Models;
using Cytanix.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;

namespace Cytanix.Services
{
    public interface IServiceBase
    {

        void Initialize();
        /// <summary>
        /// Despite the "Is" prefix, the result is a list of registration models, so callers read
        /// the outcome from its contents rather than from a boolean.
        /// </summary>
        Task<List<UserRegistrationModel>> IsExistingUser(string UserName,string Password);

        Task<Dictionary<string,string>> SaveUserInfo(UserRegistrationModel userRegistrationModel);

        List<SecurityQuestions> GetSecurityQuestions(int UserId);
        /// <summary>
        /// The salt is a separate argument, so the caller must already hold it before asking for a
        /// hash.
        /// </summary>
        Task<Dictionary<string,string>> GetPasswordHash(string Password, string PasswordSalt);
        Task<Dictionary<string,string>> GetAccessToken();
        Task<Dictionary<string, string>> ChangePassword(string OldPasswod, string NewPassword);
        Task<AssetsDto> UploadFile(Stream stream, string FileName);
        Task<bool> SaveDocument(CertificatesDto certificatesDto);
        Task<List<AssetsDto>> GetListOfAssets(int userid,int type, int role);
        /// <summary>
        /// Unlike GetListOfAssets, this lookup is synchronous and still returns a list, even though
        /// it is keyed by a single certificate id.
        /// </summary>
        List<AssetsDto> GetAssetById(int userid, int certificateId);
        Task<Dictionary<string,string>> DeleteAssetById(int userid, int certificateId);
        Task<int> ShareViaEmail(ShareDocumentDto shareDocumentDto);
        Dictionary<string,string> GetSpaceDetails(int userid);


        UserRegistrationModel GetUserDetailsByID(int userid);
        Task<bool> UpdateUserDetails(UserRegistrationModel userRegistrationModel);
        Task<Dictionary<string, string>> UpdateSecurityQuestion(int UserId, sample sample);

        Task<Dictionary<string, string>> ValidateVerificationCode(string Email, string VertificationCode);

        GetSecurityQuestion GetSecurityQuestionsByUserId(int UserId);
        Task<FoldersList> GetFolders(int UserId, string Path);
        Task<FoldersList> SaveFolders(string Path, string FolderName);

        Task<Dictionary<string,string>> ForgotPassword(int UserId, string UserMailId, List<Answers> answers);

        Task<List<SubFolder>>GetSubFolders(int UserId, string FileType);

        Task<bool> DeleteFolder(string path);

        Task<Dictionary<string,string>> EditFolderPath(string path, string Newpath);

        /// <summary>
        /// Besides the name, the check takes the file type, the certificate id and the folder path,
        /// and it reports its result as a single boolean.
        /// </summary>
        Task<bool> VerifyCertificateName(int userid, string CertificateName, int FileType, int CertificateId, string FolderPath);


        Task<ObservableCollection<SubscriptionDto>> GetSubscriptions();
        Task<int> SavePayment(PaymentDto paymentDto);

        PackageValidationResponseDto ValidatePackage(int UserId, string AuthenticationType);

        Task<List<ServiceDto>> GetServices();

        Task<ObservableCollection<SubscriptionDto>> GetuserSubscriptions(int UserId);

        Task<ObservableCollection<DocumentDto>> GetDocumentHistory(int UserId);

        Task<CreditsHistoryDto> GetCreditsHistory(int UserId);
        Task<bool> UpdatePasswordCount(UserRegistrationModel userRegistrationModel);
        Task<bool> MoveTowallet(CertificatesDto certificatesDto);

       /// <summary>
       /// A single coupon code yields a list, which may hold more than one match.
       /// </summary>
       Task<List<CouponDto>> GetCouponDetails(string Couponcode);
        Task<List<DocumentDto>> GetSharedDocuments(int UserId);

        Task<bool> RevokeSharedDoc(int userid,int shareId);
    }
}
