/*
 * Three static helpers move documents between this desktop client and a web server whose base
 * address, folder and client identifiers come from shared global settings. Upload posts a local
 * file as multipart form data, download saves a named server file into a local document folder,
 * and delete sends an HTTP DELETE for a named file. None of them throws to the caller: failures
 * show a message box and return false, "-", or nothing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace eShiksha.CLASSES
{
    public class clsFileUploadDownload
    {
        /// <summary>
        /// Returns true only for a success status code; a non-success status or any exception shows
        /// a message box and returns false, so callers should check the result.
        /// </summary>
        public static async Task<bool> DocumentUploadOnline(string NewFileName, string LocalFilePath)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Ten minutes replaces HttpClient's default 100-second timeout so large files
                    // can finish uploading.
                    client.Timeout = TimeSpan.FromMinutes(10);
                    var content = new MultipartFormDataContent();
                    // The request is sent inside this using block because the stream must stay
                    // open until PostAsync has read all of it.
                    using (var fileStream = File.OpenRead(LocalFilePath))
                    {
                        var fileContent = new StreamContent(fileStream);
                        fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                        // The server receives the file under the form field "file" with
                        // NewFileName as its name; the local file name is not sent.
                        content.Add(fileContent, "file", NewFileName);


                        // The target folder and client code travel in the query string, while the
                        // file itself travels in the request body.
                        string WebUrlPath = clsGlobalVariables.WebSiteDownloadURL + "/api/FileUploadDownload/UploadFileCustom?" +
                            "MainFolder=" + clsGlobalVariables.ClientBackupSQLAndReportFolder +
                            "&ClientCode="+ clsGlobalVariables.ClientCode;


                        var response = await client.PostAsync(WebUrlPath, content);
                        if (response.IsSuccessStatusCode)
                        {
                            Console.WriteLine("File uploaded successfully.");
                            Cursor.Current = Cursors.Default;
                            return true;
                        }
                        else
                        {
                            Console.WriteLine("Error: " + response.StatusCode);
                            MessageBox.Show("DocumentUploadOnline Function - Response Message : " + response.ReasonPhrase,
                                "Restart Application Pool", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Cursor.Current = Cursors.Default;
                            return false;
                        }
                    }
                }
            }
            catch (Exception EX)
            {
                MessageBox.Show("SERVER DOWN : File Upload Error :" + EX.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }
        /// <summary>
        /// Returns the full local path on success or "-" on failure, so callers must compare
        /// against "-". The whole download finishes before the task is returned.
        /// </summary>
        public static async Task<string> DocumentDownloadOffline(string FileName)
        {
            Cursor.Current = Cursors.WaitCursor;
            // For example, FileName "a.pdf" with DatabaseName "db1" requests base +
            // "/eShikshaDocument/db1/a.pdf" and saves it as LocalDocumentPath + "\a.pdf".
            string WebUrlPath = clsGlobalVariables.WebSiteDownloadURL + "/eShikshaDocument/" + clsGlobalVariables.DatabaseName + "/" + FileName;

            // The folder is created first because WebClient.DownloadFile does not create missing
            // directories.
            if (!Directory.Exists(clsGlobalVariables.LocalDocumentPath)) { Directory.CreateDirectory(clsGlobalVariables.LocalDocumentPath); }
            string LocalDocumentPath = clsGlobalVariables.LocalDocumentPath + @"\" + FileName;

            try
            {
                using (System.Net.WebClient myWebClient = new System.Net.WebClient())
                {
                    // An existing local file with the same name is overwritten.
                    myWebClient.DownloadFile(WebUrlPath, LocalDocumentPath);
                }
                Cursor.Current = Cursors.Default;
                return LocalDocumentPath;
            }
            catch (Exception EX)
            {
                MessageBox.Show("Document Download Offline Error :" + EX.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Cursor.Current = Cursors.Default;
                return "-";
            }
        }
        /// <summary>
        /// The server file is identified by DatabaseName, passed as ClientCode, plus the file name.
        /// The caller gets no result, so a failed delete is only visible through the message box.
        /// </summary>
        public static async Task DeleteDocumentOnline(string FileName)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                using (HttpClient client = new HttpClient())
                {
                    string WebUrlPath = clsGlobalVariables.WebSiteDownloadURL + "/api/FileUploadDownload/DeleteFile?ClientCode=" +
                        clsGlobalVariables.DatabaseName + "&FileName=" + FileName;
                    using (HttpResponseMessage response = await client.DeleteAsync(WebUrlPath))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            Console.WriteLine("File uploaded successfully.");
                        }
                        else
                        {
                            MessageBox.Show("File Upload Failed :" + response.RequestMessage, "Upload Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception EX)
            {
                MessageBox.Show("File Upload Error :" + EX.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
