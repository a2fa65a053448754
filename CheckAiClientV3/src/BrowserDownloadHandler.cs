using System.IO;
using CefSharp;
using CefSharp.WinForms;

namespace CheckAiClientV3
{
    /// <summary>
    /// The page's download handler: saves each download into the given folder under its suggested name.
    /// </summary>
    public class BrowserDownloadHandler : IDownloadHandler
    {
        private readonly string folder;

        public BrowserDownloadHandler(string folder)
        {
            this.folder = folder;
        }

        public void OnBeforeDownload(ChromiumWebBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            Directory.CreateDirectory(folder);
            callback.Continue(Path.Combine(folder, downloadItem.SuggestedFileName), false);
        }
    }
}
