// Stand-in for CefSharp, the Chromium browser control (Windows only; Mono has no usable browser engine).
// A plain browser: ChromiumWebBrowser fetches its address over HTTP once it has a window, shows the page as text,
// raises FrameLoadEnd from its loading thread, and shows each script it is asked to run below the page instead of
// running it. A page sent as an attachment goes to the DownloadHandler. Called members only.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CefSharp.WinForms;

namespace CefSharp
{
    public static class Cef
    {
        private static bool initialized;

        /// <summary>Like CEF, this can be done once per process.</summary>
        public static bool Initialize(CefSettings settings)
        {
            if (initialized)
                throw new InvalidOperationException("Cef.Initialize can only be called once per process.");
            return initialized = true;
        }

        public static void Shutdown()
        {
        }
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(ChromiumWebBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(string url)
        {
            Url = url;
        }
        public string Url { get; private set; }
    }

    public static class WebBrowserExtensions
    {
        /// <summary>As in Chromium, each level scales the page by 1.2.</summary>
        public static void SetZoomLevel(ChromiumWebBrowser browser, double zoomLevel)
        {
            browser.Page.Font = new System.Drawing.Font(browser.Page.Font.FontFamily, (float)(8.25 * Math.Pow(1.2, zoomLevel)));
        }

        public static void ExecuteScriptAsync(ChromiumWebBrowser browser, string script)
        {
            browser.BeginInvoke(new MethodInvoker(() => browser.Page.AppendText(Environment.NewLine + "> " + script)));
        }
    }

    internal class SaveCallback : IBeforeDownloadCallback
    {
        private readonly byte[] data;
        public SaveCallback(byte[] data)
        {
            this.data = data;
        }
        public void Continue(string downloadPath, bool showDialog)
        {
            File.WriteAllBytes(downloadPath, data);
        }
    }
}

namespace CefSharp.WinForms
{
    public class CefSettings
    {
        public string CachePath { get; set; }
    }

    public class ChromiumWebBrowser : Control
    {
        internal readonly TextBox Page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            Dock = DockStyle.Fill; // as CEF's control does
            Controls.Add(Page);
        }

        public string Address { get; private set; }

        /// <summary>True only while the control is being activated by a click, which this stand-in never sees.</summary>
        public bool IsActivating { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            new Thread(Load) { IsBackground = true }.Start();
        }

        private void Load()
        {
            string text;
            try
            {
                using (var response = (HttpWebResponse)WebRequest.Create(Address).GetResponse())
                {
                    var data = new MemoryStream();
                    response.GetResponseStream().CopyTo(data);
                    string disposition = response.Headers["Content-Disposition"] ?? "";
                    if (disposition.StartsWith("attachment") && DownloadHandler != null)
                    {
                        var name = Regex.Match(disposition, "filename=\"?([^\";]+)").Groups[1].Value;
                        DownloadHandler.OnBeforeDownload(this, new DownloadItem { SuggestedFileName = name }, new SaveCallback(data.ToArray()));
                        text = "Downloaded " + name;
                    }
                    else
                    {
                        text = Encoding.UTF8.GetString(data.ToArray());
                        text = Regex.Replace(text, "<(script|style|title)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                        text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, "<[^>]*>", "\n"), "\\s*\n\\s*", Environment.NewLine)).Trim();
                    }
                }
            }
            catch (Exception ex) // shown as a browser shows an error page
            {
                text = ex.Message;
            }
            try
            {
                Invoke(new MethodInvoker(() => Page.Text = text));
            }
            catch (InvalidOperationException)
            {
                return; // closed while loading
            }
            if (FrameLoadEnd != null)
                FrameLoadEnd(this, new FrameLoadEndEventArgs(Address));
        }
    }
}
