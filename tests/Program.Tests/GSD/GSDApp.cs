using System;
using System.Data.SQLite;
using System.IO;
using Host;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using PelmeDor.AddIns;
using SYRITIALib;
using TorvoLin;

namespace Program.Tests.GSD
{
    /// <summary>
    /// The GSD libraries joined as the P600 plug-in (022, not built yet) joins them: the add-in is started in
    /// the stand-in host, and the scanner registers the GSD assemblies with what 022's configuration and
    /// session factories give them (the add-in's language helper, GUI stack and logger; the project
    /// database made from 006's gsd_* tables).
    /// </summary>
    public class GSDApp : IDisposable
    {
        public static string DataDirectory => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSD", "Data");

        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostApplication Host = new HostApplication((window, text) => { }, 1033, true);
        private Array Custom = new object[0];
        private readonly IApplicationFactory Factory;
        private readonly IApplication Application;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "gsd-" + Guid.NewGuid().ToString("N"));

        public GSDApp()
        {
            // The system library keeps its files and gsds.db under the common documents, which Mono gives as
            // the current folder: each run starts from an empty library.
            if (Directory.Exists(Path.Combine("Sytavik", "PelmeDor")))
                Directory.Delete(Path.Combine("Sytavik", "PelmeDor"), true);
            AddIn.OnConnection(Host, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            AddIn.OnStartupComplete(ref Custom);
            // The add-in reads its texts (with the GSD texts) into its database when it first makes it; one
            // made earlier, without them, gets them as a first install does.
            var addInClient = TAppManager.TApp.GetService<IEventServerClient>("EventServerClient");
            JArray languages = null;
            addInClient.CreateRequest("/Hardware/GetLanguageList").Success(l => languages = (JArray)l).Request();
            addInClient.CreateRequest("/Business/AddLanguageList", languages).Request();
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSD", "GSDProject.db"), Path.Combine(Folder, "project.db"));
            P600StandIn.ResourcePath = Folder;
            Factory = new Scanner().Scan();
            Application = Factory.GenerateApplication();
            Request<object>("/Business/GSD/Project/Startup");
            Request<object>("/Business/Project/GSD/Project/Startup");
        }

        public T Bean<T>(string name) => Application.AppSession.GetAppBean(name).GetValue<T>();

        /// <summary>
        /// Calls a route through the event server client, as the screens and services do.
        /// </summary>
        public T Request<T>(string uri, object param = null)
        {
            object result = null;
            Exception error = null;
            Bean<IEventServerClient>("EventServerClient").CreateRequest(uri, param)
                .Success(r => result = r).Error(ex => error = ex).Request();
            if (error != null)
                throw new InvalidOperationException(uri, error);
            return (T)result;
        }

        public void Dispose()
        {
            Application.Dispose();
            Factory.Dispose();
            AddIn.OnBeginShutdown(ref Custom);
            Directory.Delete(Folder, true);
        }

        private class Scanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                var reptile = new BaseAppFactoryReptile();
                ScanAssembly(typeof(PelmeDor.Common.GSD.GSDModule).Assembly, reptile);
                ScanAssembly(typeof(PelmeDor.Common.GSD.Project.GSDProjectModule).Assembly, reptile);
                ScanType(typeof(P600StandIn), reptile);
                ScanType(typeof(SqlSessionFactory), reptile);
                return new BaseApplicationFactory(reptile);
            }
        }
    }

    /// <summary>
    /// What 022's configuration, server client and project session factories register.
    /// </summary>
    [AppConfig]
    public class P600StandIn : IAppInitializable, IDisposable
    {
        public static string ResourcePath;

        [AppResource]
        public IServerSession ServerSession;

        private IEventServerClient Client;
        private SQLiteConnection Connection;
        private ISingleConnectionSqlSession Session;

        public void Initialization()
        {
            Client = new BaseConcurrentEventServerClient(ServerSession);
            Connection = new SQLiteConnection("Data Source=" + Path.Combine(ResourcePath, "project.db") + ";Version=3;");
            Connection.Open();
            Session = new BaseSingleConnectionSqlSession(Connection);
        }

        [AppConfig(Names = new[] { "EventServerClient", "ServerClient" }, Types = new[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient { get => Client; set { } }

        [AppConfig(Name = "SqlSession")]
        public ISingleConnectionSqlSession SqlSession => Session;

        [AppConfig(Name = "ResourcePath")]
        public string Resource => ResourcePath;

        [AppConfig(Name = "IsSimulation")]
        public bool IsSimulation => false;

        [AppConfig(Name = "ProductFamily")]
        public string ProductFamily => "P600";

        [AppConfig(Name = "Language")]
        public string Language => "en-US";

        [AppConfig(Name = "LanguageHelper", Type = typeof(ILanguageHelper))]
        public ILanguageHelper LanguageHelper => TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");

        [AppConfig(Name = "GUIStack", Type = typeof(IGUIStack))]
        public IGUIStack GUIStack => TAppManager.TApp.GetService<IGUIStack>("GUIStack");

        [AppConfig(Name = "LoggerGUI", Types = new[] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })]
        public ILoggerGUIProxy LoggerGUI => TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");

        public void Dispose()
        {
            Client?.Dispose();
            Session?.Dispose();
            Connection?.Dispose();
        }
    }

    /// <summary>
    /// 022's SqlSessionFactoryImpl: "GSD" is the system library, anything else the project.
    /// </summary>
    [AppConfig(Name = "SqlSessionFactory", Type = typeof(ISqlSessionFactory))]
    public class SqlSessionFactory : ISqlSessionFactory
    {
        [AppResource("SqlSession")]
        public ISqlSession SqlSession;

        [AppResource("GSD.SqlSession")]
        public ISqlSession GSDSqlSession;

        public ISqlSession GetSession() => SqlSession;

        public ISqlSession GetSession(string param) => param == "GSD" ? GSDSqlSession : SqlSession;

        public ISqlSession GetSession(Type param) => SqlSession;

        public void Dispose() { }
    }
}
