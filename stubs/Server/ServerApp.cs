// Replaces the app's REST backend (for local runs and tests): every route the app calls, under /api/.
// Paths, verbs, query names and JSON shapes follow the client (src/Services/ServiceBase.cs and the upload
// in SelfVerifiedPageViewModel); state lives in Store.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Cytanix.Server;

public static class ServerApp
{
    static readonly JsonSerializerOptions Opts = new()
        { PropertyNamingPolicy = null, DictionaryKeyPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonNodeOptions NodeOpts = new() { PropertyNameCaseInsensitive = true };
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    // The client's own rules for e-mails and passwords.
    static readonly Regex EmailRule = new(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
    static readonly Regex PasswordRule = new(@"^((?=.*[A-Z])(?=.*[a-z])(?=.*\W).{8,12}$)");
    const string PasswordHint = "Password should contain atleast one uppercase letter,one lowercase letter,one special character,should be between 8 to 12 characters";
    // Folder paths the server hands out: "<userid>\MyFiles[\Sub...]".
    static readonly Regex FullPath = new(@"^(\d+)\\(MyFiles(?:\\.+)?)$", RegexOptions.IgnoreCase);
    const string Root = "MyFiles";
    static readonly char[] BadName = { '\\', '/', ':', '?', '<', '>', '"', '*', '|' };
    static readonly string[] Allowed = { ".pdf", ".jpg", ".jpeg", ".png" };
    // 24x32 PNG page icon used as the thumbnail of PDF files.
    static readonly byte[] PdfThumb = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAABgAAAAgCAIAAACHPC9vAAAANklEQVR42mNooBJgAOL/FINBbtABOTky0KhBA2vQME6Q1DSI1Bw/GkajYTQaRqNhNFgNogoAAH1gHwKBtXRFAAAAAElFTkSuQmCC");

    /// <summary>Builds the server bound to <paramref name="url"/> with all routes and a fresh state.</summary>
    public static WebApplication Create(string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ApplicationName = typeof(ServerApp).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var dir = Path.Combine(Path.GetTempPath(), "cytanix-server-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var store = new Store(dir, Catalogue.Load(Path.Combine(AppContext.BaseDirectory, "catalogue.json")));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.Lifetime.ApplicationStopped.Register(() => { try { Directory.Delete(dir, true); } catch { } });
        Map(app, store);
        return app;
    }

    // ---- request and response helpers ----
    static IResult Json(object o, int status = 200) => Results.Json(o, Opts, statusCode: status);
    static string Query(HttpContext c, string k) => c.Request.Query[k].ToString();
    static int QueryInt(HttpContext c, string k) => int.TryParse(Query(c, k), out var n) ? n : 0;
    static async Task<JsonObject> Body(HttpContext c)
    {
        try { return JsonNode.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync(), NodeOpts) as JsonObject; }
        catch { return null; }
    }
    static string Text(JsonNode o, string k)
    {
        var v = (o as JsonObject)?[k];
        return v == null ? null : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
    }
    static int Int(JsonNode o, string k) => int.TryParse(Text(o, k), NumberStyles.Integer, Inv, out var n) ? n : 0;
    static double Number(JsonNode o, string k) => double.TryParse(Text(o, k), NumberStyles.Float, Inv, out var n) ? n : 0;
    static DateTimeOffset? Date(JsonNode o, string k) =>
        DateTimeOffset.TryParse(Text(o, k), Inv, DateTimeStyles.AssumeLocal, out var t) ? t : null;
    static JsonNode First(JsonNode a) => a is JsonArray arr && arr.Count > 0 ? arr[0] : null;
    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static string Day(DateTimeOffset? d) => d?.ToString("dd/MM/yyyy", Inv);
    static string Api(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}/api/";
    static string FileUrl(HttpContext c, UploadedFile f) => f == null ? null : Api(c) + "files/" + f.uploadname;
    static string ThumbUrl(HttpContext c, UploadedFile f) => f == null ? null : f.extension == ".pdf" ? Api(c) + "thumbnails/pdf.png" : FileUrl(c, f);
    static string Mime(string ext) => ext == ".pdf" ? "application/pdf" : ext == ".png" ? "image/png" : "image/jpeg";

    /// <summary>A user as the client may see it: no password hash or salt, and no security answers.</summary>
    static JsonNode Public(User u)
    {
        var o = JsonSerializer.SerializeToNode(u, Opts);
        o["password"] = null; o["passwordsalt"] = null;
        try
        {
            var data = JsonNode.Parse(u.data ?? "null");
            foreach (var a in (data?["userSecurityQuestions"] as JsonArray) ?? new JsonArray()) if (a is JsonObject q) q["Answer"] = null;
            o["data"] = data?.ToJsonString() ?? "null";
        }
        catch { o["data"] = "null"; }
        return o;
    }
    /// <summary>The user's saved answer to a security question, or null.</summary>
    static string Answer(User u, int questionId)
    {
        try
        {
            return (JsonNode.Parse(u.data ?? "null")?["userSecurityQuestions"] as JsonArray)?.OfType<JsonObject>()
                .FirstOrDefault(q => Int(q, "QuestionId") == questionId) is JsonObject q ? Text(q, "Answer") : null;
        }
        catch { return null; }
    }

    static User NewUser(Store s, string email, string name, int provider) => new()
    {
        userid = s.NextId("user"), email = email, username = name, providertype = provider, createdon = DateTimeOffset.Now,
        passwordattemptcount = s.Catalogue.passwordattemptcount, useraccountlocktime = s.Catalogue.useraccountlocktime,
    };

    // ---- documents ----
    static Document Doc(Store s, int uid, int id) => s.Documents.FirstOrDefault(d => d.certificateid == id && d.userid == uid);
    static UploadedFile FileOf(Store s, Document d) => s.Files.FirstOrDefault(f => f.uploadname == d.uploadname);
    static bool Taken(Store s, int uid, int type, int id, string name, string folder) => s.Documents.Any(d =>
        d.userid == uid && d.type == type && d.certificateid != id && Same(d.certificatename, name) && Same(Clean(d.folderpath), folder));
    static void DeleteDoc(Store s, Document d)
    {
        s.Documents.Remove(d);
        var f = FileOf(s, d);
        if (f != null) { s.Files.Remove(f); try { File.Delete(Path.Combine(s.FilesDir, f.uploadname)); } catch { } }
        foreach (var sh in s.Shares.Where(x => x.certificateid == d.certificateid)) sh.revoked = true;
    }

    /// <summary>An AssetsDto as the client reads it (JSON names of its [JsonProperty] attributes).</summary>
    static object Asset(HttpContext c, Document d, UploadedFile f, int type = 2, bool exceed = false) => new
    {
        assetid = d?.certificateid ?? 0, certificatename = d?.certificatename, originalname = f?.originalname, uploadname = f?.uploadname,
        thumbnailname = f == null ? null : f.extension == ".pdf" ? "pdf.png" : f.uploadname, size = f?.size.ToString(Inv),
        extension = f?.extension ?? "", thumbnailpath = ThumbUrl(c, f), uploadpath = FileUrl(c, f), type = d?.type ?? type,
        issueddate = Day(d?.issueddate), certificateid = d?.certificateid ?? 0, userid = f?.userid ?? d?.userid ?? 0, issuer = d?.issuer,
        filepath = f?.filerelativepath, authenticationtype = d?.authenticationtype ?? 0, filerelativepath = f?.filerelativepath,
        filehash = f?.filehash, certificatePath = FileUrl(c, f), folderpath = d?.folderpath, isfilesizeexceed = exceed, paymentid = d?.paymentid,
    };

    // ---- folders: documents use "MyFiles\Sub\", the folder routes use "<userid>\MyFiles\Sub" ----
    static string Clean(string p) => Regex.Replace((p ?? "").Replace('/', '\\'), @"\\+", "\\").Trim().Trim('\\');
    static bool Under(string path, string dir) => Same(path, dir) || path.StartsWith(dir + "\\", StringComparison.OrdinalIgnoreCase);
    static string Parent(string rel) => rel.Contains('\\') ? rel[..rel.LastIndexOf('\\')] : "";
    static string Name(string rel) => rel[(rel.LastIndexOf('\\') + 1)..];
    static string Full(int uid, string rel) => uid + "\\" + rel;
    static bool ParseFull(string full, out int uid, out string rel)
    {
        var m = FullPath.Match(Clean(full));
        uid = m.Success ? int.Parse(m.Groups[1].Value) : 0;
        rel = m.Success ? Root + m.Groups[2].Value[Root.Length..] : null;
        return m.Success;
    }
    /// <summary>The stored path of an existing folder ("MyFiles" for the root), or null.</summary>
    static string FolderOf(Store s, int uid, string rel) =>
        Same(rel, Root) ? Root : s.Folders.FirstOrDefault(f => f.userid == uid && Same(f.path, rel))?.path;
    /// <summary>The folder of a full path when the user and folder exist, or null.</summary>
    static string Dir(Store s, string full, out int uid) =>
        ParseFull(full, out uid, out var rel) && s.User(uid) != null ? FolderOf(s, uid, rel) : null;
    /// <summary>A document folderpath: "MyFiles\" when none is given; null when the folder does not exist.</summary>
    static string DocFolder(Store s, int uid, string fp)
    {
        var f = FolderOf(s, uid, Clean(fp) is var c && c == "" ? Root : c);
        return f == null ? null : f + "\\";
    }
    static object Listing(Store s, int uid, string rel, bool exists = false, string reason = null) => new
    {
        listofFolders = s.Folders.Where(f => f.userid == uid && Same(Parent(f.path), rel)).OrderBy(f => f.path, StringComparer.OrdinalIgnoreCase)
            .Select((f, i) => new
            {
                dir = Full(uid, rel), index = i, name = Name(f.path), path = Full(uid, f.path), type = "folder",
                size = s.Documents.Where(d => d.userid == uid && Under(Clean(d.folderpath), f.path)).Sum(d => FileOf(s, d)?.size ?? 0),
            }).ToList(),
        dirpath = Full(uid, rel), folderbackpath = Same(rel, Root) ? "" : Full(uid, Parent(rel)), isFolderExists = exists, reason,
    };
    static object NoFolder(string path) =>
        new { listofFolders = Array.Empty<object>(), dirpath = path, folderbackpath = "", isFolderExists = false, reason = "Folder not found" };

    // ---- payments and credits ----
    static bool Covers(Payment p, string service) => (p.servicenames ?? "").Split(',').Any(n => Same(n.Trim(), service));
    /// <summary>Uses one credit of the user's payment for the service of authType; null when it cannot.</summary>
    static Payment UseCredit(Store s, int uid, int paymentid, int authType)
    {
        var name = s.Catalogue.services.FirstOrDefault(x => x.serviceid == authType)?.servicename;
        var p = s.Payments.FirstOrDefault(x => x.paymentid == paymentid && x.userid == uid);
        if (p == null || name == null || !Covers(p, name) || p.usedcredits >= p.totalcredits) return null;
        p.usedcredits++;
        return p;
    }
    static object Subscription(Payment p) => new
    {
        packageId = p.packageid, packagename = p.packagename, price = p.price, credits = p.totalcredits, size = p.size,
        servicenames = p.servicenames, servicetype = p.servicetype, paymenttype = p.paymenttype, paymentdate = Day(p.paymentdate),
        totalcredits = p.totalcredits, usedcredits = p.usedcredits,
    };

    static void Map(WebApplication app, Store s)
    {
        // ---------------- auth (no token needed) ----------------
        var auth = app.MapGroup("/api/auth");

        // With a password (sign-in) the server checks it and keeps the count and the lock: a lock whose time
        // is up ends, a right password resets the count and lets getJWToken issue this user's token once, a
        // wrong one is counted and locks the account at passwordattemptcount. Without one (forgot password)
        // it only looks the user up.
        auth.MapPost("/getuserbyusername", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                var u = s.UserByEmail(Text(b, "username"));
                var password = Text(b, "password");
                if (u != null && !string.IsNullOrEmpty(password))
                {
                    if (u.aclockedat != null && u.aclockdiff >= u.useraccountlocktime * 60)
                    {
                        u.unsuccessfulattemptcount = 0; u.aclockedat = null; u.aclockreason = null; u.status = u.verified ? 1 : 0;
                    }
                    if (u.aclockedat == null && u.password != null && Store.Hash(password, u.passwordsalt) == u.password)
                    {
                        u.unsuccessfulattemptcount = 0;
                        c.Response.Cookies.Append("signin", s.NewSignIn(u.userid));
                    }
                    else if (u.aclockedat == null && ++u.unsuccessfulattemptcount >= u.passwordattemptcount)
                    {
                        u.aclockedat = DateTimeOffset.Now; u.status = 0; u.aclockreason = "You have reached unsuccessful password Attempt Count";
                    }
                }
                return Json(u == null ? Array.Empty<JsonNode>() : new[] { Public(u) });
            }
        });

        // The count and the lock are the server's (getuserbyusername): the client's copy changes nothing.
        auth.MapPost("/updatepasswordcount", () => Json(false));

        auth.MapPost("/registration", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                IResult Fail(string m) => Json(new { success = false, message = m, token = "", userId = 0, username = "" }, 400);
                int provider = Int(b, "providertype");
                string email = Text(b, "email")?.Trim(), name = Text(b, "username")?.Trim(), password = Text(b, "password");
                if (string.IsNullOrEmpty(email) || !EmailRule.IsMatch(email)) return Fail("Enter valid email address");
                var u = s.UserByEmail(email);
                if (provider == 2 || provider == 3)
                {
                    if (u != null && u.providertype == 1) return Fail("This email is registered with a password, sign in with your email and password");
                    if (u == null)
                    {
                        u = NewUser(s, email, string.IsNullOrEmpty(name) ? email : name, provider);
                        u.firstname = Text(b, "firstname"); u.lastname = Text(b, "lastname"); u.status = 1; u.verified = true;
                        s.Users.Add(u);
                    }
                    u.lastlogin = DateTimeOffset.Now;
                    return Json(new { success = true, message = "Signed in", token = s.NewToken(u.userid), userId = u.userid, username = u.username });
                }
                if (provider != 1) return Fail("Unknown sign-up type");
                if (u != null) return Fail("Email already exists");
                if (string.IsNullOrEmpty(name)) return Fail("Enter your name");
                if (password == null || !PasswordRule.IsMatch(password)) return Fail(PasswordHint);
                var code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
                u = NewUser(s, email, name, 1);
                u.passwordsalt = Store.Random(16);
                u.password = Store.Hash(password, u.passwordsalt);
                u.data = JsonSerializer.Serialize(new { userSecurityQuestions = (object)null, userVerification = new[] { new { createdOn = DateTime.Now.ToString(Inv), status = 0 } } });
                u.verificationnumber = code;
                s.Users.Add(u);
                s.Mail(email, $"your verification code is {code}");
                return Json(new { success = true, message = "Verification code sent to " + email, token = "", userId = u.userid, username = u.username });
            }
        });

        auth.MapGet("/getSecurityQuestions", () => Json(s.Catalogue.securityquestions.OrderBy(q => q.Seqno).ToList()));

        auth.MapPost("/sha256Encrypt", async (HttpContext c) =>
        {
            var b = await Body(c);
            var salt = Text(b, "passwordsalt");
            if (string.IsNullOrEmpty(salt)) salt = Store.Random(16);
            return Json(new Dictionary<string, string> { ["salt"] = salt, ["passwordHash"] = Store.Hash(Text(b, "password"), salt) });
        });

        // Issues a token only to the client whose password getuserbyusername has just found right.
        auth.MapGet("/getJWToken", (HttpContext c) =>
        {
            lock (s)
            {
                if (!s.SignIns.Remove(c.Request.Cookies["signin"] ?? "", out var uid)) return Results.StatusCode(401);
                return Json(new { token = s.NewToken(uid) });
            }
        });

        auth.MapGet("/checknativeappcode", (HttpContext c) =>
        {
            lock (s)
            {
                var u = s.UserByEmail(Query(c, "UserEmail"));
                var code = Query(c, "UserCode").Trim();
                if (u == null || u.providertype != 1 || code == "" || code != u.verificationnumber)
                    return Json(new { success = false, message = u == null ? "User not found" : "Invalid verification code", token = "", userid = 0, username = "" });
                u.verified = true;
                if (u.aclockedat == null) u.status = 1;
                u.lastlogin = DateTimeOffset.Now;
                return Json(new { success = true, message = "Account verified", token = s.NewToken(u.userid), userid = u.userid, username = u.username });
            }
        });

        // The page the mailed reset link opens.
        auth.MapGet("/resetpassword", (HttpContext c) =>
        {
            var t = Query(c, "token");
            lock (s)
                if (!s.ResetTokens.ContainsKey(t)) return Results.Content("This reset link is not valid.", "text/plain", null, 404);
            return Results.Content($"<html><body><form method=\"post\"><input type=\"hidden\" name=\"token\" value=\"{t}\">" +
                "New password: <input type=\"password\" name=\"password\"> <button>Set password</button></form></body></html>", "text/html");
        });
        auth.MapPost("/resetpassword", async (HttpContext c) =>
        {
            var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
            string t = form?["token"].ToString() ?? "", password = form?["password"].ToString() ?? "";
            lock (s)
            {
                if (!s.ResetTokens.TryGetValue(t, out var uid) || s.User(uid) is not User u)
                    return Results.Content("This reset link is not valid.", "text/plain", null, 404);
                if (!PasswordRule.IsMatch(password)) return Results.Content(PasswordHint, "text/plain", null, 400);
                s.ResetTokens.Remove(t);
                u.passwordsalt = Store.Random(16);
                u.password = Store.Hash(password, u.passwordsalt);
                u.unsuccessfulattemptcount = 0; u.aclockedat = null; u.aclockreason = null; u.status = u.verified ? 1 : 0;
                return Results.Content("Your password has been changed.", "text/plain");
            }
        });

        // The body holds the answers typed on the phone ([{QuestionId, Answer}]); at least two must be right.
        app.MapPost("/api/sendMail/resetpasswordnotification", async (HttpContext c) =>
        {
            JsonArray answers = null;
            try { answers = JsonNode.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync(), NodeOpts) as JsonArray; } catch { }
            lock (s)
            {
                var u = s.User(QueryInt(c, "UserId"));
                if (u == null || u.providertype != 1 || !Same(u.email, Query(c, "UserMailId").Trim())) return Json(new { success = false });
                var right = (answers ?? new JsonArray()).OfType<JsonObject>().Where(a => Answer(u, Int(a, "QuestionId")) is string saved && saved == Text(a, "Answer"))
                    .Select(a => Int(a, "QuestionId")).Distinct().Count();
                if (right < 2) return Json(new { success = false, message = "Please correctly answer atleast 2 question" });
                var t = Store.Random(16);
                s.ResetTokens[t] = u.userid;
                s.Mail(u.email, $"reset your password at {Api(c)}auth/resetpassword?token={t}");
                return Json(new { success = true });
            }
        });

        // ---------------- upload and the files it serves ----------------
        app.MapPost("/api/upload/mobileupload", async (HttpContext c) =>
        {
            IFormFile file = null;
            byte[] bytes = null;
            try { if (c.Request.HasFormContentType) file = (await c.Request.ReadFormAsync()).Files.GetFile("image"); } catch { }
            if (file != null) { using var ms = new MemoryStream(); await file.CopyToAsync(ms); bytes = ms.ToArray(); }
            lock (s)
            {
                IResult Fail(string m, int code) => Json(new { objAssets = (object)null, Success = "false", message = m }, code);
                int uid = QueryInt(c, "userid");
                if (!s.Tokens.TryGetValue(Query(c, "token"), out var owner) || (owner != 0 && owner != uid) || s.User(uid) == null)
                    return Fail("Not authorised", 401);
                if (bytes == null || bytes.Length == 0) return Fail("No file in part \"image\"", 400);
                var ext = Path.GetExtension(file.FileName).ToLowerInvariant();
                if (!Allowed.Contains(ext)) return Fail("Only pdf, jpg and png files are accepted", 400);
                var f = new UploadedFile
                {
                    uploadname = Guid.NewGuid().ToString("N") + ext, originalname = Path.GetFileName(file.FileName), extension = ext,
                    size = bytes.Length, filehash = Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant(), userid = uid,
                    uploadedon = DateTimeOffset.Now,
                };
                f.filerelativepath = uid + "/" + f.uploadname;
                bool exceed = s.UsedBytes(uid) + bytes.Length > s.TotalMB(uid) * 1048576;
                File.WriteAllBytes(Path.Combine(s.FilesDir, f.uploadname), bytes);
                s.Files.Add(f);
                return Json(new { objAssets = Asset(c, null, f, QueryInt(c, "type"), exceed), Success = "true" });
            }
        });

        app.MapGet("/api/files/{name}", (string name) =>
        {
            UploadedFile f;
            lock (s) f = s.Files.FirstOrDefault(x => x.uploadname == name);
            return f == null ? Results.NotFound() : Results.File(Path.Combine(s.FilesDir, f.uploadname), Mime(f.extension));
        });
        app.MapGet("/api/thumbnails/pdf.png", () => Results.Bytes(PdfThumb, "image/png"));

        // The link mailed by savesharedoument.
        app.MapGet("/api/share/{link}", (HttpContext c, string link) =>
        {
            lock (s)
            {
                var sh = s.Shares.FirstOrDefault(x => x.link == link);
                var d = sh == null ? null : s.Documents.FirstOrDefault(x => x.certificateid == sh.certificateid);
                var f = d == null ? null : FileOf(s, d);
                if (sh == null) return Results.NotFound();
                if (f == null || sh.docstatus == 0) return Results.Content("This link has expired or was revoked.", "text/plain", null, 410);
                if (sh.permissionstype == 3 && Query(c, "secretkey") != sh.secretkey) return Results.Content("A valid secretkey is required.", "text/plain", null, 403);
                if (sh.permissionstype == 1) sh.used = true;
                return Results.File(Path.Combine(s.FilesDir, f.uploadname), Mime(f.extension));
            }
        });

        // ---------------- dashboard (x-access-token required) ----------------
        var dash = app.MapGroup("/api/dashboard").AddEndpointFilter(async (ctx, next) =>
        {
            var t = ctx.HttpContext.Request.Headers["x-access-token"].ToString();
            bool ok;
            lock (s) ok = t != "" && s.Tokens.ContainsKey(t);
            return ok ? await next(ctx) : Results.StatusCode(401);
        });

        dash.MapPost("/changepassword", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                var u = s.User(Int(b, "userid"));
                var newPassword = Text(b, "newpassword") ?? "";
                if (u == null || u.password == null) return Json(new { success = false, message = "This account has no password to change" });
                if (Store.Hash(Text(b, "oldpassword"), u.passwordsalt) != u.password) return Json(new { success = false, message = "Old password is incorrect" });
                if (!PasswordRule.IsMatch(newPassword)) return Json(new { success = false, message = PasswordHint });
                u.passwordsalt = Store.Random(16);
                u.password = Store.Hash(newPassword, u.passwordsalt);
                return Json(new { success = true, message = "Password changed successfully" });
            }
        });

        dash.MapGet("/getsecurityquestion", (HttpContext c) =>
        {
            lock (s)
            {
                JsonNode data = null;
                try { data = JsonNode.Parse(s.User(QueryInt(c, "userid"))?.data ?? "null"); } catch { }
                return Json(new { Data = data, SecurityQuestion = s.Catalogue.securityquestions.OrderBy(q => q.Seqno).ToList() });
            }
        });

        dash.MapPost("/UpdateUserSecurityQuestion", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                var u = s.User(QueryInt(c, "userid"));
                var data = Text(b, "data");
                bool ok = false;
                try { ok = u != null && data != null && JsonNode.Parse(data) is null or JsonObject; } catch { }
                if (ok) u.data = data;
                return Json(new { success = ok, message = ok ? "Security questions updated" : "Invalid security questions" }, ok ? 200 : 400);
            }
        });

        dash.MapGet("/GetUserDetailsByUserId", (HttpContext c) =>
        {
            lock (s) { var u = s.User(QueryInt(c, "userid")); return u == null ? Results.NotFound() : Json(Public(u)); }
        });

        dash.MapPost("/updateUserAndContactDetails", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                var u = s.User(Int(b, "userid"));
                string email = Text(b, "email")?.Trim(), name = Text(b, "username")?.Trim();
                if (u == null || string.IsNullOrEmpty(name) || email == null || !EmailRule.IsMatch(email) || (s.UserByEmail(email) is User o && o != u))
                    return Json(false, 400);
                u.username = name; u.email = email; u.phone = Text(b, "phone"); u.address = Text(b, "address");
                return Json(true);
            }
        });

        dash.MapGet("/getfolderspace", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userid");
                double used = Math.Round(s.UsedBytes(uid) / 1048576.0, 2), total = s.TotalMB(uid);
                return Json(new { usedspace = used, totalspace = total, availablespace = Math.Round(Math.Max(0, total - used), 2) });
            }
        });

        // ---- documents ----
        dash.MapPost("/SaveUserDoument", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                int uid = Int(b, "userid"), type = Int(b, "type"), auth = Int(b, "authenticationtype");
                var name = Text(b, "certificatename")?.Trim();
                var uploadName = Text(First(b?["assets"]), "uploadname") ?? Text(b, "filename");
                var f = s.Files.FirstOrDefault(x => x.uploadname == uploadName && x.userid == uid);
                var folder = DocFolder(s, uid, type == 2 ? Text(b, "folderpath") : null);
                if (string.IsNullOrEmpty(name) || (type != 1 && type != 2) || f == null || folder == null
                    || s.Documents.Any(d => d.uploadname == uploadName) || Taken(s, uid, type, 0, name, Clean(folder)))
                    return Json(false, 400);
                var doc = new Document
                {
                    userid = uid, certificatename = name, issuer = Text(b, "issuer"), issueddate = Date(b, "issueddate"), expireddate = Text(b, "expireddate"),
                    type = type, authenticationtype = auth, folderpath = folder, folder = Full(uid, Clean(folder)), uploadname = uploadName,
                    createdon = DateTimeOffset.Now, updatedon = DateTimeOffset.Now,
                };
                if (type == 1)
                {
                    var p = UseCredit(s, uid, Int(b, "paymentid"), auth);
                    if (p == null) return Json(false, 400);
                    doc.paymentid = p.paymentid; doc.creditcount = p.usedcredits;
                }
                doc.certificateid = s.NextId("document");
                s.Documents.Add(doc);
                return Json(true);
            }
        });

        dash.MapPost("/updateuserdocument", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                int uid = Int(b, "userid");
                var d = Doc(s, uid, Int(b, "certificateid"));
                var name = Text(b, "certificatename")?.Trim();
                var fp = Text(b, "folderpath");
                var folder = d != null && d.type == 2 && !string.IsNullOrWhiteSpace(fp) ? DocFolder(s, uid, fp) : d?.folderpath;
                if (d == null || string.IsNullOrEmpty(name) || folder == null || Taken(s, uid, d.type, d.certificateid, name, Clean(folder)))
                    return Json(false, 400);
                d.certificatename = name; d.issuer = Text(b, "issuer"); d.issueddate = Date(b, "issueddate") ?? d.issueddate;
                d.expireddate = Text(b, "expireddate"); d.folderpath = folder; d.folder = Full(uid, Clean(folder)); d.updatedon = DateTimeOffset.Now;
                return Json(true);
            }
        });

        dash.MapPost("/movetowallet", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                int uid = Int(b, "userid"), auth = Int(b, "authenticationtype");
                if (auth < 1 || auth > 3) auth = 1;
                var d = Doc(s, uid, Int(b, "certificateid"));
                var name = Text(b, "certificatename")?.Trim();
                if (d == null || d.type != 2 || string.IsNullOrEmpty(name) || Taken(s, uid, 1, d.certificateid, name, Root)) return Json(false, 400);
                var p = UseCredit(s, uid, Int(b, "paymentid"), auth);
                if (p == null) return Json(false, 400);
                d.type = 1; d.authenticationtype = auth; d.certificatename = name; d.issuer = Text(b, "issuer");
                d.issueddate = Date(b, "issueddate") ?? d.issueddate; d.expireddate = Text(b, "expireddate");
                d.folderpath = Root + "\\"; d.folder = Full(uid, Root); d.paymentid = p.paymentid; d.creditcount = p.usedcredits;
                d.updatedon = DateTimeOffset.Now;
                return Json(true);
            }
        });

        dash.MapGet("/GetAssets", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userid"), type = QueryInt(c, "type");
                return Json(s.Documents.Where(d => d.userid == uid && (type == 0 || d.type == type)).OrderByDescending(d => d.updatedon)
                    .Select(d => Asset(c, d, FileOf(s, d))).ToList());
            }
        });

        dash.MapGet("/GetCertificatebyId", (HttpContext c) =>
        {
            lock (s)
            {
                var d = Doc(s, QueryInt(c, "userid"), QueryInt(c, "certificateid"));
                return Json(d == null ? Array.Empty<object>() : new[] { Asset(c, d, FileOf(s, d)) });
            }
        });

        dash.MapGet("/DeleteCertificatebyId", (HttpContext c) =>
        {
            lock (s)
            {
                var d = Doc(s, QueryInt(c, "userid"), QueryInt(c, "certificateid"));
                if (d != null) DeleteDoc(s, d);
                return Json(new { success = d != null });
            }
        });

        dash.MapGet("/certificatename", (HttpContext c) =>
        {
            lock (s)
            {
                var folder = Clean(Query(c, "folderpath"));
                return Json(Taken(s, QueryInt(c, "userid"), QueryInt(c, "fileType"), QueryInt(c, "certificateid"), Query(c, "certificatename").Trim(), folder == "" ? Root : folder));
            }
        });

        // ---- shares ----
        dash.MapPost("/savesharedoument", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                int uid = Int(b, "userid"), type = Int(b, "permissionstype");
                var d = Doc(s, uid, Int(b, "certificateid"));
                string to = Text(b, "sharewith")?.Trim(), key = Text(b, "secretkey");
                if (d == null || to == null || !EmailRule.IsMatch(to) || type < 1 || type > 3 || (type == 3 && string.IsNullOrWhiteSpace(key)))
                    return Json(0, 400);
                var sh = new Share
                {
                    shareid = s.NextId("share"), userid = uid, certificateid = d.certificateid, documentname = d.certificatename,
                    documentdate = Day(d.issueddate), sharewith = to, permissionstype = type, secretkey = type == 3 ? key : null,
                    expireson = type == 1 ? null : Date(b, "Date"), message = Text(b, "message"), shareddate = DateTimeOffset.Now, link = Store.Random(16),
                };
                s.Shares.Add(sh);
                s.Mail(to, $"{s.User(uid)?.username} shared \"{d.certificatename}\" with you: {Api(c)}share/{sh.link}"
                    + (type == 1 ? " (the link opens once)" : sh.expireson == null ? "" : $" (valid until {sh.expireson.Value.ToString("dd/MM/yyyy HH:mm", Inv)})")
                    + (type == 3 ? " - add ?secretkey=<the key you were given>" : "")
                    + (string.IsNullOrWhiteSpace(sh.message) ? "" : $". Message: {sh.message}"));
                return Json(sh.shareid);
            }
        });

        dash.MapGet("/getsharedocumenthistory", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userId");
                return Json(s.Shares.Where(x => x.userid == uid).OrderByDescending(x => x.shareid).Select(x => new
                {
                    shareid = x.shareid, documentid = x.certificateid, documentname = x.documentname, documentdate = x.documentdate,
                    sharetype = x.permissionstype, shareddate = Day(x.shareddate), docstatus = x.docstatus,
                }).ToList());
            }
        });

        dash.MapGet("/revokedocument", (HttpContext c) =>
        {
            lock (s)
            {
                var sh = s.Shares.FirstOrDefault(x => x.shareid == QueryInt(c, "shareId") && x.userid == QueryInt(c, "userId"));
                if (sh == null) return Results.NotFound();
                sh.revoked = true;
                return Json(new { success = true });
            }
        });

        // ---- folders ----
        dash.MapGet("/getfolders", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userid");
                var path = Query(c, "folderBackPath");
                if (string.IsNullOrWhiteSpace(path)) return Json(Listing(s, uid, Root));
                var rel = Dir(s, path, out var owner);
                return rel == null || (uid != 0 && owner != uid) ? Json(NoFolder(path)) : Json(Listing(s, owner, rel));
            }
        });

        dash.MapGet("/addfolder", (HttpContext c) =>
        {
            lock (s)
            {
                var rel = Dir(s, Query(c, "path"), out var uid);
                var name = Query(c, "folderName").Trim();
                if (rel == null) return Json(NoFolder(Query(c, "path")));
                if (name == "" || name.IndexOfAny(BadName) >= 0) return Json(Listing(s, uid, rel, false, "Enter a valid folder name"));
                if (FolderOf(s, uid, rel + "\\" + name) != null) return Json(Listing(s, uid, rel, true, $"A folder named {name} already exists"));
                s.Folders.Add(new Folder { userid = uid, path = rel + "\\" + name });
                return Json(Listing(s, uid, rel));
            }
        });

        dash.MapGet("/editfolder", (HttpContext c) =>
        {
            lock (s)
            {
                IResult Reply(bool ok, string reason) => Json(new { result = ok, reason });
                var old = Dir(s, Query(c, "path"), out var uid);
                if (old == null || Same(old, Root)) return Reply(false, "Folder not found");
                if (!ParseFull(Query(c, "newpath"), out var newUid, out var target) || newUid != uid) return Reply(false, "Invalid folder path");
                var parent = FolderOf(s, uid, Parent(target));
                var name = Name(target).Trim();
                if (parent == null) return Reply(false, "Folder not found");
                if (name == "" || name.IndexOfAny(BadName) >= 0) return Reply(false, "Enter a valid folder name");
                target = parent + "\\" + name;
                if (!Same(target, old) && Under(target, old)) return Reply(false, "A folder cannot be moved into itself");
                if (!Same(target, old) && FolderOf(s, uid, target) != null) return Reply(false, $"A folder named {name} already exists");
                foreach (var f in s.Folders.Where(f => f.userid == uid && Under(f.path, old))) f.path = target + f.path[old.Length..];
                foreach (var d in s.Documents.Where(d => d.userid == uid && Under(Clean(d.folderpath), old)))
                {
                    d.folderpath = target + Clean(d.folderpath)[old.Length..] + "\\";
                    d.folder = Full(uid, Clean(d.folderpath));
                }
                return Reply(true, "");
            }
        });

        dash.MapGet("/deletefolderpath", (HttpContext c) =>
        {
            lock (s)
            {
                var rel = Dir(s, Query(c, "path"), out var uid);
                if (rel == null || Same(rel, Root)) return Json(false);
                s.Folders.RemoveAll(f => f.userid == uid && Under(f.path, rel));
                foreach (var d in s.Documents.Where(d => d.userid == uid && Under(Clean(d.folderpath), rel)).ToList()) DeleteDoc(s, d);
                return Json(true);
            }
        });

        dash.MapGet("/getsubfolders", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userid");
                var fileType = Query(c, "filetype");
                if (fileType != "" && !Same(fileType, Root)) return Json(Array.Empty<object>());
                var paths = new[] { Root }.Concat(s.Folders.Where(f => f.userid == uid).Select(f => f.path).OrderBy(p => p, StringComparer.OrdinalIgnoreCase));
                return Json(paths.Select((p, i) => new { index = i, value = p, selvalue = p }).ToList());
            }
        });

        // ---- catalogue, payments, credits ----
        dash.MapGet("/validatepackage", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userId");
                var service = Query(c, "authenticationtype").Trim();
                var mine = s.Payments.Where(p => p.userid == uid && p.totalcredits > 0 && Covers(p, service)).OrderBy(p => p.paymentid).ToList();
                var p = mine.FirstOrDefault(x => x.usedcredits < x.totalcredits) ?? mine.LastOrDefault();
                return Json(new
                {
                    walletsize = (int?)p?.size, price = p?.price, packagename = p?.packagename, totalcredits = p?.totalcredits,
                    usedcredits = p?.usedcredits, paymentid = p?.paymentid, freeSize = Math.Round(s.TotalMB(uid) - s.UsedBytes(uid) / 1048576.0, 2),
                });
            }
        });

        dash.MapGet("/getservices", () => Json(s.Catalogue.services));
        dash.MapGet("/getonlinesubscriptions", () => Json(s.Catalogue.packages.Where(k => k.isavailableonline && k.packagestatus == 1).ToList()));
        dash.MapGet("/getusercoupondetailsbycode", (HttpContext c) =>
        {
            var code = Query(c, "code").Trim();
            return Json(s.Catalogue.coupons.Where(k => code != "" && Same(k.couponcode, code) && k.status == 1
                && (k.expiredat == null || k.expiredat > DateTime.Now)).ToList());
        });

        dash.MapPost("/addpaymentdetails", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (s)
            {
                var u = s.User(Int(b, "userid"));
                int type = Int(b, "paymenttype"), packageId = Int(b, "packageid"), serviceId = Int(b, "serviceid");
                if (u == null || type < 1 || type > 4) return Json(0, 400);
                var p = new Payment { userid = u.userid, paymenttype = type, price = Number(b, "price"), paymentdate = DateTimeOffset.Now };
                if (packageId > 0)
                {
                    var k = s.Catalogue.packages.FirstOrDefault(x => x.packageId == packageId && x.isavailableonline && x.packagestatus == 1);
                    if (k == null) return Json(0, 400);
                    p.packageid = k.packageId; p.packagename = k.packagename; p.servicenames = k.servicenames;
                    p.servicetype = k.servicetype; p.size = k.size; p.totalcredits = k.credits ?? 0;
                }
                else
                {
                    var sv = s.Catalogue.services.FirstOrDefault(x => x.serviceid == serviceId);
                    if (sv == null) return Json(0, 400);
                    p.serviceid = sv.serviceid; p.packagename = sv.label; p.servicenames = sv.servicename;
                    p.servicetype = sv.servicetype; p.size = sv.size; p.totalcredits = sv.servicetype == 2 ? 0 : 1;
                }
                p.paymentid = s.NextId("payment");
                s.Payments.Add(p);
                return Json(p.paymentid);
            }
        });

        dash.MapGet("/getusersubscriptions", (HttpContext c) =>
        {
            lock (s) { int uid = QueryInt(c, "UserId"); return Json(s.Payments.Where(p => p.userid == uid).OrderBy(p => p.paymentid).Select(Subscription).ToList()); }
        });

        dash.MapGet("/getcredithistory", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userId");
                var mine = s.Payments.Where(p => p.userid == uid && p.totalcredits > 0).OrderBy(p => p.paymentid).ToList();
                return Json(new
                {
                    lstactivecredits = mine.Where(p => p.usedcredits < p.totalcredits).Select(Subscription).ToList(),
                    lstusedcredits = mine.Where(p => p.usedcredits >= p.totalcredits).Select(Subscription).ToList(),
                });
            }
        });

        dash.MapGet("/getdocumenthistory", (HttpContext c) =>
        {
            lock (s)
            {
                int uid = QueryInt(c, "userId");
                var rows = s.Documents.Where(d => d.userid == uid).OrderBy(d => d.createdon).Select(d =>
                {
                    var p = s.Payments.FirstOrDefault(x => x.paymentid == d.paymentid);
                    return new { documentid = d.certificateid, documentname = d.certificatename, paymentid = p?.paymentid ?? 0,
                        packagename = p?.packagename, paymentdate = Day(p?.paymentdate) };
                }).ToList();
                return Json(rows.Count == 0 ? null : rows);   // the client reads null as "no history"
            }
        });
    }
}
