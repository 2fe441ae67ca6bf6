/*
 * Wraps a path to a project folder and derives a display name, a model file path and a parent
 * folder path from it. DisplayName and LastAccessTime query the file system again on each read, so
 * ToString shows the current state.
 */
using System;
using System.IO;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class QuadriCloudProjectCache
    {
        public QuadriCloudProjectCache(string file)
        {
            FileName = file;
        }

        public string FileName { get; private set; }

        public string FileNameWithoutExt
        {
            // Joins FileName and its last segment with a backslash, so C:\P\Demo gives
            // C:\P\Demo\Demo.
            get { return string.Format("{0}\\{1}", FileName, DisplayName); }
        }

        public string FileNameWithExt
        {
            // Same join as FileNameWithoutExt, with the .QuadriModel extension appended.
            get { return string.Format("{0}\\{1}.QuadriModel", FileName, DisplayName); }
        }

        public string DisplayName
        {
            get
            {
                // The last segment of FileName, taken from the path string.
                DirectoryInfo dir = new DirectoryInfo(FileName);
                return dir.Name;
            }
        }

        public override string ToString()
        {
            return DisplayName + string.Format(" (Last modified: {0} at {1})",
                                               LastAccessTime.ToLongDateString(),
                                               LastAccessTime.ToLongTimeString());
        }

        public DateTime LastAccessTime
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(FileName);
                return dir.LastAccessTime;
            }
        }

        public string FolderPath
        {
            get
            {
                // FileNameWithoutExt sits directly inside FileName, so this parent directory works
                // out to FileName itself; null is returned only when there is no parent.
                FileInfo dir = new FileInfo(FileNameWithoutExt);
                if (dir.Directory != null)
                {
                    return dir.Directory.ToString();
                }

                return null;
            }
        }
    }
}
