/*
 * Sends SMS messages and moves documents through the program's web helpers, then reads the results
 * from the database and from the files the service writes under a root folder. SMS tests record
 * how long the outbox file already is and check only the lines added after that, since the file
 * persists between runs. Document calls are async and are awaited inside a message loop, so their
 * continuations and any message boxes run on the test thread.
 */
using System;
using System.IO;
using System.Linq;
using eShiksha.CLASSES;
using Xunit;

namespace eShiksha.Tests
{
    // SMS sending through the gateways and documents on the web service, both stood in by stubs/WebService.
    public class WebServiceTests
    {
        const string Database = "WebDb";
        /// <summary>
        /// The service's file root and port come from environment variables, with defaults for a
        /// local run.
        /// </summary>
        static readonly string Root = Environment.GetEnvironmentVariable("WEBROOT") ?? "/tmp/eshiksha-web";
        static readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBPORT") ?? "8090");

        /// <summary>
        /// Each sent SMS is one line of the outbox file; a missing file counts as nothing sent.
        /// </summary>
        static string[] Outbox() => File.Exists(Path.Combine(Root, "outbox.txt")) ? File.ReadAllLines(Path.Combine(Root, "outbox.txt")) : new string[0];

        [Fact]
        public void SmsSendingSendsEachPendingMessageOnceAndMarksIt()
        {
            Db.Create(Database);
            // TID 3 is already flagged 'Y', so only TIDs 1 and 2 are pending.
            Db.Run(Database, "INSERT INTO SMSSending VALUES (1,'Fees','Fees due 500','9811111111','N'),(2,'Exam','Result out','9822222222','N'),(3,'Fees','Old','9833333333','Y')");
            Db.Settings();
            clsGlobalVariables.SchoolDatabaseName = Database;
            Program.SchoolDatabase();
            clsGlobalVariables.SMSUserName = "school";
            clsGlobalVariables.Password = "secret";
            clsGlobalVariables.SenderID = "SCHOOL";
            // The outbox is shared and may hold earlier lines, so the count is taken before
            // sending.
            int before = Outbox().Length;

            clsGlobalVariables.SMSType = "ZSMS";
            clsCommonClass.SMSSending();
            // Each line is the number, a tab, then the message; the already-sent TID 3 is skipped.
            Assert.Equal(new[] { "9811111111\tFees due 500", "9822222222\tResult out" }, Outbox().Skip(before));
            Assert.Equal(0L, Db.Scalar(Database, "SELECT COUNT(*) FROM SMSSending WHERE SendFlag = 'N'"));

            Db.Run(Database, "INSERT INTO SMSSending VALUES (4,'Fees','Holiday','9844444444','N')");
            // The second gateway type also sends and writes the same line format.
            clsGlobalVariables.SMSType = "ZALRERA";
            clsCommonClass.SMSSending();
            Assert.Equal("9844444444\tHoliday", Outbox().Last());

            Db.Run(Database, "INSERT INTO SMSSending VALUES (5,'Fees','Unsent','9855555555','N')");
            // An unknown SMS type sends nothing: the total stays at 3 new lines and TID 5 remains
            // 'N'.
            clsGlobalVariables.SMSType = "OTHER";
            clsCommonClass.SMSSending();
            Assert.Equal(before + 3, Outbox().Length);
            Assert.Equal("N", Db.Scalar(Database, "SELECT SendFlag FROM SMSSending WHERE TID = 5"));
        }

        [Fact]
        public void DocumentsGoUpComeDownAndAreDeleted()
        {
            string name = "Fee-" + Guid.NewGuid().ToString("N") + ".txt";
            string local = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(local, "receipt 42");
            clsGlobalVariables.WebSiteDownloadURL = Url;
            clsGlobalVariables.DatabaseName = Database;
            clsGlobalVariables.ClientBackupSQLAndReportFolder = "eShikshaDocument";
            clsGlobalVariables.ClientCode = Database;
            clsGlobalVariables.LocalDocumentPath = Path.Combine(Path.GetTempPath(), "eShikshaDocuments");

            // Upload returns true and stores the file under the folder, then the database name,
            // then the file name.
            Assert.True(App.Await(() => clsFileUploadDownload.DocumentUploadOnline(name, local), out var boxes));
            Assert.Empty(boxes.Texts);
            Assert.Equal("receipt 42", File.ReadAllText(Path.Combine(Root, "eShikshaDocument", Database, name)));

            string downloaded = App.Await(() => clsFileUploadDownload.DocumentDownloadOffline(name), out boxes);
            // The download path is built with a backslash separator, whatever the platform.
            Assert.Equal(clsGlobalVariables.LocalDocumentPath + @"\" + name, downloaded);
            Assert.Equal("receipt 42", File.ReadAllText(downloaded));

            App.Await(async () => { await clsFileUploadDownload.DeleteDocumentOnline(name); return 0; }, out boxes);
            Assert.Empty(boxes.Texts);
            Assert.False(File.Exists(Path.Combine(Root, "eShikshaDocument", Database, name)));
            // Once the file is deleted, download returns "-" and shows exactly one error box.
            Assert.Equal("-", App.Await(() => clsFileUploadDownload.DocumentDownloadOffline(name), out boxes));
            Assert.StartsWith("Document Download Offline Error :", boxes.Texts.Single());
        }

        [Fact]
        public void UploadWithTheServiceDownReturnsFalse()
        {
            string local = Path.GetTempFileName();
            // With the service down, upload returns false instead of throwing and shows one
            // "SERVER DOWN" message.
            clsGlobalVariables.WebSiteDownloadURL = "http://127.0.0.1:9";
            Assert.False(App.Await(() => clsFileUploadDownload.DocumentUploadOnline("x.txt", local), out var boxes));
            Assert.StartsWith("SERVER DOWN : File Upload Error :", boxes.Texts.Single());
        }
    }
}
