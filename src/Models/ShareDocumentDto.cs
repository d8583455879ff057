/*
 * Request for sharing a certificate: recipient, permission type, message, share type, status and
 * an optional secret key. Both shareddate and Date are nullable, so either can be absent.
 */
using System;

namespace Cytanix.Models
{
    public class ShareDocumentDto
    {
        public int shareid { get; set; }
        public string sharewith { get; set; }
        public int permissionstype { get; set; }
        public DateTime? shareddate { get; set; }
        public string message { get; set; }
        public int sharetype { get; set; }
        public int userid { get; set; }

        public int certificateid { get; set; }


        public int status { get; set; }
        public DateTime? Date { get; set; }
        public string secretkey { get; set; }
        public string sharedfrom { get; set; }
        public string username { get; set; }
    }
}
