using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NewAutoUpgrade.FromUI;

namespace Backend.Tests.Upgrader
{
    /// <summary>
    /// The upgrader program in the test's AppDomain: its Main on a UI thread of its own, the page's calls
    /// made on the form's thread as the page makes them, and the form's calls to the page read from the
    /// log, where MainForm2 writes each as method(args) (Mono's WebBrowser shows no page).
    /// </summary>
    public sealed class UpgraderSide : MarshalByRefObject
    {
        private readonly ManualResetEvent atProgress = new ManualResetEvent(false);
        private readonly ManualResetEvent go = new ManualResetEvent(true);
        private Thread ui;
        private MainForm2 form;

        public void Start()
        {
            ui = new Thread(() => typeof(MainForm2).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            for (Stopwatch watch = Stopwatch.StartNew(); form == null; Thread.Sleep(50))
            {
                if (watch.ElapsedMilliseconds > 30000) throw new TimeoutException("the upgrader's window did not open");
                if (Application.OpenForms.Count > 0 && Application.OpenForms[0].IsHandleCreated) form = (MainForm2)Application.OpenForms[0];
            }
        }

        public void Call(string method, params string[] args)
        {
            form.Invoke(new MethodInvoker(() => typeof(MainForm2).GetMethod(method).Invoke(form, args)));
        }

        public string PageCalls()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "Backend.log");
            if (!File.Exists(log)) return string.Empty;
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Holds the download at its first progress report until Go.</summary>
        public void HoldAtFirstProgress()
        {
            go.Reset();
            form.mUpgradeManager.UpgradeProgress += (task, already, total, name) => { atProgress.Set(); go.WaitOne(30000); };
        }

        public bool AtProgress()
        {
            return atProgress.WaitOne(30000);
        }

        public void Go()
        {
            go.Set();
        }

        public void Close()
        {
            form.Invoke(new MethodInvoker(form.Close));
            ui.Join(10000);
        }
    }
}
