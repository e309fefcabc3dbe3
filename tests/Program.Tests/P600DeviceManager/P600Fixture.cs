using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using Program.Tests.DeviceManager;
using ValriNia;

namespace Program.Tests.P600DeviceManager
{
    /// <summary>
    /// The device manager as its start makes it (026's app, its main window on a GUI thread of its
    /// own) with the P600 plug-in started as the plug-in loader starts it; requests go to the
    /// plug-in's routes on its own server session, as its screens send them.
    /// </summary>
    public sealed class P600Fixture : IDisposable
    {
        class Caller
        {
            [AppResource]
            public IServerSession ServerSession;
        }

        /// <summary>The device manager's AddTDD, as the scan remoter hands each device on.</summary>
        public sealed class Engine : ITAppEngine
        {
            public readonly BlockingCollection<JToken> Devices = new BlockingCollection<JToken>();
            public void AddTDD(JToken param) { Devices.Add(param); }
        }

        /// <summary>The message boxes the jobs showed (title, then text), each closed as its user would.</summary>
        public readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
        System.Threading.Timer closer;

        public ITApp App;
        public IApplication P600App;
        MainWindowForm Main;
        readonly Thread Gui;
        readonly Caller caller = new Caller();

        public P600Fixture()
        {
            // The toolkit keeps the GUI stack and language helper it read first: let it read this app's.
            foreach (string name in new[] { "__GUIStack", "__LanguageHelper" })
            {
                typeof(TATKConfiguration).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            var ready = new ManualResetEvent(false);
            Exception failure = null;
            Gui = new Thread(() =>
            {
                try
                {
                    App = new TAppFactoryImpl().Generate();
                    TorvoLin.TAppManager.Startup(App);
                    var plugin = new ValriNia.P600.TPluginImpl();
                    plugin.Startup();
                    P600App = (IApplication)typeof(ValriNia.P600.TPluginImpl).GetField("App", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
                    P600App.AppSession.Inject(caller);
                    Main = App.GetService<MainWindowForm>("MainWindowForm");
                    // The main window becomes the GUI stack's root when shown: the jobs start after that.
                    Main.Shown += (sender, e) => ready.Set();
                }
                catch (Exception e) { failure = e; }
                if (failure == null) { Application.Run(Main); } else { ready.Set(); }
            });
            Gui.SetApartmentState(ApartmentState.STA);
            Gui.IsBackground = true;
            Gui.Start();
            ready.WaitOne();
            if (failure != null) { throw failure; }
            closer = new System.Threading.Timer(_ => CloseMessageBoxes(), null, 200, 200);
        }

        void CloseMessageBoxes()
        {
            try
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    form.BeginInvoke((MethodInvoker)(() => { if (form.Visible) { Messages.Add(form.Text + "|" + text?.GetValue(form)); form.Close(); } }));
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>The next message box shown, within a few seconds.</summary>
        public string NextMessage()
        {
            string message;
            return Messages.TryTake(out message, 8000) ? message : null;
        }

        public T Bean<T>(string name) { return P600App.AppSession.GetAppBean(name).GetValue<T>(); }

        /// <summary>Sends a request to the plug-in's route; returns its result, or throws its error.</summary>
        public object Request(string url, object param)
        {
            object result = null;
            Exception error = null;
            new BaseConcurrentEventServerClient(caller.ServerSession).CreateRequest(url, param)
                .Success(d => result = d).Error(e => error = e).Request();
            if (error != null) { throw error; }
            return result;
        }

        /// <summary>The card id of the stand-in's veth end, from the card list the scan type box shows.</summary>
        public string CardId(StandInDevice device)
        {
            var cards = (JArray)Request("/TDCP/NetworkCard/GetCardList", null);
            return cards.Single(c => c.Value<string>("Name") == device.Card).Value<string>("NetworkCardId");
        }

        /// <summary>Scans the stand-in's card through the scan route; returns the device the scan hands on.</summary>
        public JToken Scan(StandInDevice device)
        {
            var remoter = Bean<object>("ScanDeviceRemoter");
            FieldInfo field = remoter.GetType().GetField("AppEngine");
            var engine = new Engine();
            object before = field.GetValue(remoter);
            field.SetValue(remoter, engine);
            try
            {
                Request("/Remoter/DeviceScan/Startup", CardId(device));
                JToken found;
                engine.Devices.TryTake(out found, 5000);
                Request("/Remoter/DeviceScan/Shutdown", null);
                return found;
            }
            finally { field.SetValue(remoter, before); }
        }

        /// <summary>
        /// Closes the task pages a job left open, as their user would. The main window stays until the
        /// test process ends (its GUI thread is a background one): a job's task that is still counting
        /// its time reports to the root window, which must outlive it.
        /// </summary>
        public void Dispose()
        {
            closer.Dispose();
            if (Main != null)
            {
                Main.Invoke((MethodInvoker)(() =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().Where(f => f != Main).ToList()) { form.Close(); }
                }));
            }
        }
    }
}
