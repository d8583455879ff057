/*
 * Result of a package check. Every field is nullable, so absent values stay null instead of
 * reading as zero.
 */
namespace Cytanix.Models
{
    public class PackageValidationResponseDto
    {
        public int? walletsize { get; set; }
        public double? price { get; set; }
        public string packagename { get; set; }
        public int? totalcredits { get; set; }
        public int? usedcredits { get; set; }
        public int? paymentid { get; set; }
        public decimal? freeSize { get; set; }
    }
}
