/*
 * Certificate record holding metadata, owner, file and folder locations, payment, credit and
 * expiry details, and the list of attached assets.
 */
using System.Collections.Generic;

namespace Cytanix.Models
{
    public class CertificatesDto
    {
        public int certificateid { get; set; }
        public string certificatename { get; set; }
        public int authenticationtype { get; set; }
        public string issuer { get; set; }
        public string issueddate { get; set; }
        public string category { get; set; }
        public int type { get; set; }
        public int userid { get; set; }
        /// <summary>
        /// Stays null until assigned, so callers must check it before iterating.
        /// </summary>
        public List<AssetsDto> assets { get; set; }
        public string filehash { get; set; }
        public string filefolder { get; set; }
        public string folder { get; set; }
        public string folderpath { get; set; }
        public string filename { get; set; }
        public string filerelativepath { get; set; }
        /// <summary>
        /// Non-nullable here, unlike AssetsDto.paymentid, so an unset value reads as zero.
        /// </summary>
        public int paymentid { get; set; }
        public int? creditcount { get; set; }
        public bool isfromMove { get; set; }
        public string expireddate { get; set; }
    }
}
