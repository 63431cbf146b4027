/*
 * Keeps the app running in the system tray. Closing the settings window only hides it, and a tray
 * icon with a double-click action and a two-item menu brings the window back or exits the process.
 * The _isExit flag is the only way a close gets past the closing handler.
 */
using Recekon.Views;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace Recekon.Controllers
{
    public class BackgroundRunController
    {
        private SettingWindown settingWindown;
        private bool _isExit;
        /// <summary>
        /// Static so that Controller.Logout can hide and dispose it; it is null after logout or
        /// exit.
        /// </summary>
        public static NotifyIcon notifyIcon;

        public BackgroundRunController(SettingWindown settingWindown)
        {
            this.settingWindown = settingWindown;
            Init();
        }

        public void Init()
        {
            // Closes are turned into hides from the moment the controller is built.
            settingWindown.Closing += new CancelEventHandler(SettingWindowClosing);
            notifyIcon = new NotifyIcon();
            notifyIcon.DoubleClick += (s, args) => ShowSettingWindow();
            System.IO.Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Assets/iconapp.ico")).Stream;
            notifyIcon.Icon = new Icon(iconStream);
            notifyIcon.Visible = true;
            CreateContextMenu();
        }

        private void CreateContextMenu()
        {
            notifyIcon.ContextMenuStrip = new ContextMenuStrip();
            notifyIcon.ContextMenuStrip.Items.Add("設定").Click += (s, e) => ShowSettingWindow();
            // The first item shows the settings window; the second exits the app.
            notifyIcon.ContextMenuStrip.Items.Add("終了").Click += (s, e) => ExitApplication();
        }

        private void ExitApplication()
        {
            // Must be set before Close, or SettingWindowClosing would cancel the close.
            _isExit = true;
            settingWindown.Close();
            settingWindown.controller.watchFileController.StopWatchFile();
            // Disposed so the icon does not stay in the tray after the process ends.
            notifyIcon.Dispose();
            notifyIcon = null;
            System.Environment.Exit(0);
        }

        public void ShowSettingWindow()
        {
            if (settingWindown.IsVisible)
            {
                // A minimized window is restored first, since Activate alone would leave it
                // minimized.
                if (settingWindown.WindowState == System.Windows.WindowState.Minimized)
                {
                    settingWindown.WindowState = WindowState.Normal;
                }
                settingWindown.Activate();
            }
            else
            {
                settingWindown.Show();
            }
        }

        private void SettingWindowClosing(object sender, CancelEventArgs e)
        {
            if (!_isExit)
            {
                e.Cancel = true;
                settingWindown.Hide();
            }
        }
    }
}
