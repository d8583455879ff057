/*
 * Holds values as static fields, so every page shares one copy and each value lasts until it is
 * overwritten. The values cover which page an action started from, the user's email, the login
 * type, the selected certificate, the folder name and path, and an amount.
 */
namespace Cytanix.Helepers
{
	public static class CommonModel
	{
        public static int SelectedCertificateId;
        public static bool IsFromWalletPage;
        public static bool IsFromFilesPage ;
        public static bool IsFromEmailPage ;
        public static bool IsFromRecentDocs ;
        public static string UserEmailId;
        public static string IsitemSelectedFrom;
        public static string selectedType;
        public static bool IsVerificationCode;
        public static int LoginType;
        public static string FolderPath;
        public static string FolderName;
        public static double Amount;
	}
}
