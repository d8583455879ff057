/*
 * Two end-to-end tests drive the app through Driver as a user would, each against its own Backend,
 * and check both the text of the current screen and the records in backend.Store. The first walks
 * MyFiles: making a folder, the Add New choices, a file uploaded into that folder, the search
 * entry, opening a document and Back up to the dashboard. The second covers the folder name rules,
 * duplicates, and rename and delete from the long-press menu, including names with & and #.
 */
using System.Linq;
using Cytanix.Views;
using Xunit;

namespace Cytanix.Tests
{
    public class FolderTests
    {
        // J11: folders and documents of the current folder, opening a folder, search, a document, Back up to the dashboard.
        [Fact]
        public void MyFilesOpensFoldersAndDocumentsAndGoesBackUp()
        {
            // The using disposes this Backend at the end of the test, and each new Driver starts
            // its own Phone, so no state carries between tests.
            using var backend = new Backend();
            var app = new Driver().SignIn(backend).Tap("Files");
            app.Tap("Add Folder").Type("Enter folder name", "Docs").Tap("button: Add");
            // Opened from MyFiles, Add New offers Non-Certified Files but not Self-Verified;
            // Cancel closes the choices before AddFile taps Add New again.
            app.Tap("Add New");
            Assert.Contains("Non-Certified Files", app.Screen());
            Assert.DoesNotContain("Self-Verified", app.Screen());
            // Picker item 2 is the Docs folder, as the stored folderpath shows, so the new
            // document sits in Docs and is not listed at the MyFiles root.
            app.Tap("Cancel").AddFile("Contract", 2);
            Assert.Equal(@"MyFiles\Docs\", backend.Store.Documents.Single().folderpath);
            Assert.DoesNotContain("Contract", app.Screen());

            // The Certificate Name entry filters the current folder as typed: "x" hides Docs and
            // "D" shows it again.
            app.Type("Certificate Name", "x");
            Assert.DoesNotContain("Docs", app.Screen());
            app.Type("Certificate Name", "D");
            Assert.Contains("Docs", app.Screen());

            app.Type("Certificate Name", "").Tap("Docs");
            Assert.Contains("Contract", app.Screen());
            app.Type("Certificate Name", "x");
            Assert.DoesNotContain("Contract", app.Screen());
            // "co" still finds "Contract", so the filter ignores case.
            app.Type("Certificate Name", "co").Tap("Contract");
            Assert.IsType<ViewCertificatePage>(app.Phone.CurrentPage);
            Assert.Contains("label: Contract", app.Screen());

            // The first left arrow leaves Docs for the MyFiles root, where only the folder is
            // listed; the second returns to the dashboard.
            app.Do("back").Tap("left_arrow.png");
            Assert.Contains("Docs", app.Screen());
            Assert.DoesNotContain("Contract", app.Screen());
            app.Tap("left_arrow.png");
            Assert.IsType<LandingPage>(app.Phone.CurrentPage);
        }

        // J12: the name rules, a duplicate, then Edit and Delete from the long press, all on the server.
        [Fact]
        public void FoldersAreAddedRenamedAndDeletedOnTheServer()
        {
            using var backend = new Backend();
            // Add with an empty name marks the entry red and adds nothing.
            var app = new Driver().SignIn(backend).Tap("Files").Tap("Add Folder").Tap("button: Add");
            Assert.Contains("entry \"Enter folder name\" [red]", app.Screen());
            // A name containing '/' is refused: the popup keeps its Add button and the Store still
            // has no folders.
            app.Type("Enter folder name", "a/b").Tap("button: Add");
            Assert.Contains("button: Add", app.Screen());
            Assert.Empty(backend.Store.Folders);

            app.Type("Enter folder name", "Docs").Tap("button: Add");
            Assert.Contains("label: Docs", app.Screen());
            // Folder paths are stored without a trailing backslash, while a document's folderpath
            // has one.
            Assert.Equal(@"MyFiles\Docs", backend.Store.Folders.Single().path);
            app.Tap("Add Folder").Type("Enter folder name", "Docs").Tap("button: Add");
            Assert.Contains("snackbar: A folder named Docs already exists", app.Said());
            Assert.Single(backend.Store.Folders);

            // The first "tap/hold" line is the Docs row; item 1 of its long-press menu is Edit,
            // which opens the popup already filled with the current name.
            app.AddFile("Contract", 2).Do($"hold {app.Line("tap/hold")}").Do("1");
            Assert.Contains("entry \"Enter folder name\": Docs", app.Screen());
            app.Type("Enter folder name", "Papers").Tap("button: Add");
            Assert.Contains("label: Papers", app.Screen());
            Assert.Equal(@"MyFiles\Papers", backend.Store.Folders.Single().path);
            // Renaming the folder also moves the document's folderpath to the new name.
            Assert.Equal(@"MyFiles\Papers\", backend.Store.Documents.Single().folderpath);

            // A rename cancelled from the popup leaves Add Folder adding.
            app.Do($"hold {app.Line("tap/hold")}").Do("1").Tap("button: Cancel");
            // The Store keeps folders in the order they were added, so Extra follows Papers.
            app.Tap("Add Folder").Type("Enter folder name", "Extra").Tap("button: Add");
            Assert.Equal(new[] { @"MyFiles\Papers", @"MyFiles\Extra" }, backend.Store.Folders.Select(f => f.path));

            // The hold target is the line just after the folder's tap line; menu item 2 is Delete,
            // which first asks for confirmation.
            app.Do($"hold {app.Line("tap: [folder.png] Papers") + 1}").Do("2");
            Assert.Contains("? alert: Delete Are you sure wanto to delete this folder?", app.Screen());
            app.Do("y");
            Assert.DoesNotContain("Papers", app.Screen());
            Assert.Equal(@"MyFiles\Extra", backend.Store.Folders.Single().path);

            // Names with & and # reach the server whole: add, rename, open and back up, delete.
            app.Tap("Add Folder").Type("Enter folder name", "R&D").Tap("button: Add");
            app.Do($"hold {app.Line("tap: [folder.png] R&D") + 1}").Do("1").Type("Enter folder name", "Q&A #2").Tap("button: Add");
            Assert.Equal(new[] { @"MyFiles\Extra", @"MyFiles\Q&A #2" }, backend.Store.Folders.Select(f => f.path));
            app.Tap("tap: [folder.png] Q&A #2").Tap("left_arrow.png");
            Assert.IsType<MyFiles>(app.Phone.CurrentPage);
            app.Do($"hold {app.Line("tap: [folder.png] Q&A #2") + 1}").Do("2").Do("y");
            Assert.Equal(@"MyFiles\Extra", backend.Store.Folders.Single().path);
        }
    }
}
