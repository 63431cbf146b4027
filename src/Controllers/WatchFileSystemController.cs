/*
 * Watches the folder named by the SipsPathIndex setting and passes each newly created file's name
 * to a caller-supplied callback. The watcher is static, so only one watch exists across all
 * instances, and each new watch first tears down the previous one.
 */
using Recekon.Utils;
using System;
using System.Windows;

namespace Recekon.Controllers
{
    public delegate void HandleCreateFileDelegate(String fileName);

    public class WatchFileSystemController
    {
        private HandleCreateFileDelegate handleCreateFileDelegate;
        private static System.IO.FileSystemWatcher fileSystem;
        private UtilsFunction utilsFunction = new UtilsFunction();


        public void WatchFileSipsCreate(HandleCreateFileDelegate handleCreateFileDelegate)
        {
            // Releases any earlier watcher first, even one started by another instance.
            StopWatchFile();
            Controller.log.Debug("Stop watch file befor start");
            string watchFolder = Properties.Settings.Default.SipsPathIndex;
            Controller.log.Debug("\n \n watchFolder " + watchFolder + System.IO.Directory.Exists(watchFolder));

            // If the folder is missing, nothing is watched and the callback is not stored.
            if (System.IO.Directory.Exists(watchFolder))
             {
                fileSystem = new System.IO.FileSystemWatcher(watchFolder)
                 {
                     EnableRaisingEvents = true
                 };
                this.handleCreateFileDelegate = handleCreateFileDelegate;
                fileSystem.Created += new System.IO.FileSystemEventHandler(HandleCreateFile);
             }


        }
        private void HandleCreateFile(object sender, System.IO.FileSystemEventArgs e)
        {
           
            Controller.log.Debug("");
            Controller.log.Debug("Receive new file " + e.Name);
            // The name is relative to the watched folder; this runs on the watcher's thread, not
            // the UI thread.
            handleCreateFileDelegate(e.Name);

        }

        public void StopWatchFile()
        {
            if (fileSystem != null)
            {
                // A new delegate for the same instance and method compares equal, so this removes
                // the earlier subscription.
                fileSystem.Created -= new System.IO.FileSystemEventHandler(HandleCreateFile);
                fileSystem.EnableRaisingEvents = false;
                fileSystem.Dispose();
                fileSystem = null;
                Controller.log.Debug("Stop watch file");
            }

        }
    }
}
