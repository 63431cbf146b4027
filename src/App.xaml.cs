using Recekon.Controllers;
using Recekon.Views;
using System.Windows;
using static Recekon.Utils.Const;

namespace Recekon
{
    /// <summary>
    /// The start: one Controller for the whole program. Callbacks come from worker and watcher
    /// threads and are handled on the UI thread.
    /// </summary>
    public partial class App : Application
    {
        private Controller controller;
        private LoginWindow loginWindow;
        /// <summary>
        /// The settings window of the signed-in pharmacy; null while nobody is signed in.
        /// </summary>
        private SettingWindown settingWindown;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            controller = new Controller();
            controller.eventCallBack += (s, typeCallBack) => Dispatcher.Invoke(() => HandleCallBack(typeCallBack));
            controller.CheckStatusStartUpInSetup();
            controller.CheckVersionUpgrade();
            controller.CheckLogined();
        }

        private void HandleCallBack(TypeCallBack typeCallBack)
        {
            switch (typeCallBack)
            {
                case TypeCallBack.OPEN_LOGIN_WINDOW:
                    OpenLoginWindow("");
                    break;
                case TypeCallBack.OPEN_SETTING_WINDOW:
                    OpenSettingWindow();
                    break;
                case TypeCallBack.LOGIN_SUCCESS:
                    OpenSettingWindow();
                    loginWindow.Close();
                    break;
                case TypeCallBack.LOGIN_FAIL:
                    loginWindow?.ShowMessage(Recekon.Properties.Resources.LoginFail);
                    break;
                case TypeCallBack.ACCOUNT_IP_LOCKED:
                    loginWindow?.ShowMessage(Recekon.Properties.Resources.AccountIpLocked);
                    break;
                case TypeCallBack.API_UNAVAILABLE:
                    loginWindow?.ShowMessage(Recekon.Properties.Resources.ApiUnavailable);
                    break;
                // From the login worker while nobody is signed in, from an upload otherwise.
                case TypeCallBack.ACCOUNT_TERMINATED when settingWindown == null:
                    loginWindow?.ShowMessage(Recekon.Properties.Resources.AccountTerminated);
                    break;
                case TypeCallBack.ACCOUNT_TERMINATED:
                    Logout(Recekon.Properties.Resources.AccountTerminated);
                    break;
                // Controller.Logout may not run twice: a later one is ignored.
                case TypeCallBack.AUTO_LOGOUT when settingWindown != null:
                    Logout(Recekon.Properties.Resources.AutoLogout);
                    break;
                case TypeCallBack.SCAN_SUCCESS:
                case TypeCallBack.SCAN_FAIL:
                    settingWindown?.ScanFinished(typeCallBack == TypeCallBack.SCAN_SUCCESS);
                    break;
            }
        }

        private void Logout(string message)
        {
            controller.Logout();
            OpenLoginWindow(message);
        }

        /// <summary>
        /// Closing the login window without signing in ends the program.
        /// </summary>
        private void OpenLoginWindow(string message)
        {
            settingWindown?.Hide();
            settingWindown = null;
            loginWindow = new LoginWindow(controller);
            loginWindow.Closed += (s, e) => { if (settingWindown == null) Shutdown(); };
            loginWindow.ShowMessage(message);
            loginWindow.Show();
        }

        private void OpenSettingWindow()
        {
            settingWindown = new SettingWindown(controller);
            new BackgroundRunController(settingWindown);
            settingWindown.Show();
            controller.InitWatchFile();
            controller.UploadAllSips();
        }
    }
}
