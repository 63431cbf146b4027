/*
 * Moves the slow work off the UI thread using three BackgroundWorkers: one uploads a single SIPS
 * file, one logs in, and one scans the disks for the SIPS folder. Each reports its result through
 * Controller.BackgroundWorkerHanleCallBack, which raises Controller.eventCallBack from the
 * worker's thread. When an upload finishes, the completion handler takes the next name off the
 * shared queue while holding its lock, so queued files are sent one after another.
 */
using Recekon.Api;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using static Recekon.Utils.Const;

namespace Recekon.Controllers
{
    public class BackgroundWorkerController
    {
        public BackgroundWorker backgroundWorkerUploadSips;
        public BackgroundWorker backgroundWorkerLogin;
        public BackgroundWorker backgroundWorkerScanSips;
        /// <summary>
        /// Set in the constructor after the workers are built; the handlers use it to reach the
        /// other controllers and to raise callbacks.
        /// </summary>
        Controller controller;

        public BackgroundWorkerController(Controller controller)
        {
            backgroundWorkerUploadSips = new BackgroundWorker();
            backgroundWorkerLogin = new BackgroundWorker();
            backgroundWorkerScanSips = new BackgroundWorker();
            backgroundWorkerUploadSips.DoWork += new DoWorkEventHandler(BackgroundWorkerUploadSips);
            backgroundWorkerUploadSips.RunWorkerCompleted += BackgroundWorkerUploadSipsCompleted;
            backgroundWorkerLogin.DoWork += BackgroundWorkerLogin;
            backgroundWorkerScanSips.DoWork += BackgroundWorkerScanSips;
            this.controller = controller;
        }

        /// <summary>
        /// Runs after every upload, whatever its result, and starts the next queued file.
        /// UploadFileSips skips names that fail VerifyFileSips, so an empty queue simply ends the
        /// chain.
        /// </summary>
        private void BackgroundWorkerUploadSipsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (Controller.sipsNameListLock)
            {
                if (Controller.sipsNameList.Count > 0)
                {
                    controller.UploadFileSips(Controller.sipsNameList.Dequeue().ToString());
                }
            }
        }

        /// <summary>
        /// Makes at most three tries per file. A status that settles the file sets recall to 0 and
        /// stops. Any other status, such as 500, is logged and retried at once, while an exception
        /// waits one second before the next try. After three failures the file stays in both
        /// folders, so a later UploadAllSips scan lists it again.
        /// </summary>
        public void BackgroundWorkerUploadSips(object sender, DoWorkEventArgs e)
        {
                int recall = 3;
                while (recall > 0)
                {
                    recall--;
                    StreamContent streamContent = null;
                    try
                    {
                        // The argument is the bare file name; the data file and the index file
                        // share this name in their two folders.
                        string fileName = (string)e.Argument;
                        Controller.log.Debug("\n start upload file sips: " + fileName);
                        Client client = new Client();
                        MultipartFormDataContent form = new MultipartFormDataContent();
                        string file = Path.Combine(Properties.Settings.Default.SipsPathData, fileName);
                        string fileIndex = Path.Combine(Properties.Settings.Default.SipsPathIndex, fileName);
                        // Opened before the request and disposed in the finally below, so no try
                        // leaves the file locked.
                        streamContent = new StreamContent(File.OpenRead(file));
                        client.AddFileToForm(streamContent, form, file, "file");
                        form.Add(new StringContent(AuthController.Password), "password");

                        HttpResponseMessage response = client.UploadFile(Properties.Settings.Default.UriUploadSips, form);

                        Controller.log.Debug(response.StatusCode);

                        try
                        {
                            Controller.log.Debug(response.Content.ReadAsStringAsync().Result);
                        }
                        catch (Exception exception)
                        {
                            Controller.log.Debug(exception.ToString());
                        }

                        switch (response.StatusCode)
                        {
                            // Account problems end the tries and notify the UI; the files stay on
                            // disk.
                            case System.Net.HttpStatusCode.BadRequest:
                            case System.Net.HttpStatusCode.Forbidden:
                                recall = 0;
                                controller.BackgroundWorkerHanleCallBack(TypeCallBack.ACCOUNT_TERMINATED);
                                break;

                            // A 401 means the stored credentials are no longer accepted, so the UI
                            // is told to log out.
                            case System.Net.HttpStatusCode.Unauthorized:
                                recall = 0;
                                controller.BackgroundWorkerHanleCallBack(TypeCallBack.AUTO_LOGOUT);
                                break;

                            case System.Net.HttpStatusCode.OK:
                            case System.Net.HttpStatusCode.Created:
                            case System.Net.HttpStatusCode.Accepted:
                            case System.Net.HttpStatusCode.ResetContent:
                            case System.Net.HttpStatusCode.PartialContent:
                            // A 422 is handled like an accepted upload, so the file is deleted and
                            // not sent again.
                            case (System.Net.HttpStatusCode)422:
                                recall = 0;
                                try
                                {
                                    if (streamContent != null)
                                    {
                                        // The open stream still holds the data file, so it must be
                                        // closed before the delete; disposing it again in finally
                                        // is allowed.
                                        streamContent.Dispose();
                                    }
                                    // The index file goes first. GetAllFileInFolder scans only the
                                    // index folder, so a data file that cannot be deleted is not
                                    // queued again.
                                    File.Delete(fileIndex);
                                    File.Delete(file);
                                    Controller.log.Debug("Deleted success" + fileName);
                                }
                                catch (Exception exception)
                                {
                                    Controller.log.Error("Can't delete file" + fileName + ": " + exception);
                                }
                                break;
                            default:
                                Controller.log.Info("Upload Fail " + fileName);
                            break;
                        }
                    }
                    catch (Exception exception)
                    {
                        Controller.log.Error(exception);
                        // The pause happens only on exceptions, such as a missing file or a failed
                        // connection.
                        System.Threading.Thread.Sleep(1000);
                    }
                    finally
                    {
                        streamContent?.Dispose();
                    }
                }
            
        }

        /// <summary>
        /// typeCallBack starts as LOGIN_FAIL. An exception that is not an AuthExceptions, such as a
        /// failed connection or an unexpected reply, therefore still reports LOGIN_FAIL from the
        /// finally before it ends the worker's run.
        /// </summary>
        private void BackgroundWorkerLogin(object sender, DoWorkEventArgs e)
        {
            TypeCallBack typeCallBack = TypeCallBack.LOGIN_FAIL;
            try
            {
                Models.User user = (Models.User)e.Argument;
                var pharmacy = controller.authController.Login(user);
                // The pharmacy is kept as JSON in the settings; AuthController.Logout clears this
                // value.
                Properties.Settings.Default.Pharmacy = Newtonsoft.Json.JsonConvert.SerializeObject(pharmacy);
                Properties.Settings.Default.Save();
                typeCallBack = TypeCallBack.LOGIN_SUCCESS;
            }
            catch (Exceptions.AuthExceptions authExceptions)
            {
                typeCallBack = authExceptions.typeCallBack;
            }
            finally
            {
                controller.BackgroundWorkerHanleCallBack(typeCallBack);
            }
        }

        /// <summary>
        /// The outcome is sent only through callbacks. StartScan throws ScanNotFoundExceptions when
        /// no folder matches, and that becomes SCAN_FAIL.
        /// </summary>
        private void BackgroundWorkerScanSips(object sender, DoWorkEventArgs e)
        {
            string sipsName = (string)e.Argument;
            try
            {
                controller.fileController.StartScan(sipsName);
                controller.BackgroundWorkerHanleCallBack(TypeCallBack.SCAN_SUCCESS);
            }
            catch (Exception)
            {
                Controller.log.Error("Scan file error : " + sipsName);
                controller.BackgroundWorkerHanleCallBack(TypeCallBack.SCAN_FAIL);
            }
        }
    }
}
