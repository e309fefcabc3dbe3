using System;
using System.Data.Linq.Mapping;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.P500;
using PelmeDor.UI;
using TorvoLin;

namespace Program.Tests.Common
{
    /// <summary>
    /// The shared PelmeDor.Common modules joined as a controller plug-in joins them: the add-in runs in
    /// the stand-in host, the assemblies are scanned as 048's AppScannerImpl scans them (with 048's own
    /// configuration, SQL session and server client classes, linked into this project), the
    /// application is generated and its configuration handed the add-in's services, as 022's factory does.
    /// The project database (048's data source installs it from its template) is made here.
    /// </summary>
    public class PlugInApp : IDisposable
    {
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostApplication Host;
        private readonly IApplicationFactory Factory;
        public readonly IAppSession Session;
        public readonly IEventServerClient Client;
        public readonly string ResourcePath = Path.Combine(Path.GetTempPath(), "PlugInApp" + Guid.NewGuid().ToString("N"));

        private class Scanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                var reptile = new BaseAppFactoryReptile();
                foreach (string name in new[] { "PelmeDor.Common.Resource", "PelmeDor.Common.Position", "TorvoLin.Common.Network",
                    "PelmeDor.Common.CALVOMEX", "PelmeDor.Common.Global.B", "PelmeDor.Common.Global.C", "PelmeDor.Common.Global.D",
                    "PelmeDor.Common.Memory", "PelmeDor.Common.Memory.Pointer", "PelmeDor.Common.Memory.B",
                    "PelmeDor.Common.SystemVariables", "PelmeDor.Common.UserVariables" })
                    ScanAssembly(Assembly.Load(name), reptile);
                foreach (Type module in new[] { typeof(PelmeDor.Common.MBSModule), typeof(PelmeDor.Common.ModBusModule),
                    typeof(PelmeDor.Common.PLCModule), typeof(PelmeDor.Common.DPModule), typeof(PelmeDor.Common.MQTTModule),
                    typeof(PelmeDor.Common.MQTTIntegrationModule), typeof(PelmeDor.Common.MQTTAliyunModule), typeof(PelmeDor.Common.MQTTAzureModule),
                    typeof(PelmeDor.Common.MQTTDefaultModule), typeof(PelmeDor.Common.MQTTOneNetModule), typeof(PelmeDor.Common.MQTTZallanexModule),
                    typeof(PelmeDor.Common.MQTTSytavikModule) })
                    ScanAssembly(module.Assembly, reptile);
                foreach (Type config in new[] { typeof(PelmeDor.P500.Impl.P500ConfigurationImpl), typeof(P500SqlSessionFactoryImpl), typeof(PelmeDor.P500.ServerClientFactoryImpl), typeof(PelmeDor.P500.Config.P500EncryptorImpl), typeof(DataSource) })
                    ScanType(config, reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        public PlugInApp()
        {
            Array custom = new object[0];
            Host = new HostApplication((window, text) => { }, 1033, true);
            AddIn.OnConnection(Host, SYRITIALib.SyritiaConnectMode.syritiaCmStartup, null, ref custom);
            new SytavikExplorer();
            AddIn.OnStartupComplete(ref custom);
            HostProject project = HostForm.DemoProject();
            // The stand-in host's project holds the elementary types; STRING is added.
            ((HostDataTypes)project.DataTypes).List.Add(new ElementaryType("STRING:648:B".Split(':')));
            Host.OpenProject(project);
            // The add-in copies the language files into its database at its first start only; one kept
            // in the common application data from an earlier start gets the modules' texts the same way.
            var addInClient = TAppManager.TApp.GetService<IEventServerClient>("EventServerClient");
            object languages = null;
            addInClient.CreateRequest("/Hardware/GetLanguageList").Success(list => languages = list).Request();
            addInClient.CreateRequest("/Business/AddLanguageList", languages).Request();

            DataSource.Value = "Data Source=" + MakeDatabase(ResourcePath) + ";Version=3;";
            Factory = new Scanner().Scan();
            Session = Factory.GenerateApplication().AppSession;
            var config = Session.GetAppBean("P500Configuration").GetValue<IP500Configuration>();
            config.Config = new JObject { ["Configuration"] = "Configuration1", ["Resource"] = "Resource1", ["ResourcePath"] = ResourcePath,
                ["PlcType"] = "SytavikPLC", ["ProcessorType"] = "P500" };
            config.LanguageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
            config.GUIStack = TAppManager.TApp.GetService<IGUIStack>("GUIStack");
            config.LoggerGUI = TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");
            config.MULTIPROG = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            config.UserRole = TAppManager.TApp.GetService<int>("UserRole");
            Client = Session.GetAppBean("EventServerClient").GetValue<IEventServerClient>();
        }

        /// <summary>
        /// An IEC elementary type of the project in the host, with its size in bits on the controller.
        /// </summary>
        private class ElementaryType : SYRITIALib.DataType
        {
            private readonly string[] Type;
            public ElementaryType(string[] type) { Type = type; }
            public string Name => Type[0];
            public int GetSizeOnPlc(string PlcType, string ProcessorType) => int.Parse(Type[1]);
            public string GetSizePrefix(string PlcType, string ProcessorType) => Type[2];
        }

        [AppConfig]
        public class DataSource
        {
            public static string Value;

            [AppConfig(Name = "DataSource")]
            public string Source => Value;
        }

        /// <summary>
        /// The project database: the modules' shipped schemas, and the other modules' tables from their entities.
        /// </summary>
        private static string MakeDatabase(string resourcePath)
        {
            string db = Path.Combine(resourcePath, "Sytavik", "P500", "1", "P500.db");
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            var sql = new System.Text.StringBuilder();
            foreach (string file in new[] { "014_PelmeDorCommon/Data/Schema/MBS.sql", "084_PelmeDorCommon/Data/Schema/ModBus.sql",
                "024_PelmeDorCommon/Data/Schema/PLC.sql", "003_PelmeDorCommon/Data/Schema/DP.sql", "076_PelmeDorCommon/Data/Schema/MQTT.sql",
                "028_PelmeDorCommon/Data/Schema/MQTTDefault.sql", "079_PelmeDorCommon/Data/Schema/MQTTAliyun.sql", "067_PelmeDorCommon/Data/Schema/MQTTAzure.sql",
                "019_PelmeDorCommon/Data/Schema/MQTTOneNet.sql", "004_PelmeDorCommon/Data/Schema/MQTTZallanex.sql", "054_PelmeDorCommon/Data/Schema/MQTTSytavik.sql" })
                sql.AppendLine(File.ReadAllText(Path.Combine(root, file)));
            // The CPU's serial port, as the P500 CPU module (064) records it.
            sql.AppendLine("CREATE TABLE com_ports (id VARCHAR(50) PRIMARY KEY, parent_id VARCHAR(50), name VARCHAR(50), port_type VARCHAR(50), port_type_name VARCHAR(50), path VARCHAR(50), order_number INTEGER);");
            sql.AppendLine("INSERT INTO com_ports VALUES ('PORT1', 'CPU1', 'COM1', '0', 'RS485', 'ttymxc4', 0);");
            foreach (string name in new[] { "PelmeDor.Common.Resource", "PelmeDor.Common.Position", "PelmeDor.Common.CALVOMEX",
                "PelmeDor.Common.Global.B", "PelmeDor.Common.Global.C", "PelmeDor.Common.Global.D", "PelmeDor.Common.Memory",
                "PelmeDor.Common.Memory.Pointer", "PelmeDor.Common.Memory.B", "PelmeDor.Common.SystemVariables", "PelmeDor.Common.UserVariables" })
                foreach (Type type in Assembly.Load(name).GetTypes())
                {
                    var table = type.GetCustomAttribute<TableAttribute>();
                    if (table == null) continue;
                    var columns = type.GetProperties().Select(p => p.GetCustomAttribute<ColumnAttribute>()).Where(c => c != null)
                        .Select(c => c.Name + " " + (c.DbType ?? "VARCHAR(50)").Replace("DEFALUT", "DEFAULT") + (c.IsPrimaryKey && !(c.DbType ?? "").ToUpper().Contains("PRIMARY") ? " PRIMARY KEY" : ""));
                    sql.AppendLine("CREATE TABLE IF NOT EXISTS " + table.Name + " (" + string.Join(", ", columns) + ");");
                }
            using (var connection = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql.ToString();
                    command.ExecuteNonQuery();
                }
            }
            return db;
        }

        public object Request(string uri, object param = null)
        {
            object result = null;
            Exception error = null;
            Client.CreateRequest(uri, param).Success(r => result = r).Error(e => error = e).Request();
            if (error != null) throw new Exception(uri + " failed", error);
            return result;
        }

        public void Dispose()
        {
            Array custom = new object[0];
            Factory.Dispose();
            Host.CloseProject();
            AddIn.OnBeginShutdown(ref custom);
            try { Directory.Delete(ResourcePath, true); } catch (IOException) { }
        }
    }
}
