/*
 * Wraps the app's calls to a REST back end. Each public method builds a URL from BaseUrl plus a
 * route and query string, sends a GET or a JSON POST through one shared HttpClient, and turns the
 * response body into a model, dictionary, bool or int with Json.NET. Most dashboard methods first
 * replace the x-access-token default header with App.AccessToken, so that header stays on the
 * shared client and is also sent by later calls that never set it. Failures are caught inside each
 * method. Most report the exception to App Center Crashes with page and region properties and
 * return an empty or default result, while a few return null or false without reporting.
 * UploadFile alone builds its own short-lived HttpClient and a multipart body.
 */
using Cytanix.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Cytanix.Services
{
    /// <summary>
    /// Implements IServiceBase over the single HttpClient created in the constructor. The token and
    /// the two custom encoding headers are written into that client's DefaultRequestHeaders rather
    /// than onto each request. So whatever one call leaves there is sent by every later call on the
    /// same instance, including the auth calls that never touch headers themselves.
    /// </summary>
    public class ServiceBase:IServiceBase
    {
        /// <summary>
        /// Evaluated on every access, so the next call picks up a change to the API_BASE_URL
        /// environment variable; when the variable is unset, the built-in default is used. Every
        /// route is appended by plain string concatenation, so the value must end with a slash: a
        /// base ending in "/api" plus "auth/registration" would yield ".../apiauth/registration".
        /// </summary>
        private static string BaseUrl => Environment.GetEnvironmentVariable("API_BASE_URL") ?? "https://portal-dev.example/api/";
        /// <summary>
        /// Used by every method except UploadFile. It is a public settable property, so a caller
        /// can swap in another client, and the methods then add and remove default headers on that
        /// replacement instead.
        /// </summary>
        public HttpClient _client { get; set; }
        public ServiceBase()
        {
            // Created once per instance and never disposed in this class; it lives as long as the
            // service object that owns it.
            _client = new HttpClient();
        }
        public void Initialize()
        {
        }
        #region SignIn
        /// <summary>
        /// Exsiting user or not
        /// </summary>
        public async Task<List<UserRegistrationModel>> IsExistingUser(string UserName, string Password)
        {
            // The empty list is returned both when the body is blank and when anything throws. So
            // from the result alone a caller cannot tell "no matching user" apart from a network
            // or parse failure.
            var userRegistrationModel = new List<UserRegistrationModel>();
            try
            {
                // All auth routes in this class carry the pageaccess=access query, as does the
                // reset-mail route. The dashboard routes, apart from addpaymentdetails, send the
                // x-access-token header instead.
                var _url = string.Concat(BaseUrl, "auth/getuserbyusername", "?pageaccess=access");
                // The credentials go out as an anonymous object, so the JSON property names are
                // exactly the lowercase username and password.
                var content = new StringContent(JsonConvert.SerializeObject(new { username = UserName, password = Password }), Encoding.UTF8, "application/json");
                // PostAsync does not throw on an error status such as 401 or 500. That response's
                // body is still read and parsed, and only a body that cannot be read as a JSON
                // array of users ends in the catch.
                var result = await _client.PostAsync(_url, content).ConfigureAwait(false);
                var response = await result.Content.ReadAsStringAsync();
                if (!string.IsNullOrWhiteSpace(response))
                {
                    // A body that is the JSON literal null deserializes to null, and that null is
                    // returned as is instead of the empty list.
                    userRegistrationModel = JsonConvert.DeserializeObject<List<UserRegistrationModel>>(response);
                }
                return userRegistrationModel;
            }
            catch (Exception ex)
            {
                // These properties are attached to the App Center error report. Here the keys end
                // in a colon, so a filter on the region for this method must match "Region:"
                // rather than "Region".
                var errorDict = new Dictionary<string, string> { { "Page:", "ServiceBase" }, { "Region:", "Login" } };
                Crashes.TrackError(ex, errorDict);
                return userRegistrationModel;
            }
        }
        /// <summary>
        /// Update Password Count
        /// </summary>
        public async Task<bool> UpdatePasswordCount(UserRegistrationModel userRegistrationModel)
        {
            bool isSuccess = false;
            try
            {
                // Posts the complete user model serialized with Json.NET's default settings, so
                // every public property is sent, null ones included.
                var _url = BaseUrl + "auth/updatepasswordcount?pageaccess=access"; 
                var content = new StringContent(JsonConvert.SerializeObject(userRegistrationModel), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(_url, content).ConfigureAwait(false);
                var response = await result.Content.ReadAsStringAsync();
                // The body must be a bare JSON true or false. Anything that cannot be read as a
                // boolean throws, and the catch turns it into false.
                isSuccess = JsonConvert.DeserializeObject<bool>(response);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "UpdatePasswordCount" } };
                Crashes.TrackError(ex, errorDict);
            }
            return isSuccess;
        }
        #endregion

        #region SignUp
        public async Task<Dictionary<string, string>> SaveUserInfo(UserRegistrationModel userRegistrationModel)
        {
            // Unlike most methods here, the starting value is null. A failed request therefore
            // returns null rather than an empty dictionary, and callers must check for null before
            // reading keys.
            Dictionary<string, string> registrationResult = null;
            try
            {               
                // Registration uses the same pageaccess query as the sign-in routes and sends no
                // token step of its own.
                var addurl = BaseUrl + "auth/registration?pageaccess=access";
                var content = new StringContent(JsonConvert.SerializeObject(userRegistrationModel), Encoding.UTF8, "application/json");                
                var result = await _client.PostAsync(addurl, content).ConfigureAwait(false);                
                var response = await result.Content.ReadAsStringAsync();                
                // The response is expected to be a flat JSON object. Numbers and booleans are
                // converted to strings, but a nested object or array value makes deserialization
                // throw, which leaves the result null.
                registrationResult = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
               
            }
            catch(Exception ex)
            {
               
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "SignUp" } };
                Crashes.TrackError(ex, errorDict);
            }
            return registrationResult;
        }

        /// <summary>
        /// Get list of Security questions
        /// </summary>
        public List<SecurityQuestions> GetSecurityQuestions(int UserId)
        {
            var securityQuestions = new List<SecurityQuestions>();
            try
            {
                // This method is synchronous: the caller's thread waits at the Result call below
                // until the GET finishes.
                var _url = string.Concat(BaseUrl, "auth/getSecurityQuestions", "?pageaccess=access");
                // Remove comes before Add because HttpHeaders.Add appends another value to an
                // existing header rather than replacing it; without the Remove, each call would
                // add one more copy. These two custom headers then stay on the shared client and
                // go out with every later request, GET or POST.
                _client.DefaultRequestHeaders.Remove("EncodingCharSet");
                _client.DefaultRequestHeaders.Remove("ContentType");
                // The header value is the literal text shown. "ContentType" is a custom header
                // name, separate from the standard Content-Type that StringContent sets on POST
                // bodies.
                _client.DefaultRequestHeaders.Add("EncodingCharSet", "Encoding.UTF8");
                _client.DefaultRequestHeaders.Add("ContentType", "application/json");
                // Waiting on Result wraps any failure in an AggregateException, which the catch
                // below still handles because it catches Exception. GetStringAsync throws for a
                // non-success status code, so an error status ends with the empty list.
                var response =  _client.GetStringAsync(_url).Result;
                if (!string.IsNullOrWhiteSpace(response))
                {
                    securityQuestions = JsonConvert.DeserializeObject<List<SecurityQuestions>>(response);
                }
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "GetSecurityQuestion" }};
                Crashes.TrackError(ex, errorDict);
            }
            return securityQuestions;
        }

        /// <summary>
        /// Get Password Hash
        /// </summary>
        public async Task<Dictionary<string, string>> GetPasswordHash(string Password, string PasswordSalt)
        {
            // On a blank body or any failure the empty dictionary comes back, so callers should
            // test for the keys they need rather than for null.
            Dictionary<string, string> KeyValues = new Dictionary<string, string> { };
            try
            {
                var _Url= BaseUrl + "auth/sha256Encrypt" + "?pageaccess=access";
                // Sends the password and the salt as the lowercase properties password and
                // passwordsalt. The reply is read as a string-to-string dictionary whose keys the
                // server chooses.
                var content = new StringContent(JsonConvert.SerializeObject(new { password = Password, passwordsalt = PasswordSalt }), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(_Url, content).ConfigureAwait(false);
                var response = await result.Content.ReadAsStringAsync();
                if (!string.IsNullOrWhiteSpace(response))
                {
                    KeyValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                }
                return KeyValues;
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "GetPasswordSalt" } };
                Crashes.TrackError(ex, errorDict);
                return KeyValues;
            }
        }

        /// <summary>
        /// Get Access Token
        /// </summary>
        public async Task<Dictionary<string, string>> GetAccessToken()
        {
            Dictionary<string, string> AccessDict = new Dictionary<string, string>();
            try
            {
                // A plain GET with no body. This method only returns the parsed dictionary; it
                // does not write App.AccessToken, which the dashboard methods read for their
                // header.
                var _Url = BaseUrl + "auth/getJWToken" + "?pageaccess=access";
                // GetStringAsync throws on a non-success status, so a rejected request reaches the
                // catch and yields the empty dictionary.
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    AccessDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                }
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "GetAccessToke" } };
                Crashes.TrackError(ex, errorDict);
            }
            return AccessDict;
        }
             
         #endregion

        #region ChangePassword
       
        /// <summary>
        /// Change Password
        /// </summary>
        public async Task<Dictionary<string,string>> ChangePassword(string OldPasswod,string NewPassword)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                // Same token step as the dashboard methods: the old value is removed first so the
                // header never carries two tokens. When App.AccessToken is null, empty or
                // whitespace, the request goes out with no token at all.
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var _Url = BaseUrl + "dashboard/changepassword";
                // The user id comes from App.UserId, not from a parameter, so App.UserId must
                // already hold the signed-in user's id when this is called.
                var content = new StringContent(JsonConvert.SerializeObject(new { userid = App.UserId, oldpassword = OldPasswod, newpassword = NewPassword }), Encoding.UTF8, "application/json");
                var changeResult = await _client.PostAsync(_Url, content).ConfigureAwait(false);
                var response = await changeResult.Content.ReadAsStringAsync();
                if (!string.IsNullOrWhiteSpace(response))
                {
                    // The dictionary keys are whatever the server returns. A blank body leaves the
                    // empty dictionary from the start of the method.
                    result = JsonConvert.DeserializeObject<Dictionary<string,string>>(response);
                }
            }
            catch(Exception e)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "ServiceBase", "ChangePassword" } };
                Crashes.TrackError(e, ErrorDict);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Sends one file as multipart form data and returns the server's description of the stored
        /// asset, or null on any failure.
        /// </summary>
        public async Task<AssetsDto> UploadFile(Stream file, string FileName)
        {
            // Stays null when the request throws, when the body is not valid AssetsDto JSON, or
            // when the body is the JSON literal null.
            AssetsDto assetsDto = null;
            try
            {


                // StreamContent reads the caller's stream from its current position. The stream is
                // disposed along with the multipart content at the end of the using block, so the
                // caller must not reuse it afterwards.
                StreamContent streamContent = new StreamContent(file);
                // Both the form field name and the file name are set to FileName, so the part
                // arrives under the file's own name.
                streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { FileName = FileName, Name = FileName };
               
                    // The part is always labelled application/pdf, whatever the stream actually
                    // contains.
                    streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                // A separate client is used here, so none of _client's default headers are sent,
                // x-access-token included. The token travels in the query string instead, and this
                // client is disposed as soon as the request completes.
                using (HttpClient client = new HttpClient())
                using (MultipartFormDataContent content = new MultipartFormDataContent())
                {
                    content.Add(streamContent);
                    // The relative request URI is resolved against BaseAddress. The trailing slash
                    // on BaseUrl is what keeps its last segment: ".../api/" plus
                    // "upload/fileUpload?..." gives ".../api/upload/fileUpload?...", while without
                    // the slash "api" would be replaced.
                    client.BaseAddress = new Uri(BaseUrl);
                    // string.Concat turns App.UserId and the literal 2 into text. The token is
                    // inserted into the query exactly as App.AccessToken holds it.
                    var requestUri = string.Concat("upload/fileUpload", "?token=", App.AccessToken, "&userid=", App.UserId, "&type=", 2);
                    // The status code is not checked; the body of any response is read and parsed.
                    // The response object is disposed once its body has been read.
                    using (var response = await client.PostAsync(requestUri, content))
                    {
                        var result = await response.Content.ReadAsStringAsync();
                        assetsDto = JsonConvert.DeserializeObject<AssetsDto>(result);
                    }
                }

            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "ServiceBase", "UploadFile" } };
                Crashes.TrackError(ex, ErrorDict);
            }

            return assetsDto;
        }
        /// <summary>
        /// Save Document
        /// </summary>
        public async Task<bool> SaveDocument(CertificatesDto certificatesDto)
        {
            // This token step sits outside the try block, unlike in most methods. An exception
            // thrown while setting the header therefore propagates to the caller instead of
            // becoming false.
            _client.DefaultRequestHeaders.Remove("x-access-token");
            if (!string.IsNullOrWhiteSpace(App.AccessToken))
            {
                _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
            }
            bool isSuccess = false;
            try
            {
                string url =string.Empty;
                // A certificateid of 0 marks a new document. For example, 0 posts to
                // SaveUserDoument, while any other value such as 42 posts the same JSON body to
                // updateuserdocument.
                if (certificatesDto.certificateid == 0)
                {
                     url = BaseUrl + "dashboard/SaveUserDoument";
                }
                else
                {
                    url = BaseUrl + "dashboard/updateuserdocument";
                }
               
                var content = new StringContent(JsonConvert.SerializeObject(certificatesDto), Encoding.UTF8, "application/json");
                // This await has no ConfigureAwait(false), unlike the read that follows, so its
                // continuation resumes on the caller's synchronization context if there is one.
                var result = await _client.PostAsync(url, content);
                var response = await result.Content.ReadAsStringAsync().ConfigureAwait(false);

                // The server's reply must be a bare JSON boolean; anything else throws and is
                // reported, leaving false.
                isSuccess = JsonConvert.DeserializeObject<bool>(response);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "SaveDocumnet" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return isSuccess;
        }


        /// <summary>
        /// Get List of All Assets
        /// </summary>
        public async Task<List<AssetsDto>> GetListOfAssets(int userid, int type, int role)
        {
            var lstAssets = new List<AssetsDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The integers are appended by concatenation, so userid 5, type 1 and role 2 give
                // "?userid=5&type=1&role=2".
                var _Url = BaseUrl + "dashboard/GetAssets" + "?userid=" + userid + "&type=" + type + "&role=" + role;
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (response != null)
                {
                    // A JSON null body replaces the empty list with null, which is returned as is.
                    lstAssets = JsonConvert.DeserializeObject<List<AssetsDto>>(response);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetAssets" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return lstAssets;
        }

        /// <summary>
        /// Get Certificate by Id
        /// </summary>
        public List<AssetsDto> GetAssetById(int userid, int certificateId)
        {
            var lstAssets = new List<AssetsDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var _Url = BaseUrl + "dashboard/GetCertificatebyId" + "?userid=" + userid + "&certificateid=" + certificateId;
                // Synchronous like GetSecurityQuestions: Result blocks the calling thread, and
                // failures arrive wrapped in AggregateException, which the catch below handles.
                var response = _client.GetStringAsync(_Url).Result;
                if (response != null)
                {
                    lstAssets = JsonConvert.DeserializeObject<List<AssetsDto>>(response);
                }

            }
            catch (Exception ex)
            {
                // The certificate id is appended straight onto the region text, so id 17 is
                // reported as "GetCertificateDetailsById17".
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetCertificateDetailsById" + certificateId } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return lstAssets;
        }

        /// <summary>
        /// Delete Asset by Id
        /// </summary>
        public async Task<Dictionary<string, string>> DeleteAssetById(int userid, int certificateId)
        {
            var response = new Dictionary<string, string>();
            try
            {
               
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // Deletion is requested with a GET, so both ids travel only in the query string.
                // The reply is parsed as a string dictionary whose keys the server sets.
                var _Url = BaseUrl + "dashboard/DeleteCertificatebyId" + "?userid=" + userid + "&certificateid=" + certificateId;
                var stringResponse = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    response = JsonConvert.DeserializeObject<Dictionary<string,string>>(stringResponse);
                }

            }
            catch (Exception ex)
            {
                // As in GetAssetById, the id is glued onto the region text, for example
                // "DeleteCertificateById17".
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "DeleteCertificateById" + certificateId } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Share Via Mail
        /// </summary>
        public async Task<int> ShareViaEmail(ShareDocumentDto shareDocumentDto)
        {
            // 0 is returned when the request fails and also whenever the server's body is 0, so 0
            // alone does not separate the two cases.
            var response = 0;
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/savesharedoument";
                var content = new StringContent(JsonConvert.SerializeObject(shareDocumentDto), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(url, content).ConfigureAwait(false);
                var stringResponse = await result.Content.ReadAsStringAsync();
                // The body must be a JSON integer; a non-numeric reply throws, and the reported
                // result stays 0.
                response = JsonConvert.DeserializeObject<int>(stringResponse);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "ShareViaEmail" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Get Space Details
        /// </summary>
        public Dictionary<string, string> GetSpaceDetails(int userid)
        {
            var response = new Dictionary<string, string>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getfolderspace" + "?userid=" + userid;
                // Another blocking call: the thread waits here for the GET to finish.
                var stringResponse = _client.GetStringAsync(url).Result;                
                if (stringResponse != null)
                {
                    response = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringResponse);
                }
            }
            catch (Exception ex)
            {
                // The user id is appended after a hyphen, so user 5 is reported as
                // "GetSpaceDetails-5".
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetSpaceDetails-" + userid } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Get User details By Id
        /// </summary>
        public UserRegistrationModel GetUserDetailsByID(int userid)
        {
            // On failure this returns a new UserRegistrationModel with every field at its default
            // value, not null. A JSON null body, however, does yield null.
            var userDetails = new UserRegistrationModel();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/GetUserDetailsByUserId" + "?userid=" + userid;
                // Waits synchronously, and a non-success status throws inside GetStringAsync, so
                // an error status returns the default model.
                var stringResponse = _client.GetStringAsync(url).Result;
                if (stringResponse != null)
                {
                    userDetails = JsonConvert.DeserializeObject<UserRegistrationModel>(stringResponse);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetUserDetailsById -" + userid } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return userDetails;
        }

        /// <summary>
        /// Update User Details
        /// </summary>
        public async Task<bool> UpdateUserDetails(UserRegistrationModel userRegistrationModel)
        {
            bool isSuccess = false;
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The whole model is posted, so every public property of UserRegistrationModel,
                // including nulls, reaches the server.
                var url= BaseUrl + "dashboard/updateUserAndContactDetails";
                var content = new StringContent(JsonConvert.SerializeObject(userRegistrationModel), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(url, content);
                var stringResponse = await result.Content.ReadAsStringAsync();               
                // The body must be a JSON boolean. Any other shape throws and is reported, leaving
                // the result false.
                isSuccess = JsonConvert.DeserializeObject<bool>(stringResponse);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "UpdateUserDetails" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return isSuccess;
        }

        /// <summary>
        /// Update Security Question and Answer
        /// </summary>
        public async Task<Dictionary<string, string>> UpdateSecurityQuestion(int UserId, ViewModels.sample data)
        {
            Dictionary<string, string> response = new Dictionary<string, string>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The user id goes in the query string, while the data object is serialized as it
                // stands into the JSON body.
                var url = BaseUrl + "dashboard/UpdateUserSecurityQuestion" + "?userid=" + UserId;
                var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(url, content);
                var stringResponse = await result.Content.ReadAsStringAsync();
                // Parsed without a blank-body check; a body that is not a flat JSON object throws,
                // and the empty dictionary is returned after reporting.
                response = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringResponse);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "UpdateSecurityQuestion-" + UserId } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Validation VerificationCode
        /// </summary>
        public async Task<Dictionary<string,string>> ValidateVerificationCode(string Email, string VertificationCode)
        {
            Dictionary<string, string> response = new Dictionary<string, string>();
            try
            {               
                // No token step here. The shared client still sends whatever x-access-token an
                // earlier call left, and the email and code are placed in the query as given.
                var url = BaseUrl + "auth/checknativeappcode" + "?UserEmail=" + Email + "&UserCode=" + VertificationCode + "&pageaccess=access";
                var stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    response = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringResponse);
                }
            }
            catch (Exception ex)
            {
                // The reported region text carries the email address appended after a hyphen.
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "validationVerificationCode-" + Email } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Get Security Question
        /// </summary>
        public GetSecurityQuestion GetSecurityQuestionsByUserId(int UserId)
        {
            var securityQuestions = new GetSecurityQuestion();
            try
            {
                // The token header is set first, and then the two encoding headers go through the
                // same remove-then-add step as in GetSecurityQuestions, keeping each header to a
                // single value.
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var _url = BaseUrl + "dashboard/getsecurityquestion" + "?userid=" + UserId;
                _client.DefaultRequestHeaders.Remove("EncodingCharSet");
                _client.DefaultRequestHeaders.Remove("ContentType");
                _client.DefaultRequestHeaders.Add("EncodingCharSet", "Encoding.UTF8");
                _client.DefaultRequestHeaders.Add("ContentType", "application/json");
                // The thread blocks until the reply arrives. A blank body keeps the empty
                // GetSecurityQuestion created above.
                var response = _client.GetStringAsync(_url).Result;
                if (!string.IsNullOrWhiteSpace(response))
                {
                    securityQuestions = JsonConvert.DeserializeObject<GetSecurityQuestion>(response);
                }
            }
            catch (Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "GetSecurityQuestion" } };
                Crashes.TrackError(ex, errorDict);
            }
            return securityQuestions;
        }

        /// <summary>
        /// Get Folders for My Files List
        /// </summary>
        public async Task<FoldersList> GetFolders(int UserId,string Path)
        {
            var lstFolders = new FoldersList();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // A null Path becomes empty text before escaping, so the root listing is requested
                // with an empty folderBackPath. Escaping turns a path such as "MyFiles\Docs" into
                // "MyFiles%5CDocs".
                var _Url = BaseUrl + "dashboard/getfolders" + "?userid=" + UserId + "&folderBackPath=" + Uri.EscapeDataString(Path ?? "");
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    // A blank body leaves the empty FoldersList from the start of the method.
                    lstFolders = JsonConvert.DeserializeObject<FoldersList>(response);
                }
            }
            catch(Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetFolder For MyFiles" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return lstFolders;
        }

        /// <summary>
        /// Save Folders
        /// </summary>
        public async Task<FoldersList> SaveFolders(string Path, string FolderName)
        {
            var lstFolderList = new FoldersList();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // No user id is sent here; the folder is identified only by Path and FolderName.
                // Uri.EscapeDataString throws ArgumentNullException on null, so a null Path or
                // FolderName ends in the catch and returns an empty FoldersList.
                var _Url = BaseUrl + "dashboard/addfolder" + "?path=" + Uri.EscapeDataString(Path) + "&folderName=" + Uri.EscapeDataString(FolderName);
                // Folder creation is requested with a GET. The reply is the resulting folder list,
                // not a success flag.
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    lstFolderList = JsonConvert.DeserializeObject<FoldersList>(response);
                }
            }
            catch(Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "SaveFolder" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return lstFolderList;
        }


        /// <summary>
        ///Get Subfolders
        /// </summary>
        public async Task<List<SubFolder>> GetSubFolders(int UserId,string FileType)
        {
            var lstSubFolder = new List<SubFolder>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The FileType text is placed in the query exactly as given, after the user id.
                var _Url = BaseUrl + "dashboard/getsubfolders" + "?userid=" + UserId + "&filetype=" + FileType;
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    lstSubFolder = JsonConvert.DeserializeObject<List<SubFolder>>(response);
                }
            }
            catch(Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetSubFolders" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return lstSubFolder;
        }
      
        /// <summary>
        /// Forgot Password
        /// </summary>
        public async Task<Dictionary<string,string>> ForgotPassword(int UserId,string UserMailId, List<Answers> answers)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            try
            {
                // Sent without a token step, like the other sign-in routes: the id and mail
                // address go in the query, and the answers list is the JSON body.
                var _Url = BaseUrl + "sendMail/resetpasswordnotification" + "?UserId=" + UserId + "&UserMailId=" + UserMailId + "&pageaccess=access";
                var content = new StringContent(JsonConvert.SerializeObject(answers), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(_Url, content).ConfigureAwait(false);
                var response = await result.Content.ReadAsStringAsync();
                if (response != null)
                {
                    // The reply's keys are server-defined. On failure the empty dictionary created
                    // above is returned.
                    dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                }
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region:", "ForgotPassword Email" } };
                Crashes.TrackError(ex, errorDict);
            }
            return dict;
        }

        /// <summary>
        /// Delete Folder
        /// </summary>
        public async Task<bool> DeleteFolder(string path)
        {
            bool isSuccess = false;
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The path is escaped, so a null path throws ArgumentNullException inside the try,
                // is reported, and the method returns false.
                var _Url = BaseUrl + "dashboard/deletefolderpath" + "?path=" + Uri.EscapeDataString(path) ;
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (response != null)
                {
                    // The server's bare boolean decides the result; any non-boolean body throws
                    // and leaves false.
                    isSuccess = JsonConvert.DeserializeObject<bool>(response);
                }
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "DeleteFolder" } };
                Crashes.TrackError(ex, errorDict);
            }
            return isSuccess;
        }

        /// <summary>
        /// Edit or Update Folder
        /// </summary>
        public async Task<Dictionary<string, string>> EditFolderPath(string path,string Newpath)
        {
            Dictionary<string, string> dictFolder = new Dictionary<string, string>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The new path comes first in the query, then the current path, and both are
                // escaped. Null in either one throws, is reported, and returns the empty
                // dictionary.
                var _Url = BaseUrl + "dashboard/editfolder" + "?newpath=" + Uri.EscapeDataString(Newpath) + "&path=" + Uri.EscapeDataString(path);
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (response != null)
                {
                    dictFolder=JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "EditFolder" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return dictFolder;
        }

        /// <summary>
        /// Validate Certificate Name
        /// </summary>
        public async Task<bool> VerifyCertificateName(int userid, string CertificateName, int FileType, int CertificateId, string FolderPath)
        {
            bool IsSuccess = false;
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The root folder value is "MyFiles" followed by a single backslash. It is mapped
                // to null, which is then escaped as empty text, so the root and a null FolderPath
                // are sent the same way: folderpath= with nothing after it.
                if (FolderPath == "MyFiles\\")
                {
                    FolderPath = null;
                }
                // Example: userid 3, name "a b", FileType 1, id 0 and FolderPath "MyFiles\" give
                // "?userid=3&certificatename=a%20b&fileType=1&certificateid=0&folderpath=". A null
                // name becomes empty text rather than throwing.
                var _Url=BaseUrl+"dashboard/certificatename"+"?userid="+userid+"&certificatename="+Uri.EscapeDataString(CertificateName ?? "")+"&fileType="+FileType+"&certificateid="+CertificateId+"&folderpath="+Uri.EscapeDataString(FolderPath ?? "");
                var response = await _client.GetStringAsync(_Url).ConfigureAwait(false);
                if (response != null)
                {
                    // The meaning of true is set by the server. This method only relays the parsed
                    // bool, with false whenever the request or parsing fails.
                    IsSuccess = JsonConvert.DeserializeObject<bool>(response);
                }
                else
                {
                    IsSuccess = false;
                }
            }
            catch(Exception ex)
            {
                var errorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "CheckCertificateName" } };
                Crashes.TrackError(ex, errorDict);
            }
            return IsSuccess;
        }

        /// <summary>
        /// Get Subscriptions
        /// </summary>
        public async Task<ObservableCollection<SubscriptionDto>> GetSubscriptions()
        {
            // On success the collection is returned; on failure the catch reports and returns null
            // instead of this empty collection, so callers must check for null.
            ObservableCollection<SubscriptionDto> servicesDto = new ObservableCollection<SubscriptionDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // Sent with the shared token header but with no query values.
                var url = BaseUrl + "dashboard/getonlinesubscriptions";
                var stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    servicesDto = JsonConvert.DeserializeObject<ObservableCollection<SubscriptionDto>>(stringResponse);
                }
                return servicesDto;
            }
            catch(Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetSubscriptions" } };
                Crashes.TrackError(ex, ErrorDict);
                // Null here, unlike the empty-value returns of most methods in this class.
                return null;
            }
        }

        /// <summary>
        /// Save Payment Details
        /// </summary>
        public async Task<int> SavePayment(PaymentDto paymentDto)
        {
            int Id = 0;
            try
            {
                // No token step here. The request carries whatever x-access-token header an
                // earlier call left on the shared client, or none if no such call has run.
                var _Url = BaseUrl + "dashboard/addpaymentdetails";
                var content = new StringContent(JsonConvert.SerializeObject(paymentDto), Encoding.UTF8, "application/json");
                var addPayResult = await _client.PostAsync(_Url, content).ConfigureAwait(false);
                var response = await addPayResult.Content.ReadAsStringAsync();
                // The body must be a JSON integer. The returned number is whatever the server
                // sends, and 0 when the request or parsing fails.
                Id = JsonConvert.DeserializeObject<int>(response);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "SavePaymentDetails" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return Id;
        }

        /// <summary>
        /// Validate Package
        /// </summary>
        public PackageValidationResponseDto ValidatePackage(int UserId,string AuthenticationType)
        {
            // On failure a new, empty PackageValidationResponseDto is returned, not null.
            var response = new PackageValidationResponseDto();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var _Url= BaseUrl + "dashboard/validatepackage" + "?userId=" + UserId + "&authenticationtype=" + AuthenticationType;
                // Synchronous: the caller's thread waits here. The authentication type string is
                // placed in the query as given.
                var stringResponse = _client.GetStringAsync(_Url).Result;
                if (stringResponse != null)
                {
                    response = JsonConvert.DeserializeObject<PackageValidationResponseDto>(stringResponse);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "ValidatePackage" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return response;
        }

        /// <summary>
        /// Get Services
        /// </summary>
        public async Task<List<ServiceDto>> GetServices()
        {
            var services = new List<ServiceDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getservices";
                var stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    // A JSON null body replaces the empty list with null; otherwise the list holds
                    // the server's services.
                    services= JsonConvert.DeserializeObject<List<ServiceDto>>(stringResponse);
                }
            }
            catch(Exception ex)
            {
               
                    Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "GetServices" } };
                    Crashes.TrackError(ex, ErrorDict);
                
                
            }
            return services;
        }

        /// <summary>
        /// Get User Subscriptions
        /// </summary>
        public async Task<ObservableCollection<SubscriptionDto>> GetuserSubscriptions(int UserId)
        {
           
            // Returns the parsed collection on success. Any exception returns null without a crash
            // report, and a JSON null body also yields null, so null covers both cases.
            ObservableCollection<SubscriptionDto> subscriptionDto = new ObservableCollection<SubscriptionDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getusersubscriptions" + "?UserId=" + UserId;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    subscriptionDto = JsonConvert.DeserializeObject<ObservableCollection<SubscriptionDto>>(stringResponse);
                }
                return subscriptionDto;
            }
            catch(Exception ex)
            {
                // The exception is dropped here: nothing is sent to App Center for this method.
                return null;
            }
            
        }

        /// <summary>
        /// Get Document History
        /// </summary>
        public async Task<ObservableCollection<DocumentDto>> GetDocumentHistory(int UserId)
        {
            // Same pattern as GetuserSubscriptions: the collection on success, and null on any
            // exception with nothing reported.
            ObservableCollection<DocumentDto> documentDto = new ObservableCollection<DocumentDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getdocumenthistory" + "?userId=" + UserId;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    documentDto = JsonConvert.DeserializeObject<ObservableCollection<DocumentDto>>(stringResponse);
                }
                return documentDto;

            }
            catch(Exception ex)
                {
                // Returns null without reporting; the caught exception is not used.
                return null;
            }
         
        }

        /// <summary>
        /// Credits History
        /// </summary>
        public async Task<CreditsHistoryDto> GetCreditsHistory(int UserId)
        {
            // Returns the parsed DTO, or null either on any exception or when the body is the JSON
            // literal null.
            CreditsHistoryDto creditsHistoryDto = new CreditsHistoryDto();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getcredithistory" + "?userId=" + UserId;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    creditsHistoryDto = JsonConvert.DeserializeObject<CreditsHistoryDto>(stringResponse);
                }
                return creditsHistoryDto;

            }
            catch(Exception ex)
                {
                // No report is made for this failure path; the result is simply null.
                return null;
            }
          
        }

     

        public async Task<bool> MoveTowallet(CertificatesDto certificatesDto)
        {
            // The token step again sits outside the try block, so an exception while setting the
            // header reaches the caller rather than becoming false.
            _client.DefaultRequestHeaders.Remove("x-access-token");
            if (!string.IsNullOrWhiteSpace(App.AccessToken))
            {
                _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
            }
            bool isSuccess = false;
            try
            {
                
                    // true.ToString() yields "True" with a capital T, so the query reads
                    // isfromMove=True.
                    var url = BaseUrl + "dashboard/movetowallet?isfromMove=" + true.ToString();

                var content = new StringContent(JsonConvert.SerializeObject(certificatesDto), Encoding.UTF8, "application/json");
                var result = await _client.PostAsync(url, content);
                var response = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The server's bare boolean is the result; an unparsable body throws, is reported,
                // and leaves false.
                isSuccess = JsonConvert.DeserializeObject<bool>(response);

            }
            catch (Exception ex)
            {
                isSuccess = false;
                Dictionary<string, string> ErrorDict = new Dictionary<string, string> { { "Page", "ServiceBase" }, { "Region", "MoveTowallet" } };
                Crashes.TrackError(ex, ErrorDict);
            }
            return isSuccess;
        }

        /// <summary>
        /// Get Coupon Details
        /// </summary>
        public async Task<List<CouponDto>> GetCouponDetails(string Couponcode)
        {
            List<CouponDto> lstcouponDto = new List<CouponDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrWhiteSpace(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // The coupon code is placed into the query as given.
                var url = BaseUrl + "dashboard/getusercoupondetailsbycode" + "?code=" + Couponcode;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    lstcouponDto = JsonConvert.DeserializeObject<List<CouponDto>>(stringResponse);
                }
                return lstcouponDto;
            }
            catch
            {
                // The bare catch returns null without reporting, so null also covers any failure
                // here.
                return null;
            }
            
            
        }

        /// <summary>
        /// Get Shared Documents
        /// </summary>
        public async Task<List<DocumentDto>> GetSharedDocuments(int UserId)
        {
            List<DocumentDto> lstshareDocumnets = new List<DocumentDto>();
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                // This check uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a
                // whitespace-only token is still added as the header value.
                if (!string.IsNullOrEmpty(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                var url = BaseUrl + "dashboard/getsharedocumenthistory" + "?userId=" + UserId;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    lstshareDocumnets = JsonConvert.DeserializeObject<List<DocumentDto>>(stringResponse);
                }
                return lstshareDocumnets;
            }
            catch
            {
                // Null on any exception, with nothing reported.
                return null;
            }
           

        }

        /// <summary>
        /// Revoke Shared Documents
        /// </summary>
        public async Task<bool> RevokeSharedDoc(int userid, int shareId)
        {
            bool isSuccess = false;
            try
            {
                _client.DefaultRequestHeaders.Remove("x-access-token");
                if (!string.IsNullOrEmpty(App.AccessToken))
                {
                    _client.DefaultRequestHeaders.Add("x-access-token", App.AccessToken);
                }
                // Revocation is requested with a GET, with the share id placed first in the query
                // and the user id second.
                var url = BaseUrl + "dashboard/revokedocument" + "?shareId=" + shareId + "&userId=" + userid;
                string stringResponse = await _client.GetStringAsync(url).ConfigureAwait(false);
                if (stringResponse != null)
                {
                    // Success depends only on the request completing. GetStringAsync throws on a
                    // non-success status, so reaching this line means a 2xx reply, and the body's
                    // content is never inspected.
                    isSuccess = true;
                }

            }
            catch
            {
                // Any exception, including an error status, gives false without a crash report.
                isSuccess = false;
            }
            return isSuccess;
        }
    }
}
