/*
 * Record for a document and its sharing, with some display values computed from stored fields.
 * CustomDate reformats paymentdate, and the revoke and expiry flags come from docstatus. Their
 * setters are empty, so assignments to them, including by deserialization, are ignored.
 */
using System;
using System.Globalization;

namespace Cytanix.Models
{
    public class DocumentDto
    {
        public int documentid { get; set; }
        public string documentname { get; set; }
        public string paymentdate { get; set; }
        public string CustomDate
        {
            get
            {
                if (paymentdate != null)
                {
                    // Requires exactly two-digit day, two-digit month and four-digit year
                    // separated by slashes. Any other shape throws FormatException each time the
                    // property is read.
                    var date = DateTime.ParseExact(paymentdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    string Month = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month);
                    int Day = date.Day;
                    int Year = date.Year;
                    // The day is an int, so a leading zero is dropped. For example, "05/03/..."
                    // gives "5 Mar" and then the year, with the month abbreviation taken from the
                    // current culture.
                    return Day + " " + Month + " " + Year;
                }
                else
                    return "";
            }
            set { }
        }
        public int paymentid { get; set; }
        public string packagename { get; set; }
        public string documentdate { get; set; }
        public int sharetype { get; set; }
        public string shareddate { get; set; }
        public int docstatus { get; set; }
        public string ShareTypeText { get; set; }
        /// <summary>
        /// True only when docstatus is 1.
        /// </summary>
        public bool isRevokeButtonVisible
        {
            get
            {
                if (docstatus == 1)
                {
                    return true;
                }
                return false;
            }
            set { }
        }

        /// <summary>
        /// True only when docstatus is 0. Any docstatus other than 0 or 1 leaves both flags false.
        /// </summary>
        public bool isExpiryButtonEnabled
        {
            get
            {
                if (docstatus == 0)
                {
                    return true;
                }
                return false;
            }
            set { }
        }
        public string CustomeDocumentDate { get; set; }
        public string CustomSharedDate { get; set; }
        public int shareid { get; set; }
    }
}
