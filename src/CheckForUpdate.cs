using System;
using System.Net;
using System.Threading;
using System.Xml;
using uView.Properties;

namespace uView
{
    /// <summary>
    /// What the version file says. installerUrl is never null, so OnCheckForUpdateFinished can read
    /// its Length whenever error is false.
    /// </summary>
    public class DownloadedVersionInfo
    {
        public bool error = false;
        public string installerUrl = string.Empty;
        public Version latestVersion;
    }

    public class CheckForUpdate
    {
        readonly MainWindow window;
        Thread thread;

        public CheckForUpdate(MainWindow window)
        {
            this.window = window;
        }

        public void OnCheckForUpdate()
        {
            StopThread();
            thread = new Thread(Check);
            // A download blocked in the network can't be aborted until it returns; as a background
            // thread it still can't keep the process alive.
            thread.IsBackground = true;
            thread.Start();
        }

        public void StopThread()
        {
            if (thread != null && thread.IsAlive)
            {
                thread.Abort();
            }
        }

        /// <summary>
        /// Runs on the check thread. The version file is a root element holding version and url;
        /// a failed download or a file that can't be read gives error true. The result is handed to
        /// the window on its own UI thread.
        /// </summary>
        void Check()
        {
            DownloadedVersionInfo versionInfo = new DownloadedVersionInfo();
            try
            {
                XmlDocument doc = new XmlDocument();
                using (WebClient client = new WebClient())
                {
                    doc.LoadXml(client.DownloadString(Settings.Default.UpdateUrl));
                }
                versionInfo.latestVersion = new Version(doc.DocumentElement["version"].InnerText.Trim());
                versionInfo.installerUrl = doc.DocumentElement["url"].InnerText.Trim();
            }
            catch (Exception)
            {
                versionInfo.error = true;
            }
            window.Dispatcher.BeginInvoke((Action)(() => window.OnCheckForUpdateFinished(versionInfo)));
        }
    }
}
