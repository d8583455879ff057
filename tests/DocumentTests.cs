/*
 * Covers the document screens end to end: the dashboard and its tiles, adding a file from the
 * picker or the camera, the details form with its folder and name check, the finishing page with
 * packages, coupons and payment, and the wallet, recent, view, edit, delete and move flows.
 * Private helpers make a test file on disk (NewFile), run the add-new path with it (Upload), put a
 * document and its stored file straight into the server's Store under user 1 (Stored) and tick a
 * package's radio button found in the screen text (Choose). Most tests sign in, skip the intro,
 * seed with Stored and then check both the screen and the Store, often through the very Document
 * objects it holds, which the server changes in place.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Cytanix.Server;
using Cytanix.Views;
using PayPal.Forms;
using PayPal.Forms.Abstractions;
using Xunit;

namespace Cytanix.Tests
{
    public class DocumentTests
    {
        // A file of that name and size in a folder of the tests, as the file picker or camera would find it.
        private static string NewFile(string name, int size)
        {
            // Each call gets its own folder under the temp path, named by a new GUID, so the same
            // file name can be made twice without a clash.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cytanix-tests", Guid.NewGuid().ToString("N"))).FullName, name);
            // The bytes count up and wrap, since the cast keeps i modulo 256: a 2000-byte file is
            // 0 to 255 repeated and ends with 207.
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
            return path;
        }

        // J14 + J15: Add New on the dashboard, the kind of document, then the file picker with this file.
        private static Driver Upload(Driver app, string kind, string path) =>
            app.Tap("] Add New").Tap(kind).Tap("Upload File").Do(path);

        // A document the server already holds for Ann (user 1), with its stored file.
        private static Document Stored(Backend backend, string name, int type, int authenticationtype)
        {
            var store = backend.Store;
            // Locked because the server runs in-process and its request handling works on these
            // same lists from other threads.
            lock (store)
            {
                // A fixed 1000-byte size for user 1, the first id NextId hands out; the bytes
                // written below put a real file on disk under the upload name.
                var file = new UploadedFile { uploadname = Guid.NewGuid().ToString("N") + ".pdf", originalname = name + ".pdf", extension = ".pdf", size = 1000, userid = 1 };
                File.WriteAllBytes(Path.Combine(store.FilesDir, file.uploadname), new byte[1000]);
                store.Files.Add(file);
                var document = new Document
                {
                    certificateid = store.NextId("document"), userid = 1, certificatename = name, issuer = "MIT", issueddate = new DateTime(2020, 4, 5), type = type,
                    authenticationtype = authenticationtype, folderpath = "MyFiles\\", uploadname = file.uploadname, updatedon = DateTimeOffset.Now
                };
                store.Documents.Add(document);
                return document;
            }
        }

        // Taps the radio button of a package offered on the review page.
        private static Driver Choose(Driver app, string package)
        {
            // The package's item line is found first, then the first radio line at or after it,
            // and that line's first token, its screen line number, is tapped. If the package is
            // missing, FindIndex gives -1 and Skip(-1) skips nothing, so the search starts at the
            // top; First throws if no radio line follows.
            var lines = app.Screen().Split('\n');
            var item = Array.FindIndex(lines, l => l.Contains($"item: {package}"));
            return app.Do($"tap {lines.Skip(item).First(l => l.Contains("tap: [Radio")).Trim().Split(' ')[0]}");
        }

        [Fact]
        public void DashboardGreetsShowsTheSpaceAndTheIntroAndOpensEachTile()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend);
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
            Assert.Contains("label: Welcome Ann", app.Screen());
            // The total is TotalMB: the catalogue's free 100 MB plus the sizes of payments, of
            // which there are none yet.
            Assert.Contains("label: 100 MB free of 100 MB", app.Screen());

            Assert.Contains("You can add a new documnet to your wallet by choosing:", app.Screen());
            app.Tap("button: Next").Tap("button: Next").Tap("button: Next");
            Assert.Contains("Once a documnet has been added", app.Screen());
            app.Tap("button: Back");
            Assert.Contains("You can add a new documnet to your wallet by choosing:", app.Screen());
            // Close ends the intro, so its Skip Intro link disappears.
            app.Tap("button: Close");
            Assert.DoesNotContain("Skip Intro", app.Screen());

            // Each dashboard tile opens its page, and back returns to the dashboard for the next
            // one.
            foreach (var (tile, page) in new[] { ("] Add New", typeof(AddNewPage)), ("] Wallet", typeof(WalletPage)), ("] Files", typeof(MyFiles)),
                ("] Recent Docs", typeof(RecentDocs)), ("] Profile & Settings", typeof(ProfileAndSettingsPage)) })
            {
                app.Tap(tile);
                Assert.IsType(page, app.Phone.CurrentPage);
                app.Do("back");
            }

            lock (backend.Store)
                backend.Store.Files.Add(new UploadedFile { uploadname = "big.pdf", userid = 1, size = 10 * 1048576 });
            app.Tap("] Wallet").Tap("left_arrow.png");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
            Assert.Contains("label: 90 MB free of 100 MB", app.Screen());
        }

        [Fact]
        public void AddNewOpensTheUploadPageOfEachKindAndCancelGoesBack()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Assert.DoesNotContain("Skip Intro", app.Screen());

            // The certified kind leaves the add-new page where it is, while the other two open
            // their upload pages.
            app.Tap("] Add New").Tap("Cytanix-Certified");
            Assert.IsType<AddNewPage>(app.Phone.CurrentPage);
            app.Tap("Self-Verified");
            Assert.IsType<SelfVerifiedPage>(app.Phone.CurrentPage);
            Assert.Contains("label: SelfVerified", app.Screen());
            app.Tap("Cancel").Tap("Non-Certified");
            Assert.Contains("label: NonCertified", app.Screen());
            app.Tap("Cancel").Tap("Cancel");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);

            // Cancel on an add-new page opened from the wallet returns to the wallet.
            app.Tap("] Wallet").Tap("Add New").Tap("Cancel");
            Assert.IsType<WalletPage>(app.Phone.CurrentPage);
        }

        [Fact]
        public void UploadAcceptsOnlySmallPdfAndJpgFilesAndOpensTheDetails()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Upload(app, "Self-Verified", NewFile("notes.txt", 100));
            Assert.Contains("snackbar: Select only pdf and jpg images", app.Said());
            // Only the last extension counts, so a .pdf.png is refused like the .txt.
            app.Tap("Upload File").Do(NewFile("scan.pdf.png", 100));
            Assert.Contains("snackbar: Select only pdf and jpg images", app.Said());
            // 3 × 1024 × 1024 = 3145728 bytes is over the 2 MB limit; none of the three refused
            // files reaches the Store.
            app.Tap("Upload File").Do(NewFile("scan.pdf", 3 * 1024 * 1024));
            Assert.Contains("snackbar: File size should be lessthan 2MB", app.Said());
            Assert.Empty(backend.Store.Files);

            var path = NewFile("diploma.pdf", 2000);
            // A 2000-byte pdf is uploaded at once and opens the details page, and the server's
            // copy matches it byte for byte.
            app.Tap("Upload File").Do(path);
            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);
            Assert.Contains("label: SelfVerified", app.Screen());
            var file = Assert.Single(backend.Store.Files);
            Assert.Equal("diploma.pdf", file.originalname);
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(backend.Store.FilesDir, file.uploadname)));

            // The extension is read whatever its case.
            app.Tap("left_arrow.png").Tap("Upload File").Do(NewFile("SCAN.JPG", 2000));
            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);
            Assert.Equal(2, backend.Store.Files.Count);
        }

        [Fact]
        public void CameraPhotoIsSavedToTheAlbumUploadedAndOpensTheDetails()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            // A photo that is gone before it is saved to the album: the failure is told and the page is free again.
            var gone = NewFile($"photo-{Guid.NewGuid():N}.jpg", 500);
            File.Delete(gone);
            app.Tap("] Add New").Tap("Self-Verified").Tap("Use Camera").Do(gone);
            Assert.Contains("snackbar: Upload Failed", app.Said());
            Assert.DoesNotContain("Loading...", app.Screen());

            var photo = NewFile($"photo-{Guid.NewGuid():N}.jpg", 500);
            // The photo is copied into the album folder under the temp path, then uploaded under
            // the fixed name CameraUpload.jpg.
            app.Tap("Use Camera").Do(photo);

            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "cytanix-album", Path.GetFileName(photo))));
            var file = Assert.Single(backend.Store.Files);
            Assert.Equal("CameraUpload.jpg", file.originalname);
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(Path.Combine(backend.Store.FilesDir, file.uploadname)));
        }

        [Fact]
        public void DetailsNeedANameUnusedInTheChosenServerFolder()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            lock (backend.Store)
                backend.Store.Folders.Add(new Folder { userid = 1, path = "MyFiles\\R&D" });
            // An existing document named Lease in the MyFiles root, for the new name to clash
            // with.
            Stored(backend, "Lease", 2, 4);
            Upload(app, "Non-Certified", NewFile("lease.pdf", 2000));
            Assert.Contains("picker \"Select Folder\" = (none) {0: Select from List, 1: MyFiles, 2: MyFiles\\R&D}", app.Screen());

            // With no name the field only turns red.
            app.Tap("UPLOAD");
            Assert.Contains("\"What is the name of this documnet?\" [red]", app.Screen());
            // With no folder picked the name is refused; picking index 2, the R&D subfolder, lets
            // it through, so names clash only within one folder.
            app.Type("What is the name of this documnet?", "Lease").Tap("UPLOAD");
            Assert.Contains("snackbar: Certificate name already exists", app.Said());
            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);

            app.Pick("Select Folder", 2).Tap("UPLOAD");
            Assert.IsType<ReviewAndFinishPage>(app.Phone.CurrentPage);
            app.Tap("check_box_empty.png").Tap("button: Submit");
            // The saved folder path gains a trailing backslash.
            Assert.Contains(backend.Store.Documents, d => d.certificatename == "Lease" && d.folderpath == "MyFiles\\R&D\\");

            // On a phone set to German (day first, dots): the stored issue date (5 April) is read and sent as it is,
            // month first with slashes; an expiry date picked, then "does not expire" ticked, is not sent.
            var diploma = Stored(backend, "Diploma", 1, 1);
            var culture = CultureInfo.CurrentCulture;
            // Restored in finally so a failing check does not leave the culture changed for the
            // code that runs after.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                app.Tap("left_arrow.png").Tap("] Wallet").Tap("] Diploma").Tap("] Edit");
                Assert.Contains("date: 04-05-2020", app.Screen());
                // The date field still showing the MM-dd-yyyy format is the expiry date; after a
                // date is typed there, the does-not-expire box is ticked before UPLOAD.
                app.Do($"type {app.Line("date: MM-dd-yyyy")} 01-02-2099").Tap("check_box_empty.png").Tap("UPLOAD");
                Assert.Contains("label: 04/05/2020", app.Screen());
                // This second box is the terms box on the finishing page.
                app.Tap("check_box_empty.png").Tap("button: Submit");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.IsType<SelfVierfiedFileUploadSuccessMessage>(app.Phone.CurrentPage);
            // diploma is the Store's own object, so this reads what the server saved: the issue
            // date unchanged and no expiry.
            Assert.Equal((new DateTime(2020, 4, 5), ""), (diploma.issueddate?.Date, diploma.expireddate));

            // Two back arrows reach the Add New tile again; a second Lease into the same subfolder
            // is now refused.
            Upload(app.Tap("left_arrow.png").Tap("left_arrow.png"), "Non-Certified", NewFile("lease.pdf", 2000));
            app.Type("What is the name of this documnet?", "Lease").Pick("Select Folder", 2).Tap("UPLOAD");
            Assert.Contains("snackbar: Certificate name already exists", app.Said());
        }

        [Fact]
        public void FileNeedsOnlyTheTermsAndMyFilesShowsTheBanner()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Upload(app, "Non-Certified", NewFile("notes.pdf", 2000)).Type("What is the name of this documnet?", "Notes").Tap("UPLOAD");
            // A Non-Certified file reaches the finishing page with no payment section.
            Assert.DoesNotContain("Payment Information", app.Screen());

            app.Tap("button: Submit");
            // Without the terms ticked nothing is saved.
            Assert.Contains("snackbar: Please accept the terms and conditions", app.Said());
            Assert.Empty(backend.Store.Documents);

            app.Tap("check_box_empty.png").Tap("button: Submit");
            // The save opens My Files, whose banner names the document.
            Assert.IsType<MyFiles>(app.Phone.CurrentPage);
            Assert.Contains("label: Notes has been added to My Files", app.Said());
            var document = Assert.Single(backend.Store.Documents);
            // Type 2 with authentication type 4, in the root folder and with no payment.
            Assert.Equal((2, 4, "MyFiles\\", null), (document.type, document.authenticationtype, document.folderpath, document.paymentid));
        }

        [Fact]
        public void WalletDocumentIsSavedOnlyAfterAPaymentAndUsesACredit()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Upload(app, "Self-Verified", NewFile("diploma.pdf", 2000)).Type("What is the name of this documnet?", "Diploma").Tap("UPLOAD");
            // The Self-Verified service price is listed, and two packages are offered.
            Assert.Contains("label: SelfVerified -$1.99", app.Screen());
            Assert.Contains("item: Starter -$9.99", app.Screen());
            Assert.Contains("item: Basic -$4.99", app.Screen());

            // The coupon is refused with Basic; the same code, still in the field, is accepted
            // once Starter is chosen.
            Choose(app, "Basic").Type("Enter Coupon Code", "START2").Tap("APPLY");
            Assert.Contains("snackbar: Please enter valid CouponCode", app.Said());
            Choose(app, "Starter").Tap("APPLY");
            // Starter's 9.99 less the 2.00 coupon gives a total of 7.99.
            Assert.Contains("label: -$2.00", app.Screen());
            Assert.Contains("label: $7.99", app.Screen());
            app.Tap("Remove Coupon Code");
            Choose(app, "Basic");
            // With the coupon removed, the line right after the Total label shows Basic's full
            // 4.99.
            Assert.Contains($"{app.Line("label: Total") + 1} label: $4.99", app.Screen());
            Choose(app, "Starter");

            // With the PayPal manager answering Cancelled, no payment is made, so the submit is
            // refused and neither a payment nor a document is stored.
            app.Tap("button: Paypal").Tap("check_box_empty.png").Tap("button: Submit");
            Assert.Contains("snackbar: Please make the payment", app.Said());
            Assert.Empty(backend.Store.Payments);
            Assert.Empty(backend.Store.Documents);

            // Successful only for this tap; finally puts back Cancelled, which the earlier steps
            // of these tests relied on.
            CrossPayPalManager.Current.Answer = PayPalStatus.Successful;
            try
            {
                app.Tap("button: Paypal");
            }
            finally
            {
                CrossPayPalManager.Current.Answer = PayPalStatus.Cancelled;
            }
            Assert.Contains("label: Paid Successfully....", app.Screen());
            app.Tap("button: Submit");
            Assert.IsType<SelfVierfiedFileUploadSuccessMessage>(app.Phone.CurrentPage);
            Assert.Contains("label: Diploma Uploaded Successfully", app.Screen());
            var payment = Assert.Single(backend.Store.Payments);
            // The chosen package is id 1 with 5 credits; this document uses the first one,
            // recorded on it as credit 1 of the payment.
            Assert.Equal((1, 5, 1), (payment.packageid, payment.totalcredits, payment.usedcredits));
            var document = Assert.Single(backend.Store.Documents);
            Assert.Equal((1, 1, payment.paymentid, 1), (document.type, document.authenticationtype, document.paymentid, document.creditcount));
        }

        [Fact]
        public void SuccessPageBackAndHomeOpenTheWallet()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Stored(backend, "Diploma", 1, 1);
            // Submitting an edit with nothing changed still goes through and reports an update.
            app.Tap("] Wallet").Tap("] Diploma").Tap("] Edit").Tap("UPLOAD").Tap("check_box_empty.png").Tap("button: Submit");
            Assert.IsType<SelfVierfiedFileUploadSuccessMessage>(app.Phone.CurrentPage);
            Assert.Contains("label: Complete!", app.Screen());
            Assert.Contains("label: Diploma Updated Successfully", app.Screen());

            // The success page's back arrow and its Back to Wallet link both lead to the wallet.
            app.Tap("left_arrow.png");
            Assert.IsType<WalletPage>(app.Phone.CurrentPage);
            app.Do("back").Tap("Back to Wallet");
            Assert.IsType<WalletPage>(app.Phone.CurrentPage);
            Assert.Contains("] Diploma", app.Screen());
        }

        [Fact]
        public void WalletListsTheWalletDocumentsSearchesByPrefixAndOpensOne()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Stored(backend, "Diploma", 1, 1);
            Stored(backend, "Driving licence", 1, 1);
            Stored(backend, "Passport", 1, 1);
            Stored(backend, "Notes", 2, 4);

            app.Tap("] Wallet");
            Assert.Contains("] Diploma", app.Screen());
            Assert.Contains("] Passport", app.Screen());
            // Only type 1 documents appear in the wallet.
            Assert.DoesNotContain("Notes", app.Screen());
            // The search is by prefix and ignores case, so dr matches Driving licence only.
            app.Type("Certificate Name", "dr");
            Assert.Contains("] Driving licence", app.Screen());
            Assert.DoesNotContain("Diploma", app.Screen());
            Assert.DoesNotContain("Passport", app.Screen());

            app.Tap("] Driving licence");
            Assert.IsType<ViewCertificatePage>(app.Phone.CurrentPage);
            Assert.Contains("label: Driving licence", app.Screen());
        }

        [Fact]
        public void RecentDocsListsEveryDocumentSearchesByPrefixAndOpensOne()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Stored(backend, "Diploma", 1, 1);
            Stored(backend, "Notes", 2, 4);

            // Recent Docs lists documents of both types.
            app.Tap("] Recent Docs");
            Assert.Contains("] Diploma", app.Screen());
            Assert.Contains("] Notes", app.Screen());
            // A prefix matching no name empties the list; no then keeps only Notes.
            app.Type("Certificate Name", "x");
            Assert.DoesNotContain("Notes", app.Screen());
            app.Type("Certificate Name", "no");
            Assert.DoesNotContain("Diploma", app.Screen());

            app.Tap("] Notes");
            Assert.IsType<ViewCertificatePage>(app.Phone.CurrentPage);
            Assert.Contains("label: Notes", app.Screen());
        }

        [Fact]
        public void ViewShowsTheServersDetailsAndEditRenamesOnTheServer()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            var notes = Stored(backend, "Notes", 2, 4);

            app.Tap("] Recent Docs").Tap("] Notes").Tap("Info.png");
            // The info panel shows the issuer, the issue date day first with slashes, and
            // NonCertified for authentication type 4.
            var screen = app.Screen();
            Assert.Contains("label: MIT", screen);
            Assert.Contains("label: 05/04/2020", screen);
            Assert.Contains("label: NonCertified", screen);

            app.Tap("close.png").Tap("] Edit");
            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);
            Assert.Contains("\"What is the name of this documnet?\": Notes", app.Screen());
            Assert.Contains("date: 04-05-2020", app.Screen());
            // Only the name changes; notes is the Store's own object, so the checks read the
            // server's saved name and its unchanged issue date.
            app.Type("What is the name of this documnet?", "Lecture notes").Tap("UPLOAD").Tap("check_box_empty.png").Tap("button: Submit");
            Assert.IsType<MyFiles>(app.Phone.CurrentPage);
            Assert.Equal(("Lecture notes", new DateTime(2020, 4, 5)), (notes.certificatename, notes.issueddate?.Date));
        }

        [Fact]
        public void DeleteAsksFirstThenDeletesOnTheServerAndGoesBackToTheList()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            Stored(backend, "Diploma", 1, 1);
            Stored(backend, "Notes", 2, 4);

            app.Tap("] Wallet").Tap("] Diploma").Tap("] Delete");
            Assert.Contains("? alert: Alert Do you want to delete this certificate? [y: Yes / n: No]", app.Said());
            // No keeps both documents; Yes deletes and returns to the list the document was opened
            // from.
            app.Do("n");
            Assert.IsType<ViewCertificatePage>(app.Phone.CurrentPage);
            Assert.Equal(2, backend.Store.Documents.Count);
            app.Tap("] Delete").Do("y");
            Assert.IsType<WalletPage>(app.Phone.CurrentPage);
            Assert.DoesNotContain(backend.Store.Documents, d => d.certificatename == "Diploma");

            // Once both documents are deleted the Store holds none of their files either.
            app.Tap("left_arrow.png").Tap("] Files").Tap("] Notes").Tap("] Delete").Do("y");
            Assert.IsType<MyFiles>(app.Phone.CurrentPage);
            Assert.Empty(backend.Store.Documents);
            Assert.Empty(backend.Store.Files);
        }

        [Fact]
        public void MoveToTheWalletNeedsAPaidPackage()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            var notes = Stored(backend, "Notes", 2, 4);

            // Move to Wallet reopens the details page, and after UPLOAD the packages a wallet
            // document needs are offered.
            app.Tap("] Files").Tap("] Notes").Tap("Move to Wallet");
            Assert.IsType<DocumnetData>(app.Phone.CurrentPage);
            app.Tap("UPLOAD");
            Assert.Contains("item: Starter -$9.99", app.Screen());
            CrossPayPalManager.Current.Answer = PayPalStatus.Successful;
            try
            {
                Choose(app, "Starter").Tap("button: Paypal");
            }
            finally
            {
                CrossPayPalManager.Current.Answer = PayPalStatus.Cancelled;
            }
            app.Tap("check_box_empty.png").Tap("button: Submit");
            Assert.Contains("label: Notes Moved Successfully", app.Screen());
            var payment = Assert.Single(backend.Store.Payments);
            // notes is changed in place into a wallet document, paid by the new payment with one
            // credit used.
            Assert.Equal((1, 1, payment.paymentid, 1), (notes.type, notes.authenticationtype, notes.paymentid, payment.usedcredits));

            app.Tap("Back to Wallet");
            // Back to Wallet lists the moved document there.
            Assert.Contains("] Notes", app.Screen());
        }

        [Fact]
        public void ASaveBegunAfterCancellingAddNewFromRecentDocsEndsInMyFiles()
        {
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Skip Intro");
            // Add New then Cancel returns to Recent Docs.
            app.Tap("] Recent Docs").Tap("Add New").Tap("Cancel");
            Assert.IsType<RecentDocs>(app.Phone.CurrentPage);

            // Even after that cancel, a save begun from Recent Docs ends on My Files.
            app.Tap("Add New").Tap("Non-Certified").Tap("Upload File").Do(NewFile("notes.pdf", 2000))
                .Type("What is the name of this documnet?", "Notes").Tap("UPLOAD").Tap("check_box_empty.png").Tap("button: Submit");
            Assert.IsType<MyFiles>(app.Phone.CurrentPage);
            Assert.Single(backend.Store.Documents);
        }
    }
}
