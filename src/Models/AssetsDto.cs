/*
 * Defines the JSON shape of an uploaded asset for Newtonsoft.Json, with each member mapped through
 * an explicit JsonProperty name. Asset wraps one such asset together with a success string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Prism.Navigation;

namespace Cytanix.Models
{
    public class AssetsDto
    {
       
        [JsonProperty(PropertyName = "assetid")]
        public int assetid { get; set; }
        [JsonProperty(PropertyName = "certificatename")]
        public string certificatename { get; set; }
        [JsonProperty(PropertyName = "originalname")]
        public string originalname { get; set; }
        /// <summary>
        /// The JSON key "uploadname" fills the property named filename. Renaming the property keeps
        /// the wire name, but editing the attribute changes it.
        /// </summary>
        [JsonProperty(PropertyName = "uploadname")]
        public string filename { get; set; }
        [JsonProperty(PropertyName = "thumbnailname")]
        public string thumbnail { get; set; }
        [JsonProperty(PropertyName = "size")]
        public string size { get; set; }
        [JsonProperty(PropertyName = "extension")]
        public string extension { get; set; }
        [JsonProperty(PropertyName = "thumbnailpath")]
        public string thumbnailpath { get; set; }
        /// <summary>
        /// "uploadpath" lands in filepath, while the JSON key "filepath" lands in uploadedfilepath
        /// below. Don't swap these two when reading values.
        /// </summary>
        [JsonProperty(PropertyName = "uploadpath")]
        public string filepath { get; set; }
        [JsonProperty(PropertyName = "type")]
        public int type { get; set; }
        /// <summary>
        /// IssueDate is a public field, not a property, and Newtonsoft still serializes it under
        /// "issueddate".
        /// </summary>
        [JsonProperty(PropertyName = "issueddate")]
        public string IssueDate;
        [JsonProperty(PropertyName = "certificateid")]
        public int certificateid { get; set; }
        [JsonProperty(PropertyName = "userid")]
        public int userid { get; set; }
        [JsonProperty(PropertyName = "issuer")]
        public string issuer { get; set; }
        [JsonProperty(PropertyName = "filepath")]
        public string uploadedfilepath { get; set; }
        [JsonProperty(PropertyName = "authenticationtype")]
        public int authenticationtype { get; set; }
        [JsonProperty(PropertyName = "filerelativepath")]
        public string filerelativepath { get; set; }
        [JsonProperty(PropertyName = "filehash")]
        public string filehash { get; set; }
        /// <summary>
        /// This key is camel-cased, unlike the other keys, which are all lower case.
        /// </summary>
        [JsonProperty(PropertyName = "certificatePath")]
        public string certificatePath { get; set; }
        [JsonProperty(PropertyName = "folderpath")]
        public string folderpath { get; set; }
        [JsonProperty(PropertyName = "isfilesizeexceed")]
        public bool isfilesizeexceed { get; set; }
        /// <summary>
        /// Nullable, so a JSON null deserializes to null. A plain int would make Newtonsoft reject
        /// a null value.
        /// </summary>
        [JsonProperty(PropertyName = "paymentid")]
        public int? paymentid { get; set; }
    }
    public class Asset
    {
        /// <summary>
        /// These two members have no attributes, so they serialize under their own names.
        /// </summary>
        public AssetsDto objAssets { get; set; }
        public string Success { get; set; }
    }
}
