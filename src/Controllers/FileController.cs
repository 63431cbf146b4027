/*
 * Finds the SIPS folder by searching every ready drive for a folder whose name matches without
 * regard to case, then saves it and its INDEX and DATA subfolders to settings. Drives are searched
 * in the order GetDrives returns them, and the first hit wins; access errors inside a drive only
 * cut off that branch. GetAllFileInFolder lists pending file names for the upload queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Recekon.Utils;
using Recekon.Properties;
using Recekon.Exceptions;

namespace Recekon.Controllers
{
    public class FileController
    {
        UtilsFunction utilsFunction = new UtilsFunction();
        
        /// <summary>
        /// Keeps only drives that report IsReady, so an empty optical or card drive is skipped.
        /// </summary>
        private ArrayList ScanDiskList()
        {
            var driveList = new ArrayList();
            var allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in allDrives)
            {
                if (drive.IsReady)
                {
                    driveList.Add(drive);
                }
            }
            return driveList;
        }

        /// <summary>
        /// The search throws before any setting changes, so a failed scan keeps the old paths. For
        /// example, a hit at D:\Data\Name stores D:\Data\Name\INDEX and D:\Data\Name\DATA. These
        /// subfolders are not checked for existence.
        /// </summary>
        public void StartScan(string sipsName)
        {
            string sipsPath = FindSipsFolderInAllDisks(sipsName);
            Settings.Default.SipsPath = sipsPath;
            Settings.Default.SipsPathIndex = sipsPath + "\\INDEX";
            Settings.Default.SipsPathData = sipsPath + "\\DATA";
            Settings.Default.SipsName = sipsName;
            Settings.Default.Save();
            Controller.log.Debug("Scan file Success : " + sipsName);
        }

        ///<summary>
        /// Finds the first Folder that matches a search value in all available disks.
        /// <param name="searchValue"> file name need find in all disk for sips file </param>
        /// <returns>Full Path to the first Folder matching search value in a given directory.</returns>
        ///</summary>
        public string FindSipsFolderInAllDisks(string searchValue)
        {
            // Every failure, from no match to a drive error, ends as a fresh
            // ScanNotFoundExceptions; this includes the one thrown just below, which the catch
            // replaces.
            try
            {
                ArrayList driveList = ScanDiskList();
                foreach (DriveInfo drive in driveList)
                {
                    var sipsFolder = FindSipsFileInFolder(drive.Name, searchValue);
                    if (sipsFolder != null)
                    {
                        return sipsFolder;
                    }
                }
                throw new ScanNotFoundExceptions();
            }
            catch (Exception)
            {
                throw new ScanNotFoundExceptions();
            }
        }

        /// <summary>
        /// Depth-first: checks all children of a folder for a name match before descending, skips
        /// hidden folders, and returns null on access denied or another I/O error, such as a too-long
        /// path.
        /// </summary>
        private string FindSipsFileInFolder(string directoryName, string searchValue)
        {
            try
            {
                var d = new DirectoryInfo(directoryName);
                var directories = d.GetDirectories().Where(directory => !directory.Attributes.HasFlag(FileAttributes.Hidden)).ToArray();
                var directoryMatched = this.FirstMatches(directories, searchValue);
                if (directoryMatched != null)
                {
                    return directoryMatched.FullName;
                }
                // Each child is searched to its full depth before the next child, so a match at
                // C:\A\X\Y\Name is found before one at C:\B\Name.
                foreach (var subdirectory in directories)
                {
                    var subdirPassMatch = this.FindSipsFileInFolder(directoryName +"\\"+ subdirectory.Name, searchValue);
                    if (subdirPassMatch != null)
                    {
                        return subdirPassMatch;
                    }
                }
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Compares lower-cased names, so a search for "sips" matches a folder named "SIPS". An
        /// error from GetAttributes reaches the catch in FindSipsFileInFolder.
        /// </summary>
        private DirectoryInfo FirstMatches(DirectoryInfo[] directories, string needs)
        {
            foreach (DirectoryInfo directoryInfo in directories)
            {
                //Get the file attributes for file or directory
                FileAttributes attributes = File.GetAttributes(directoryInfo.FullName);
                if (directoryInfo.Name.ToLower() == needs.ToLower() &&  attributes.HasFlag(FileAttributes.Directory))
                {
                    return directoryInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns names only, not paths, so callers join them to the data or index folder. A
        /// missing folder gives an empty queue, and files that fail VerifyFileSips are left out.
        /// </summary>
        public Queue GetAllFileInFolder(string pathFolder)
        {
            var files = new ArrayList();
            if (Directory.Exists(pathFolder))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(pathFolder);
                FileInfo[] fileList = directoryInfo.GetFiles("*.*");
                Controller.log.Debug("Start Scan all file in folder sips");
                foreach (var file in fileList)
                {
                    if (utilsFunction.VerifyFileSips(file.Name))
                    {
                        files.Add(file.Name);
                        Controller.log.Debug("Get file: " + file.Name);
                    }
                }
                Controller.log.Debug("Scan compeleted");
            }
            return new Queue(files);
        }

    }
}
