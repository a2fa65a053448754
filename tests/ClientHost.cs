using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the check-in client as its exe does (Program.Main, so Application.Run(new frmMain())), in an AppDomain
    /// of its own whose configuration file is a copy of CheckAiClientV3.exe.config with the given appSettings, and a
    /// copy of the settings file pointing at a check-in server stand-in on a free port.
    /// </summary>
    public sealed class ClientHost : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "checkai-" + Guid.NewGuid().ToString("N"));
        public readonly string Config;
        public readonly string SettingsFile;
        public readonly CheckServer.Server Server;
        private readonly AppDomain domain;
        private readonly ClientRunner runner;
        private readonly Thread main;

        /// <param name="appSettings">"key=value" pairs put into the client's config, or into its settings file where the
        /// config has no such key (e.g. "ResultURL=http://127.0.0.1:8080/result?ai_code=A1").</param>
        public ClientHost(int minutes, params string[] appSettings)
        {
            Directory.CreateDirectory(Dir);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new CheckServer.Server(port, Path.Combine(Dir, "server"), "^^", minutes);
            File.WriteAllText(Path.Combine(Dir, "server", "members.txt"), "1234\t홍길동\n");

            SettingsFile = Path.Combine(Dir, "CheckAiSettings.xml");
            string settings = File.ReadAllText(Path.Combine(Repo.Root, "CheckAiClientV3", "CheckAiSettings.xml"));
            var config = XDocument.Load(Path.Combine(Repo.Bin, "CheckAiClientV3.exe.config"));
            foreach (string pair in appSettings.Concat(new[] { "SettingFilePath=" + SettingsFile }))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                XElement add = config.Descendants("add").SingleOrDefault(e => (string)e.Attribute("key") == kv[0]);
                if (add == null)
                    settings = Regex.Replace(settings, "<" + kv[0] + ">.*</", "<" + kv[0] + ">" + kv[1] + "</");
                else
                    add.SetAttributeValue("value", kv[1]);
            }
            File.WriteAllText(SettingsFile, settings.Replace("127.0.0.1:8080", "127.0.0.1:" + port));
            Config = Path.Combine(Dir, "CheckAiClientV3.exe.config");
            config.Save(Config);

            // the single-instance mutex of a client started before goes with its domain: until then a start only warns
            for (int i = 0; i < 300 && Mutex.TryOpenExisting("CheckAi Client", out Mutex before); i++, Thread.Sleep(100))
                before.Dispose();
            domain = AppDomain.CreateDomain(Dir, null, new AppDomainSetup { ApplicationBase = Repo.Bin, ConfigurationFile = Config });
            runner = (ClientRunner)domain.CreateInstanceAndUnwrap(typeof(ClientRunner).Assembly.FullName, typeof(ClientRunner).FullName);
            main = new Thread(() => domain.ExecuteAssembly(Path.Combine(Repo.Bin, "CheckAiClientV3.exe")));
            main.SetApartmentState(ApartmentState.STA);
            main.IsBackground = true;
            main.Start();
        }

        /// <summary>Waits for an open form of that name and runs f(form, arg) on its thread.</summary>
        public T Ui<T>(string form, Func<Form, string, T> f, string arg = null)
        {
            return runner.Ui(form, f, arg);
        }

        /// <summary>Waits until f(form, arg) holds.</summary>
        public void WaitFor(string form, Func<Form, string, bool> f, string arg = null)
        {
            for (int i = 0; i < 300 && !Ui(form, f, arg); i++)
                Thread.Sleep(100);
            Assert.True(Ui(form, f, arg));
        }

        public static string Text(Form form, string control)
        {
            return form.Controls.Find(control, true).Single().Text;
        }

        public void Dispose()
        {
            runner.Exit();
            main.Join(10000);
            // bounded, so that a client left in a modal box by a failed test does not hold up the whole run
            var unload = new Thread(() => { try { AppDomain.Unload(domain); } catch (CannotUnloadAppDomainException) { } }) { IsBackground = true };
            unload.Start();
            unload.Join(30000);
            Server.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>Lives in the client's AppDomain and reaches its forms.</summary>
    public class ClientRunner : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public T Ui<T>(string name, Func<Form, string, T> f, string arg)
        {
            for (int i = 0; i < 300; i++)
            {
                Form form = Forms().FirstOrDefault(x => x.Name == name && x.IsHandleCreated);
                if (form != null)
                    return (T)form.Invoke(new Func<T>(() => f(form, arg)));
                Thread.Sleep(100);
            }
            throw new TimeoutException("No form " + name);
        }

        static Form[] Forms()
        {
            // another of the client's threads may open or close a form meanwhile
            for (;;)
                try { return Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { }
        }

        public void Exit()
        {
            Form form = Forms().FirstOrDefault();
            if (form != null)
                form.Invoke(new MethodInvoker(Application.Exit));
        }
    }
}
