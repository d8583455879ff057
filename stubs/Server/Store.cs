// Replaces the app's REST backend (for local runs and tests): the server's in-memory state, its records
// and the catalogue (security questions, services, packages, coupons) loaded from catalogue.json.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Cytanix.Server;

/// <summary>A user, serialized as the client's UserRegistrationModel.</summary>
public class User
{
    public int userid { get; set; }
    public string firstname { get; set; }
    public string lastname { get; set; }
    public string email { get; set; }
    public string username { get; set; }
    public string password { get; set; }        // hex SHA-256 of password + passwordsalt
    public string passwordsalt { get; set; }
    public string externalrefid { get; set; }
    public int providertype { get; set; }       // 1 email, 2 Facebook, 3 Google
    public DateTimeOffset? createdon { get; set; }
    public int status { get; set; }             // 1 active; 0 unverified or locked
    public DateTimeOffset? lastlogin { get; set; }
    public string data { get; set; } = "null";  // JSON text of Data, or "null"
    [JsonIgnore] public string verificationnumber { get; set; }
    [JsonIgnore] public bool verified { get; set; }
    public string address { get; set; }
    public string phone { get; set; }
    public int role { get; set; } = 2;
    public int? unsuccessfulattemptcount { get; set; } = 0;
    public string aclockreason { get; set; }
    public DateTimeOffset? aclockedat { get; set; }
    public int passwordattemptcount { get; set; }
    public int useraccountlocktime { get; set; }  // minutes
    public int? aclockdiff => aclockedat == null ? null : (int)(DateTimeOffset.Now - aclockedat.Value).TotalSeconds;
}

/// <summary>An uploaded file, stored as FilesDir/uploadname.</summary>
public class UploadedFile
{
    public string uploadname { get; set; }
    public string originalname { get; set; }
    public string extension { get; set; }
    public long size { get; set; }
    public string filehash { get; set; }
    public string filerelativepath { get; set; }
    public int userid { get; set; }
    public DateTimeOffset uploadedon { get; set; }
}

/// <summary>A document (certificate): type 1 wallet, 2 files.</summary>
public class Document
{
    public int certificateid { get; set; }
    public int userid { get; set; }
    public string certificatename { get; set; }
    public string issuer { get; set; }
    public DateTimeOffset? issueddate { get; set; }
    public string expireddate { get; set; }
    public int type { get; set; }
    public int authenticationtype { get; set; }
    public string folderpath { get; set; }      // "MyFiles\" or "MyFiles\Sub\"
    public string folder { get; set; }
    public string uploadname { get; set; }
    public int? paymentid { get; set; }
    public int? creditcount { get; set; }       // which credit of the payment this document used
    public DateTimeOffset createdon { get; set; }
    public DateTimeOffset updatedon { get; set; }
}

/// <summary>A folder under the user's "MyFiles" root; path like "MyFiles\Sub".</summary>
public class Folder
{
    public int userid { get; set; }
    public string path { get; set; }
}

public class Share
{
    public int shareid { get; set; }
    public int userid { get; set; }
    public int certificateid { get; set; }
    public string documentname { get; set; }
    public string documentdate { get; set; }
    public string sharewith { get; set; }
    public int permissionstype { get; set; }    // 1 one-time, 2 expires on, 3 secret key (and expiry)
    public string secretkey { get; set; }
    public DateTimeOffset? expireson { get; set; }
    public string message { get; set; }
    public DateTimeOffset shareddate { get; set; }
    public string link { get; set; }
    public bool revoked { get; set; }
    public bool used { get; set; }
    public int docstatus => revoked || used || (permissionstype != 1 && expireson < DateTimeOffset.Now) ? 0 : 1;
}

public class Payment
{
    public int paymentid { get; set; }
    public int userid { get; set; }
    public int paymenttype { get; set; }        // 1 PayPal, 2 Stripe, 3 Venmo, 4 coupon
    public int packageid { get; set; }
    public int serviceid { get; set; }
    public int servicetype { get; set; }
    public string packagename { get; set; }
    public string servicenames { get; set; }    // services the credits can be used for
    public double price { get; set; }
    public double size { get; set; }
    public int totalcredits { get; set; }
    public int usedcredits { get; set; }
    public DateTimeOffset paymentdate { get; set; }
}

public class SecurityQuestion { public int SQId { get; set; } public int Seqno { get; set; } public string SQTitle { get; set; } }

public class Service
{
    public int serviceid { get; set; }          // equals the AuthenticationType enum value
    public string servicename { get; set; }
    public string label { get; set; }
    public double price { get; set; }
    public int servicetype { get; set; }
    public double size { get; set; }
}

public class Package
{
    public int packageId { get; set; }
    public string packagename { get; set; }
    public double price { get; set; }
    public int? credits { get; set; }
    public double size { get; set; }
    public string serviceids { get; set; }
    public string servicenames { get; set; }
    public int servicetype { get; set; }
    public bool isavailableonline { get; set; }
    public int packagestatus { get; set; }
    public string description { get; set; }
    public string couponcode { get; set; }
}

public class Coupon
{
    public int couponid { get; set; }
    public string name { get; set; }
    public double price { get; set; }
    public int status { get; set; }
    public string couponcode { get; set; }
    public DateTime? expiredat { get; set; }
    public int coupontype { get; set; }         // 1 absolute, 2 percentage
}

public class Catalogue
{
    public int freespace { get; set; } = 100;   // MB every user has before buying space
    public int passwordattemptcount { get; set; } = 3;
    public int useraccountlocktime { get; set; } = 5;
    public List<SecurityQuestion> securityquestions { get; set; } = new();
    public List<Service> services { get; set; } = new();
    public List<Package> packages { get; set; } = new();
    public List<Coupon> coupons { get; set; } = new();

    public static Catalogue Load(string path) => JsonSerializer.Deserialize<Catalogue>(File.ReadAllText(path),
        new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
}

/// <summary>All server state. Registered as a singleton; handlers lock on it.</summary>
public class Store
{
    public Store(string filesDir, Catalogue catalogue) { FilesDir = filesDir; Catalogue = catalogue; }

    public string FilesDir { get; }
    public Catalogue Catalogue { get; }
    public List<User> Users { get; } = new();
    public List<UploadedFile> Files { get; } = new();
    public List<Document> Documents { get; } = new();
    public List<Folder> Folders { get; } = new();
    public List<Share> Shares { get; } = new();
    public List<Payment> Payments { get; } = new();
    public Dictionary<string, int> Tokens { get; } = new();             // issued token -> user id (0: not bound)
    public Dictionary<string, int> ResetTokens { get; } = new();        // reset link token -> user id
    public Dictionary<string, int> SignIns { get; } = new();            // sign-in cookie -> user id whose password was right
    public List<string> Mails { get; } = new();                         // every mail "sent" (also printed)

    readonly Dictionary<string, int> seq = new();
    public int NextId(string kind) => seq[kind] = seq.GetValueOrDefault(kind) + 1;

    public User User(int id) => Users.FirstOrDefault(u => u.userid == id);
    public User UserByEmail(string email) =>
        Users.FirstOrDefault(u => !string.IsNullOrEmpty(email) && string.Equals(u.email, email.Trim(), StringComparison.OrdinalIgnoreCase));

    public static string Hash(string password, string salt) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes((password ?? "") + (salt ?? "")))).ToLowerInvariant();
    public static string Random(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();

    public string NewToken(int userid) { var t = Random(24); Tokens[t] = userid; return t; }
    public string NewSignIn(int userid) { var t = Random(24); SignIns[t] = userid; return t; }

    public void Mail(string to, string text)
    {
        var line = $"MAIL to {to}: {text}";
        Mails.Add(line);
        Console.WriteLine(line);
    }

    public long UsedBytes(int userid) => Files.Where(f => f.userid == userid).Sum(f => f.size);
    public double TotalMB(int userid) => Catalogue.freespace + Payments.Where(p => p.userid == userid).Sum(p => p.size);
}
