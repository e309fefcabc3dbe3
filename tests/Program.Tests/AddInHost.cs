using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Host;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor;
using SYRITIALib;
using TorvoLin;

namespace Program.Tests
{
    /// <summary>
    /// The add-in started as the stand-in host's window starts it (stubs/Host/HostForm.cs): the host's Application
    /// (not Express unless asked, the user's locale en-US), 070's shim and control loading the add-in from Sytavik\, the start
    /// completed and the host's demo project opened, its resources opened by the controller plug-ins in
    /// Sytavik\Factory (Resource1 P600, Resource2 P700). Each start is a new machine's: the resource folders and the
    /// GSD library (the common documents, the current folder under Mono) are removed first. Given a processor type,
    /// the resource of that type (Resource1, Resource2, or a Resource3 added) is the one its members work in.
    /// </summary>
    public class AddInHost : IDisposable
    {
        public readonly List<string> Output = new List<string>();
        public readonly HostApplication Application;
        public readonly HostProject Project;
        public readonly HostConfiguration Configuration;
        public readonly HostResource Resource;
        public readonly ITRInstance TR;
        /// <summary>The add-in's control, as the host shows it (070's, holding the add-in's explorer).</summary>
        public readonly SytavikControl Control;
        private readonly SytavikAddin AddIn;
        private Array Custom = new object[0];
        private bool ShutDown;
        private Form Root;

        public AddInHost(string processorType = null, bool isExpress = false)
        {
            foreach (string folder in Directory.GetDirectories("."))
                if (Path.GetFileName(folder).StartsWith("Hardware."))
                    Directory.Delete(folder, true);
            if (Directory.Exists(Path.Combine("Sytavik", "PelmeDor")))
                Directory.Delete(Path.Combine("Sytavik", "PelmeDor"), true);
            Application = new HostApplication((window, text) => Output.Add(window + ": " + text), 1033, isExpress);
            AddIn = new SytavikAddin();
            AddIn.OnConnection(Application, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            Control = new SytavikControl();
            AddIn.OnStartupComplete(ref Custom);
            Project = HostForm.DemoProject();
            Application.OpenProject(Project);
            Configuration = (HostConfiguration)Project.Hardware.Configurations.Item(1);
            if (processorType != null)
            {
                Resource = Configuration.HostResources.List.Find(r => r.ProcessorType == processorType) as HostResource
                    ?? Application.AddResource(Configuration, "Resource3", processorType);
                TR = Instance(Resource.Name);
            }
        }

        public ITP TP => TAppManager.TApp.GetService<ITPManager>("TPManager").Project;

        /// <summary>
        /// The plug-in's instance of a resource of the configuration (null: it has no agent).
        /// </summary>
        public ITRInstance Instance(string resource)
        {
            return TP.GetTR(new JObject { ["Configuration"] = Configuration.Name, ["Resource"] = resource })?.TR;
        }

        /// <summary>
        /// Adds a resource to the configuration, as the host's Add does, and returns its instance.
        /// </summary>
        public ITRInstance Open(string resource, string processorType)
        {
            Application.AddResource(Configuration, resource, processorType);
            return Instance(resource);
        }

        /// <summary>
        /// A public field of a plug-in's instance (its AppSession, ServerClient): the plug-ins are loaded from
        /// Sytavik\Factory, not referenced.
        /// </summary>
        public static T Field<T>(ITRInstance tr, string name) => (T)tr.GetType().GetField(name).GetValue(tr);

        public IAppSession Session => Field<IAppSession>(TR, "AppSession");

        public IEventServerClient Client => Field<IEventServerClient>(TR, "ServerClient");

        public string ResourcePath => Bean<string>("ResourcePath");

        public T Bean<T>(string name) => Session.GetAppBean(name).GetValue<T>();

        /// <summary>
        /// Calls a route of the resource's application, as its screens do; a failed call throws its error.
        /// </summary>
        public object Request(string uri, object param = null) => Request(Client, uri, param);

        public T Request<T>(string uri, object param = null) => (T)Request(uri, param);

        public static object Request(IEventServerClient client, string uri, object param = null)
        {
            object result = null;
            Exception error = null;
            client.CreateRequest(uri, param).Success(r => result = r).Error(e => error = e).Request();
            if (error != null)
                throw new InvalidOperationException(uri + " failed", error);
            return result;
        }

        /// <summary>
        /// The GUI stack's root window with a message loop of its own, as the host's window has one: the plug-ins'
        /// task pages are made on it. It is disposed as the add-in ends.
        /// </summary>
        public void ShowRoot()
        {
            var ready = new ManualResetEvent(false);
            var gui = new Thread(() => { Root = new Form(); Root.CreateControl(); ready.Set(); System.Windows.Forms.Application.Run(Root); }) { IsBackground = true };
            gui.SetApartmentState(ApartmentState.STA);
            gui.Start();
            ready.WaitOne();
            TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI = Root;
        }

        /// <summary>
        /// As the host's window closes: the project is closed, the add-in shut down and disconnected.
        /// </summary>
        public void Dispose()
        {
            if (!ShutDown)
            {
                ShutDown = true;
                Application.CloseProject();
                AddIn.OnBeginShutdown(ref Custom);
                AddIn.OnDisconnection(SyritiaDisconnectMode.syritiaDmHostShutdown, ref Custom);
                Root?.Invoke((MethodInvoker)Root.Dispose);
            }
        }
    }
}
