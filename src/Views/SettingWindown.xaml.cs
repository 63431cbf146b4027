/*
 * Settings window of the signed-in pharmacy. It fills its fields from the saved settings and
 * starts a folder search by name. When the scan answers through ScanFinished, it shows the stored
 * path and starts watching and uploading again. It also switches starting with Windows on or off
 * and logs out.
 */
using Newtonsoft.Json;
using Recekon.Controllers;
using Recekon.Models;
using Recekon.Properties;
using System.Windows;

namespace Recekon.Views
{
    public partial class SettingWindown : Window
    {
        public Controller controller;

        public SettingWindown(Controller controller)
        {
            InitializeComponent();
            this.controller = controller;
            // Settings.Default.Pharmacy holds the pharmacy as JSON. If deserializing gives null,
            // the ?. leaves the name null instead of throwing.
            PharmacyName.Text = JsonConvert.DeserializeObject<Pharmacy>(Settings.Default.Pharmacy)?.name;
            SipsName.Text = Settings.Default.SipsName;
            SipsPath.Text = Settings.Default.SipsPath;
            StartUpWithWindows.IsChecked = controller.startUpController.GetStatusStartUpInSetting();
        }

        /// <summary>
        /// The button stays disabled until the scan worker answers through ScanFinished.
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            SearchButton.IsEnabled = false;
            Message.Text = "";
            controller.SearchAndSaveSipsPath(SipsName.Text);
        }

        public void ScanFinished(bool success)
        {
            SearchButton.IsEnabled = true;
            if (!success)
            {
                Message.Text = Properties.Resources.ScanException;
                return;
            }
            // Reads back the path that the search stored in the settings. SaveFileConfig runs
            // before InitWatchFile and UploadAllSips.
            SipsPath.Text = Settings.Default.SipsPath;
            controller.SaveFileConfig();
            controller.InitWatchFile();
            controller.UploadAllSips();
        }

        private void StartUpWithWindows_Click(object sender, RoutedEventArgs e)
        {
            controller.ChangeStatusStartUpWithWindow(StartUpWithWindows.IsChecked == true);
        }

        /// <summary>
        /// CheckLogined then finds no sign-in and raises OPEN_LOGIN_WINDOW.
        /// </summary>
        private void LogoutButton_Click(object sender, RoutedEventArgs e)
        {
            controller.Logout();
            controller.CheckLogined();
        }
    }
}
