/*
 * Runs the update from a window. On load, a BackgroundWorker ends running copies of the main
 * application and downloads the update archive into the current directory, reporting progress
 * through DownloadModel. When the worker completes, the archive is unpacked over the install
 * folder and deleted, the main application is started, and the window closes. The download outcome
 * travels through the update_status field, and every step rebuilds the archive path from the
 * current directory. Errors are shown in message boxes rather than thrown.
 */
using ApplicationUpdate;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting.Native.Extensions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace UpdateApplication
{
    public partial class MainWindow : ThemedWindow
    {
        /// <summary>
        /// Plain auto-properties without change notification; the download code writes progress to
        /// DownloadModel instead.
        /// </summary>
        public double DownloadProgress { get; set; }
        public string DownloadSuccess { get; set; }
        public Model DownloadModel { get; set; }

        #region local variable
        private BackgroundWorker bgUpdate { get; set; }
        /// <summary>
        /// Matched as a substring of process names, so any process whose name contains it is ended;
        /// it also builds the path of the executable that is relaunched.
        /// </summary>
        private string main_application_name = "TiktokChromeManager";
        private string update_application_name = "UpdateApplication";
        private string urlUpdate = "https://downloads.example/tiktok-chrome-manager/update.zip";
        MyWebContent web = new MyWebContent();
        /// <summary>
        /// Set true only by DownloadFile after the whole response has been written; ProcessUpdate
        /// reads it to decide whether to report success.
        /// </summary>
        private bool update_status;
        private WebClient webClient;
        Process[] processes;
        #endregion
        public MainWindow() 
        {
            InitializeComponent();
            // Makes the window its own binding source.
            DataContext = this;
            bgUpdate = new BackgroundWorker();
            bgUpdate.DoWork += BgUpdate_DoWork;
            bgUpdate.RunWorkerCompleted += BgUpdate_RunWorkerCompleted;
            DownloadModel = new Model();
            // Starts the text at 0% before any bytes arrive.
            DownloadModel.DownloadSuccess = "0%";
        }
        #region Backgroundworker methods
        private void BgUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            // Makes up to 20 rounds, and each round ends every matching process. It stops at the
            // first round that finds none, for example after two rounds if the first round ends
            // two processes; after round 20 it proceeds even if matches remain.
            for (int i = 20; i > 0; i--)
            {
                if (!CheckApplicationIsRunning())
                {
                    break;
                }
            }
            // Runs on the worker thread, so the blocking download does not freeze the window.
            ProcessUpdate();
        }
        private void BgUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Same path DownloadFile writes to; when the file is absent, nothing is extracted
                // but the main application is still started.
                string zipFilePath = Directory.GetCurrentDirectory() + "\\" + "update.zip"; 

                // Check if the ZIP file exists
                if (File.Exists(zipFilePath))
                {
                    // Get the current directory
                    string currentDirectory = Directory.GetCurrentDirectory();
                    string basePath = Path.GetFullPath(currentDirectory);
                    // The trailing separator makes the prefix check exact: with the base C:\App\,
                    // an entry resolving to C:\AppOld\x.dll fails the check, whereas the base
                    // C:\App would accept it.
                    if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        basePath += Path.DirectorySeparatorChar;
                    }

                    // Open the ZIP file
                    using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
                    {
                        // GetFullPath resolves any .. segments in entry names, so an entry such as
                        // ../x.dll resolves above the install folder and fails the prefix check.
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Get the full path of the extracted file
                            string destinationPath = Path.GetFullPath(Path.Combine(currentDirectory, entry.FullName));

                            // Skip entries that would end up outside the install folder
                            if (!destinationPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }

                            // If the entry is a directory, create it
                            if (entry.FullName.EndsWith("/"))
                            {
                                Directory.CreateDirectory(destinationPath);
                            }
                            else
                            {
                                // If the file already exists, it will be overwritten
                                if (File.Exists(destinationPath))
                                {
                                    // ExtractToFile without the overwrite flag throws when the
                                    // target exists, so the old file is removed first. If Delete
                                    // throws, the remaining entries are not extracted, the main
                                    // application is not started, and the catch shows the error.
                                    File.Delete(destinationPath);
                                }

                                // Creates parent folders for nested entries whose folder has no
                                // directory entry of its own in the archive.
                                Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
                                // Extract the file
                                entry.ExtractToFile(destinationPath);
                            }
                        }
                    }
                    // Removed only after every entry has been processed.
                    File.Delete(zipFilePath);
                }
                // Also runs when no archive exists, so a failed download still ends by starting
                // whatever main executable is installed.
                Process.Start(Directory.GetCurrentDirectory() + "\\" + main_application_name + ".exe");
                Close();
            }
            catch (Exception ex)
            {
                // On any error the window stays open and the main application is not started.
                DevExpress.Xpf.Core.DXMessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region Process update
        private bool CheckApplicationIsRunning()
        {
            bool isRunning = false;
            try
            {
                processes = Process.GetProcesses();
                foreach (Process p in processes)
                {
                    if (p.ProcessName.Contains(main_application_name))
                    {
                        // Ends the process without prompting. If Kill throws, the catch stops the
                        // check for the rest of that snapshot; when nothing was ended before that,
                        // false is returned and the caller's loop ends.
                        p.Kill();
                        isRunning = true;
                    }
                }
            }
            catch (Exception ex) { }
            return isRunning;
        }
        private void ProcessUpdate()
        {
            DownloadModel.Message = "Get version information...";
            DownloadModel.Message = "Get list files to download..."; 
            try
            {
                // Deleting a leftover archive keeps the completion step from extracting a stale
                // one when this download fails before the file is created.
                string filePath = Directory.GetCurrentDirectory() + "\\" + "update.zip";
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                DownloadModel.Message = "Downloading...";
                // DownloadFile reports its own errors and does not rethrow, so a failure leaves
                // update_status false and the method returns here without the success message.
                DownloadFile(urlUpdate).Await();
                if (!update_status) return;
                DownloadModel.Message = "Download success.";
                // Keeps the worker busy for one second before the completion step runs.
                Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(ex.ToString());

            }
        }
        #endregion

        public async Task DownloadFile(string url)
        {
            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                handler.SslProtocols = System.Security.Authentication.SslProtocols.Tls
                                    | System.Security.Authentication.SslProtocols.Tls11
                                    | System.Security.Authentication.SslProtocols.Tls12;

                // The OR keeps protocols already enabled process-wide, such as the TLS 1.2 setting
                // from MyWebContent.GET, and adds these three.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls
                                                      | SecurityProtocolType.Tls11
                                                      | SecurityProtocolType.Tls12;
                using (HttpClient client = new HttpClient(handler))
                {
                    string filePath = Directory.GetCurrentDirectory() + "\\" + "update.zip";

                    // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                    // to disk in chunks rather than buffered whole in memory.
                    using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    using (HttpContent content = response.Content)
                    {
                        // A non-success status throws before the file is created, so no archive is
                        // left and extraction is skipped.
                        response.EnsureSuccessStatusCode();
                        // Get the total file size
                        long? contentLength = content.Headers.ContentLength;

                        using (FileStream fileStream = File.Create(filePath))
                        using (Stream stream = await content.ReadAsStreamAsync())
                        {
                            byte[] buffer = new byte[8192]; // Adjust the buffer size as needed
                            int bytesRead;
                            long totalBytesRead = 0;

                            while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await fileStream.WriteAsync(buffer, 0, bytesRead);
                                totalBytesRead += bytesRead;

                                // Calculate and report progress
                                if (contentLength.HasValue && contentLength.Value > 0)
                                {
                                    // Example: after 4,096 of 16,384 bytes the ratio is 0.25,
                                    // giving 25. The int cast truncates, so 99.9% shows as 99
                                    // until the last chunk arrives.
                                    int progress = (int)((double)totalBytesRead / contentLength.Value * 100);
                                    UpdateProgressBar(progress);
                                }
                            }
                        }
                        // Reached only after the whole body is written, so an exception at any
                        // earlier step leaves update_status false.
                        update_status = true;
                    }
                }
            }
            catch (Exception e) 
            { 
                // Shows the URL and target path together with the error, and nothing is rethrown.
                DevExpress.Xpf.Core.DXMessageBox.Show(url + "-" + Directory.GetCurrentDirectory() + "\\update.zip\n" + e.ToString());

            }
        }
        private void UpdateProgressBar(int progress)
        {
            // Called from the download loop, off the UI thread; both setters raise
            // PropertyChanged.
            DownloadModel.DownloadProgress = progress;
            DownloadModel.DownloadSuccess = progress.ToString() +"%";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Checking IsBusy keeps a repeated Loaded event from starting a second run, because
            // RunWorkerAsync throws while the worker is busy.
            if (bgUpdate.IsBusy == false)
            {
                bgUpdate.RunWorkerAsync();
            }
        }
    }
}
