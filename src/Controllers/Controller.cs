/*
 * Wires the sub-controllers together and turns their results into TypeCallBack events for the UI.
 * New SIPS files flow from the file watcher into HandleCreateFile, then through a shared queue
 * guarded by sipsNameListLock, to a single upload worker that sends one file at a time; its
 * completion handler dequeues the next. Start-up helpers read files left in local application data
 * by setup or by an earlier version, to carry over the startup choice and the SIPS paths.
 * eventCallBack is invoked directly, so a handler should be attached before CheckLogined or any
 * worker runs.
 */
using Newtonsoft.Json;
using Recekon.Exceptions;
using Recekon.Models;
using Recekon.Properties;
using Recekon.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Recekon.Controllers
{
    public class Controller
    {
        public WatchFileSystemController watchFileController;
        public AuthController authController;
        public FileController fileController;
        public StartUpController startUpController;
        UtilsFunction utilsFunction;
        BackgroundWorkerController backgroundWorkerController;
        /// <summary>
        /// Non-generic and shared; it is touched from the watcher, the UI and worker completion,
        /// each under sipsNameListLock, which also keeps the upload worker from starting twice.
        /// </summary>
        public static Queue sipsNameList = new Queue();
        public static readonly object sipsNameListLock = new object();
        /// <summary>
        /// Logger shared by the controllers here, named after App.
        /// </summary>
        public static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(App));
        /// <summary>
        /// Raised on the calling thread by CheckLogined and on worker threads through
        /// BackgroundWorkerHanleCallBack, so handlers that touch the UI may need to move to the UI
        /// thread.
        /// </summary>
        public event EventHandler<Const.TypeCallBack> eventCallBack;

        public Controller()
        {
            fileController = new FileController();
            watchFileController = new WatchFileSystemController();
            authController = new AuthController();
            utilsFunction = new UtilsFunction();
            startUpController = new StartUpController();
            backgroundWorkerController = new BackgroundWorkerController(this);
        }


        /// <summary>
        /// Applies a startup choice left in a setup file, once. The exact text "Run with windows"
        /// turns start-with-Windows on and any other text turns it off; the file is then deleted,
        /// so the next launch skips this step. Returns true only when the file was present.
        /// </summary>
        internal bool CheckStatusStartUpInSetup()
        {
            string fileSetup = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sentry\\RecekonSetupValue.txt";
            log.Debug("Start With windown " + System.IO.File.Exists(fileSetup) + "in path" + fileSetup);
            if (System.IO.File.Exists(fileSetup))
            {
                if (System.IO.File.ReadAllText(fileSetup) == "Run with windows")
                {
                    ChangeStatusStartUpWithWindow(true);
                }
                else
                {
                    ChangeStatusStartUpWithWindow(false);
                }
                System.IO.File.Delete(fileSetup);
           

            return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the SIPS paths from the config file in local application data when its
        /// versionCode is lower than Const.VERSION_CODE. For example, a stored 3 against a current
        /// 4 copies the four paths and returns true; an equal code, or a missing file, returns
        /// false.
        /// </summary>
        internal bool CheckVersionUpgrade()
        {
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string configPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sentry\\Config.txt";
            if (System.IO.File.Exists(configPath))
            {
                var configFile = System.IO.File.ReadAllText(configPath);
                log.Debug("version now: " + Const.VERSION_CODE.ToString() + " - version assembly: " + version);
                Config config = JsonConvert.DeserializeObject<Config>(configFile);
                log.Debug("version in config" + config.versionCode.ToString());
                if (config.versionCode < Const.VERSION_CODE)
                {
                    Properties.Settings.Default.SipsPath = config.sipsPath;
                    Properties.Settings.Default.SipsName = config.sipsName;
                    Properties.Settings.Default.SipsPathIndex = config.sipsPathIndex;
                    Properties.Settings.Default.SipsPathData = config.sipsPathData;
                    Properties.Settings.Default.ApplicationVersion = version;
                    Properties.Settings.Default.Save();
                    return true;
                }
            }
            return false;
        }

        public void SaveFileConfig()
        {
            string configPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sentry\\Config.txt";
            // Only an installer makes the Sentry folder.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(configPath));
            // Stores the current VERSION_CODE, so CheckVersionUpgrade returns false afterwards
            // until that constant is raised.
            Config config = new Config(Assembly.GetExecutingAssembly().GetName().Version.ToString(), Const.VERSION_CODE, Settings.Default.SipsPath, Settings.Default.SipsName, Settings.Default.SipsPathIndex, Settings.Default.SipsPathData);
            System.IO.File.WriteAllText(configPath, JsonConvert.SerializeObject(config));
        }

        public void RemoveFileSetup()
        {
            string fileSetup = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sentry\\RecekonSetupValue.txt";
            if (System.IO.File.Exists(fileSetup))
            {
                System.IO.File.Delete(fileSetup);
            }
        }

        /// <summary>
        /// Replaces the queue with a fresh list of names from the index folder and starts the first
        /// one; the rest are sent one by one as each upload completes. Names queued earlier are
        /// dropped, but any file still in the index folder is listed again.
        /// </summary>
        public void UploadAllSips()
        {
            lock (sipsNameListLock)
            {
                sipsNameList = fileController.GetAllFileInFolder(Settings.Default.SipsPathIndex);

                if (sipsNameList.Count > 0)
                {
                    UploadFileSips(sipsNameList.Dequeue().ToString());
                }
            }
        }

        ///<summary>
        ///Tìm kiếm file sips trong tất cả những ổ đĩa.
        ///</summary>        
        public void SearchAndSaveSipsPath(string sipsName, bool runBackground = true)
        {
            // Run in the background, the result arrives as SCAN_SUCCESS or SCAN_FAIL. Run inline,
            // a missing folder throws ScanNotFoundExceptions to the caller.
            if (runBackground)
            {
                backgroundWorkerController.backgroundWorkerScanSips.RunWorkerAsync(sipsName);
                return;
            }

           fileController.StartScan(sipsName);
        }

        public void InitWatchFile()
        {
            watchFileController.WatchFileSipsCreate(HandleCreateFile);
        }

       /// <summary>
       /// The lock is reentrant, so UploadAllSips can take it again inside. When the worker is
       /// idle, a full rescan replaces queuing this one name and picks up the new file too. When
       /// the worker is busy, only a name that passes VerifyFileSips is queued.
       /// </summary>
       public void HandleCreateFile(string fileName)
        {
            lock (sipsNameListLock)
            {
                if (!backgroundWorkerController.backgroundWorkerUploadSips.IsBusy)
                {
                    UploadAllSips();
                }
                else if (utilsFunction.VerifyFileSips(fileName))
                {
                    sipsNameList.Enqueue(fileName);
                }
            }
        }

        ///<summary>
        ///Gửi file sips lên server.
        ///</summary>        
        public void UploadFileSips(string fileName)
        {
            // A name that fails VerifyFileSips is skipped by recursing to the next queued name,
            // one call for each skipped name. The queue is used here without taking the lock, so
            // every caller holds sipsNameListLock.
            if (!utilsFunction.VerifyFileSips(fileName))
            {
                log.Error("file: " + fileName + "not found in folder data or index");
                if (sipsNameList.Count > 0)
                {
                    UploadFileSips(sipsNameList.Dequeue().ToString());
                }
                return;
            }
            if (!backgroundWorkerController.backgroundWorkerUploadSips.IsBusy)
            {
                backgroundWorkerController.backgroundWorkerUploadSips.RunWorkerAsync(fileName);
            }
            else
            {
                // A file that arrives while the worker is busy waits here until the completion
                // handler reaches it.
                sipsNameList.Enqueue(fileName);
            }
        }

        public void Login(string phoneNumber, string password)
        {
            // Checked on the caller's thread, so an empty field throws at once with the LoginFail
            // message and never reaches the worker.
            if (phoneNumber == "" || password == "") {
                throw new AuthExceptions();
            }
            User user = new User(phoneNumber, password);
            
                backgroundWorkerController.backgroundWorkerLogin.RunWorkerAsync(user);
        }

        public void CheckLogined()
        {
            // && stops early, so the password file is read only after the token file decrypts;
            // both are needed to open the settings window.
            bool isApiTokenExist = authController.GetApiToken() && authController.GetPassword();
            eventCallBack(this, isApiTokenExist ? Const.TypeCallBack.OPEN_SETTING_WINDOW : Const.TypeCallBack.OPEN_LOGIN_WINDOW);
        }

        public void Logout()
        {
            watchFileController.StopWatchFile();
            authController.Logout();
            // Hides and disposes the tray icon that BackgroundRunController created, then clears
            // the shared reference.
            BackgroundRunController.notifyIcon.Visible = false;
            BackgroundRunController.notifyIcon.Dispose();
            BackgroundRunController.notifyIcon = null;
            log.Debug("-----LOG OUT------");
        }

        public void ChangeStatusStartUpWithWindow(bool status)
        {
            startUpController.EnableOrDisableStartUp(status);
        }

        public void BackgroundWorkerHanleCallBack(Const.TypeCallBack typeCallBack)
        {
            eventCallBack(this, typeCallBack);
        }
    }
}
