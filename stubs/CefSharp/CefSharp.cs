// Stand-in for CefSharp, the Chromium browser control (Windows only; Mono has no usable browser engine).
// A plain browser: ChromiumWebBrowser fetches its address over HTTP once it has a window, shows the page as text,
// raises FrameLoadEnd from its loading thread, and shows each script it is asked to run below the page instead of
// running it, save that it makes the script's calls of objects bound with RegisterJsObject, as it does for the page's
// own scripts once it is shown. A page sent as an attachment goes to the DownloadHandler. Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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
            browser.BeginInvoke(new MethodInvoker(() => browser.Run(script)));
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

        private readonly Dictionary<string, object> bound = new Dictionary<string, object>();

        /// <summary>Binds the object to the page's script under that name.</summary>
        public void RegisterJsObject(string name, object objectToBind)
        {
            bound[name] = objectToBind;
        }

        /// <summary>
        /// Shows the script run in the page below it. Of the script, this stand-in runs only the calls of a bound object's
        /// methods with text arguments, name.method('text', ...), the method's name in camel case as CEF binds it.
        /// </summary>
        internal void Run(string script)
        {
            Page.AppendText(Environment.NewLine + "> " + script);
            Call(script);
        }

        private void Call(string script)
        {
            foreach (Match call in Regex.Matches(script, @"(\w+)\.(\w+)\(((?:\s*'[^']*'\s*,?)*)\s*\)"))
            {
                object target;
                if (!bound.TryGetValue(call.Groups[1].Value, out target))
                    continue;
                MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => char.ToLowerInvariant(m.Name[0]) + m.Name.Substring(1) == call.Groups[2].Value);
                if (method != null)
                    method.Invoke(target, Regex.Matches(call.Groups[3].Value, "'([^']*)'").Cast<Match>().Select(m => (object)m.Groups[1].Value).ToArray());
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            new Thread(Load) { IsBackground = true }.Start();
        }

        private void Load()
        {
            string text;
            var scripts = new List<string>();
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
                        scripts = Regex.Matches(text, "<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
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
                Invoke(new MethodInvoker(() => { Page.Text = text; scripts.ForEach(Call); }));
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
