using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Host;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.Server;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.UI;
using SYRITIALib;
using TorvoLin;

namespace Program.Tests.Common
{
    /// <summary>
    /// The shared PelmeDor.Common assemblies joined as a controller plug-in joins them: the add-in
    /// runs in the stand-in host with its demo project, the assemblies are scanned by name as
    /// 022's AppScannerImpl scans them, an application is generated, and its routes are called
    /// through the event server client. ResourceConfiguration plays the plug-in configuration's
    /// part (the resource's names and folders, the add-in's services, the project database with
    /// the tables of 027_PelmeDorCommonTRSM/Data/Schema/TRSM.sql, and those of other scanned entities made from their attributes).
    /// </summary>
    public class CommonApp : IDisposable
    {
        public readonly List<string> Output = new List<string>();
        public readonly HostApplication Host;
        public readonly HostProject Project = HostForm.DemoProject();
        public readonly HostResource Resource;
        public readonly string ResourcePath = Path.Combine(Path.GetTempPath(), "CommonApp" + Guid.NewGuid().ToString("N"));
        public readonly IApplication Application;
        public readonly IEventServerClient Client;
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private Array Custom = new object[0];

        public CommonApp(params string[] assemblies)
        {
            Host = new HostApplication((window, text) => Output.Add(window + ": " + text), 1033, true);
            AddIn.OnConnection(Host, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            new SytavikExplorer();
            AddIn.OnStartupComplete(ref Custom);
            Host.OpenProject(Project);
            Resource = (HostResource)Project.Hardware.Configurations.Item("Configuration1").Resources.Item("Resource1");
            Directory.CreateDirectory(ResourcePath);

            ResourceConfiguration.Database = Path.Combine(ResourcePath, "Project.db");
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + ResourceConfiguration.Database + ";Version=3;"))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common", "Data", "TRSM.sql"));
                    command.ExecuteNonQuery();
                }
            }
            ResourceConfiguration.ResourcePath = ResourcePath;
            CommonScanner scanner = new CommonScanner(assemblies);
            Application = scanner.Scan().GenerateApplication();
            Client = Application.AppSession.GetAppBean("EventServerClient").GetValue<IEventServerClient>();
        }

        /// <summary>
        /// Calls a route and returns its result; a failed call throws its error.
        /// </summary>
        public object Call(string url, object param = null)
        {
            object result = null;
            Exception error = null;
            Client.CreateRequest(url, param).Success(r => result = r).Error(e => error = e).Request();
            if (error != null)
            {
                throw new Exception(url + " failed", error);
            }
            return result;
        }

        /// <summary>
        /// Adds to the demo project what the stand-in host does not hold: a program "Main" (INT
        /// Speed, a block "Valve" of type "Gate"), the block "Gate" (BOOL Open), and a task of
        /// Resource1 running Main as "Main1".
        /// </summary>
        public void AddProgram()
        {
            ProgramPart main = new ProgramPart { Name = "Main", PouType = SyritiaObjectType.syritiaOtProgram, Variables = new HostVariables(null) };
            main.Variables.Create("Speed", "INT", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            main.Variables.Create("Valve", "Gate", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            ProgramPart gate = new ProgramPart { Name = "Gate", PouType = SyritiaObjectType.syritiaOtFunctionBlock, Variables = new HostVariables(null) };
            gate.Variables.Create("Open", "BOOL", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            ((HostPous)Project.Pous).List.AddRange(new Pou[] { main, gate });
            ((HostTasks)Resource.Tasks).List.Add(new ProgramPart { Name = "Main1", Type = "Main" });
        }

        /// <summary>
        /// A data type, POU, task or program instance of the host project (one of each, by use).
        /// </summary>
        private class ProgramPart : DataType, Pou, Task, ProgramInstances, ProgramInstance
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public SyritiaObjectType PouType { get; set; }
            public Variables Variables { get; set; }
            public FbInstances FbInstances => null;
            public ProgramInstances ProgramInstances => this;
            public int Count => 1;
            public ProgramInstance Item(object Index) => this;
            public int GetSizeOnPlc(string PlcType, string ProcessorType) => 0;
            public string GetSizePrefix(string PlcType, string ProcessorType) => null;
        }

        public T Bean<T>(string name)
        {
            return Application.AppSession.GetAppBean(name).GetValue<T>();
        }

        public void Dispose()
        {
            Application.Dispose();
            Host.CloseProject();
            AddIn.OnBeginShutdown(ref Custom);
            try { Directory.Delete(ResourcePath, true); } catch (IOException) { }
        }

        private class CommonScanner : BaseAppScanner
        {
            private readonly string[] __Assemblies;

            public CommonScanner(string[] assemblies)
            {
                __Assemblies = assemblies;
            }

            public override IApplicationFactory Scan()
            {
                BaseAppFactoryReptile reptile = new BaseAppFactoryReptile();
                foreach (string name in __Assemblies)
                {
                    Assembly assembly = Assembly.Load(name);
                    ScanAssembly(assembly, reptile);
                    ResourceConfiguration.Entities.AddRange(Array.FindAll(assembly.GetTypes(), t => t.IsDefined(typeof(TableAttribute), false)));
                }
                ScanType(typeof(ResourceConfiguration), reptile);
                return new BaseApplicationFactory(reptile);
            }
        }
    }

    /// <summary>
    /// What a controller plug-in's configuration hands to the shared assemblies: the host
    /// resource "Configuration1"/"Resource1" (P600), its folder, the add-in's services and a
    /// project database whose tables are made from the scanned entities.
    /// </summary>
    [AppConfig(Name = "ResourceConfiguration", Type = typeof(ISqlSessionFactory))]
    public class ResourceConfiguration : ISqlSessionFactory
    {
        public static string Database;
        public static string ResourcePath;
        public static readonly List<Type> Entities = new List<Type>();

        [AppResource]
        public IServerSession ServerSession;

        private IEventServerClient __EventServerClient;
        private SQLiteConnection __Connection;
        private ISingleConnectionSqlSession __SqlSession;

        [AppConfig(Name = "ConfigurationName")] public string ConfigurationName => "Configuration1";
        [AppConfig(Name = "ResourceName")] public string ResourceName => "Resource1";
        [AppConfig(Name = "ResourcePath")] public string Path => ResourcePath;
        [AppConfig(Name = "PlcType")] public string PlcType => "SytavikPLC";
        [AppConfig(Name = "ProcessorType")] public string ProcessorType => "P600";
        [AppConfig(Name = "IsSimulation")] public bool IsSimulation => false;
        [AppConfig(Name = "ProductFamily")] public string ProductFamily => "P600";
        [AppConfig(Name = "DataPath")] public string DataPath => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sytavik", "Data");
        [AppConfig(Name = "GUIStack")] public IGUIStack GUIStack => TAppManager.TApp.GetService<IGUIStack>("GUIStack");
        [AppConfig(Name = "LanguageHelper")] public ILanguageHelper LanguageHelper => TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
        [AppConfig(Name = "LoggerGUI", Types = new[] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })] public ILoggerGUIProxy LoggerGUI => TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");

        [AppConfig(Names = new[] { "EventServerClient", "ServerClient" }, Types = new[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient
        {
            get { return __EventServerClient ?? (__EventServerClient = new BaseConcurrentEventServerClient(ServerSession)); }
        }

        public ISqlSession GetSession()
        {
            if (__SqlSession == null)
            {
                __Connection = new SQLiteConnection("Data Source=" + Database + ";Version=3;");
                __Connection.Open();
                foreach (Type entity in Entities)
                {
                    using (var command = __Connection.CreateCommand())
                    {
                        command.CommandText = new CreateTableSqlBuilder().Create(entity).Build().Replace("CREATE TABLE ", "CREATE TABLE IF NOT EXISTS ");
                        command.ExecuteNonQuery();
                    }
                }
                __SqlSession = new BaseSingleConnectionSqlSession(__Connection);
            }
            return __SqlSession;
        }

        public ISqlSession GetSession(string param) => GetSession();

        public ISqlSession GetSession(Type param) => GetSession();

        public void Dispose()
        {
            __EventServerClient?.Dispose();
            __SqlSession?.Dispose();
            __Connection?.Close();
            Entities.Clear();
        }
    }
}
