/*
 * Tests of sharing a document and of the history pages, each starting from a fresh Backend and a
 * newly signed-in Driver. SignedInWithFile builds the common starting state of one uploaded
 * "Diploma". Assertions read the current screen, the printed output since the last Said call
 * (clipboard and snackbar lines), and the Store's shares, mails and payments. The last test
 * changes the static PayPal answer and the thread cultures, and restores both in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Cytanix.Views;
using PayPal.Forms;
using PayPal.Forms.Abstractions;
using Xunit;

namespace Cytanix.Tests
{
    public class SharingTests
    {
        // The free path (J14, J15, J17, J18) from the dashboard: a small PDF saved to My Files as "Diploma".
        private static Driver SignedInWithFile(Backend backend) => new Driver().SignIn(backend).Tap("Skip Intro").AddFile("Diploma", 1);

        [Fact]
        public void CopyPutsTheShareLinkOnTheClipboard()
        {
            using var backend = new Backend();
            var app = SignedInWithFile(backend).Tap("Diploma").Tap("Share");
            // The expected link is the API_BASE_URL environment variable followed by "files/" and
            // the stored upload name; if the variable is unset, C# concatenation treats the null
            // as empty.
            var link = Environment.GetEnvironmentVariable("API_BASE_URL") + "files/" + backend.Store.Documents.Single().uploadname;
            Assert.Contains($"label: {link}", app.Screen());
            // Reading Said here discards earlier output, so the next Said call holds only what the
            // copy tap prints.
            app.Said();

            app.Tap("copy_icon.png");
            var said = app.Said();
            Assert.Contains($"clipboard: {link}", said);
            Assert.Contains("snackbar: Copied", said);
        }

        [Fact]
        public void SendViaEmailChecksTheFieldsAndStoresEachPermission()
        {
            using var backend = new Backend();
            var app = SignedInWithFile(backend).Tap("Diploma").Tap("Share").Tap("Send via Email").Tap("Cancel");
            Assert.IsType<ViewCertificatePage>(app.Phone.CurrentPage);

            // SEND with no address marks the email entry red and sends nothing.
            app.Tap("Send via Email").Tap("button: SEND");
            Assert.Contains("\"Enter email address...\" [red]", app.Screen());
            // With permission level 2 picked and no key typed, the key entry turns red, so that
            // level needs a secret key.
            app.Type("Enter email address...", "bob@example.com").Pick("Select permission level", 2).Tap("button: SEND");
            Assert.Contains("\"Enter secrete Key\" [red]", app.Screen());
            // With the address "bob", sending fails with a snackbar and no share is stored.
            app.Type("Enter email address...", "bob").Type("Enter secrete Key", "k3y").Tap("button: SEND");
            Assert.Contains("snackbar: Unable to send mail, please try again", app.Said());
            Assert.Empty(backend.Store.Shares);

            var day = DateTime.Today.AddDays(7);
            // The date is typed as MM/dd/yyyy in the invariant culture, and the time 14:30 gives
            // an expiry of day plus 14.5 hours.
            app.Type("Enter email address...", "bob@example.com").Do($"type {app.Line("date:")} {day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}")
                .Do($"type {app.Line("time:")} 14:30").Tap("button: SEND");
            Assert.Contains("label: File sent to bob@example.com", app.Said());
            app.Tap("Share").Tap("Send via Email").Type("Enter email address...", "carl@example.com").Pick("Select permission level", 0).Tap("button: SEND");
            Assert.Contains("label: File sent to carl@example.com", app.Said());
            app.Tap("Share").Tap("Send via Email").Type("Enter email address...", "dora@example.com").Pick("Select permission level", 1)
                .Do($"type {app.Line("date:")} {day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}").Do($"type {app.Line("time:")} 09:15").Tap("button: SEND");
            Assert.Contains("label: File sent to dora@example.com", app.Said());

            var shares = backend.Store.Shares;
            // The stored permission is the picked index plus one: picks 2, 0 and 1 give 3, 1 and
            // 2. Shares are stored in send order.
            Assert.Equal(new[] { 3, 1, 2 }, shares.Select(s => s.permissionstype));
            Assert.Equal(new[] { "bob@example.com", "carl@example.com", "dora@example.com" }, shares.Select(s => s.sharewith));
            Assert.Equal("k3y", shares[0].secretkey);
            Assert.Equal(day.AddHours(14.5), shares[0].expireson?.DateTime);
            // Carl's share had no date or time typed, so it has no expiry.
            Assert.Null(shares[1].expireson);
            Assert.Equal(day.AddHours(9.25), shares[2].expireson?.DateTime);
            // Each share also produces a mail to its recipient that carries "share/" followed by
            // that share's link.
            foreach (var share in shares)
                Assert.Contains(backend.Store.Mails, mail => mail.StartsWith($"MAIL to {share.sharewith}:") && mail.Contains("share/" + share.link));

            // Only a time picked: the expiry is that time on the date shown (today).
            app.Tap("Share").Tap("Send via Email").Type("Enter email address...", "eve@example.com").Pick("Select permission level", 1)
                .Do($"type {app.Line("time:")} 18:45").Tap("button: SEND");
            // Shares[3] is Eve's share, the fourth one sent: today plus 18.75 hours is 18:45.
            Assert.Equal(DateTime.Today.AddHours(18.75), backend.Store.Shares[3].expireson?.DateTime);
        }

        [Fact]
        public void AddToLinkedInOpensTheLinkedInPage()
        {
            using var backend = new Backend();
            var app = SignedInWithFile(backend).Tap("Diploma").Tap("Share").Tap("Add to Linkedin");
            Assert.IsType<LinkedInPage>(app.Phone.CurrentPage);
            Assert.Contains("web: https://www.linkedin.com/profile/add?startTask=CERTIFICATION_NAME", app.Screen());
        }

        [Fact]
        public void ShareHistoryListsTheSharesAndRevokes()
        {
            using var backend = new Backend();
            // With no shares yet, Share History shows only the empty-list label.
            var app = new Driver().SignIn(backend).Tap("Skip Intro").Tap("Hamburger_icon.png").Tap("Share History");
            Assert.Contains("label: No records found", app.Screen());

            app.Tap("left_arrow.png").AddFile("Diploma", 1).Tap("Diploma").Tap("Share").Tap("Send via Email")
                .Type("Enter email address...", "bob@example.com").Pick("Select permission level", 0).Tap("button: SEND");
            app.Tap("left_arrow.png").Tap("left_arrow.png").Tap("Hamburger_icon.png").Tap("Share History");
            // The document is the first one in this fresh Backend, so its ID is 1, and the level 0
            // share is listed as OneTimeUse.
            Assert.Contains("item: Document ID: 1 Document Name: Diploma", app.Screen());
            Assert.Contains("label: OneTimeUse", app.Screen());
            Assert.DoesNotContain("No records found", app.Screen());

            // Revoke sets the share's revoked flag in the Store and turns the row's button into
            // Expired.
            app.Tap("button: Revoke");
            Assert.True(backend.Store.Shares.Single().revoked);
            Assert.Contains("button: Expired", app.Screen());
            Assert.DoesNotContain("button: Revoke", app.Screen());
        }

        [Fact]
        public void HistoriesShowThePaymentsCreditsAndDocuments()
        {
            using var backend = new Backend();
            // Before any payment, the credit, payment and document histories each show their empty
            // labels.
            var app = new Driver().SignIn(backend).Tap("Skip Intro").Tap("Hamburger_icon.png").Tap("Credit History");
            Assert.Contains("label: No Active Credits Available", app.Screen());
            Assert.Contains("label: No Used Credits Available", app.Screen());
            app.Tap("left_arrow.png").Tap("Hamburger_icon.png").Tap("Payment History");
            Assert.Contains("label: Payments history not available", app.Screen());
            app.Tap("left_arrow.png").Tap("Profile & Settings").Tap("Document History");
            Assert.Contains("label: Document history not available", app.Screen());

            // The paid wallet path of J18, paid only by this test's own answer.
            var pdf = Path.Combine(Path.GetTempPath(), "cytanix-sharing-test.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            // Self-Verified asks for the document's name and issuer before UPLOAD leads on to the
            // package choice.
            app.Tap("left_arrow.png").Tap("left_arrow.png").Tap("Add New").Tap("Self-Verified").Tap("Upload File").Do(pdf)
                .Type("What is the name of this documnet?", "Licence").Type("Who issued this documnet?", "State").Tap("UPLOAD");
            // The tap target is three lines below the line that names the Starter package.
            app.Do($"tap {app.Line("Starter -$9.99") + 3}");
            try
            {
                // The PayPal answer is static, so it is Successful only around this tap; the
                // finally block sets it back to Cancelled even if the tap throws.
                CrossPayPalManager.Current.Answer = PayPalStatus.Successful;
                app.Tap("button: Paypal");
            }
            finally
            {
                CrossPayPalManager.Current.Answer = PayPalStatus.Cancelled;
            }
            app.Tap("check_box_empty.png").Tap("button: Submit");
            Assert.IsType<SelfVierfiedFileUploadSuccessMessage>(app.Phone.CurrentPage);
            var payment = backend.Store.Payments.Single();
            // The Starter package brings 5 credits, and this upload uses 1 of them.
            Assert.Equal((5, 1), (payment.totalcredits, payment.usedcredits));

            app.Tap("Back to Wallet").Tap("left_arrow.png").Tap("Hamburger_icon.png").Tap("Credit History");
            // Active credits are the total minus the used ones: 5 - 1 = 4. The used-credits list
            // stays empty.
            Assert.Contains("item: Package Name : Starter Total Credits: 5 Used Credits: 1 Active Credits: 4 $ 9.99", app.Screen());
            Assert.Contains("label: No Used Credits Available", app.Screen());
            app.Tap("left_arrow.png").Tap("Hamburger_icon.png").Tap("Payment History");
            var date = payment.paymentdate.Date;
            // The payment date appears as its day, the current culture's abbreviated month name
            // and its year.
            Assert.Contains($"item: [paypal.png] Pakage Name: Starter Payment Date: {date.Day} {CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month)} {date.Year} Payment Via: Paypal $ 9.99", app.Screen());

            app.Tap("left_arrow.png").Tap("Profile & Settings").Tap("Document History");
            Assert.IsType<DocumentHistoryPage>(app.Phone.CurrentPage);
            // Document History ties the document to the package and to the id of the payment that
            // paid for it.
            Assert.Contains($"Document Name: Licence Document Id: 1 Package Name: Starter Payment Id: {payment.paymentid}", app.Screen());

            // Under a device culture with another calendar (ar-SA) the server's dd/MM/yyyy dates are still read as they are.
            var (culture, threads) = (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture);
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ar-SA");
                // The expected text uses the payment date's day, month and year, with the month
                // name taken from ar-SA's date format.
                var day = $"{date.Day} {CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(date.Month)} {date.Year}";
                // Going back and opening each page again makes it render under the new culture.
                app.Tap("left_arrow.png").Tap("Document History");
                Assert.Contains($"item: {day} Document Name: Licence", app.Screen());
                app.Tap("left_arrow.png").Tap("left_arrow.png").Tap("Hamburger_icon.png").Tap("Payment History");
                Assert.Contains($"Payment Date: {day} Payment Via: Paypal", app.Screen());
            }
            finally
            {
                (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture) = (culture, threads);
            }
        }
    }
}
