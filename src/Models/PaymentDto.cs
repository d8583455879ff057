/*
 * Payment record serialized with explicit JSON names that equal the property names.
 */
using Newtonsoft.Json;

namespace Cytanix.Models
{
    public class PaymentDto
    {
        [JsonProperty(PropertyName = "paymentid")]
        public int paymentid { get; set; }
        [JsonProperty(PropertyName = "paymenttype")]
        public int paymenttype { get; set; }
        [JsonProperty(PropertyName = "price")]
        public double price { get; set; }
        [JsonProperty(PropertyName = "size")]
        public double size { get; set; }
        [JsonProperty(PropertyName = "userid")]
        public int userid { get; set; }
        [JsonProperty(PropertyName = "packageid")]
        public int packageid { get; set; }
        [JsonProperty(PropertyName = "servicetype")]
        public int servicetype { get; set; }
        /// <summary>
        /// This member has no JsonProperty attribute, so it serializes under its own name,
        /// serviceid, the same name an attribute would give.
        /// </summary>
        public int serviceid { get; set; }
        [JsonProperty(PropertyName = "creditcount")]
        public int creditcount { get; set; }
    }
}
