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
using Program.Tests.GSD;
using SYRITIALib;
using TorvoLin;

namespace Program.Tests.ProfiNet
{
    /// <summary>
    /// PelmeDor.Common.ProfiNet joined as the P600 plug-in (022, not built yet) joins it: the add-in runs in the
    /// stand-in host, and the shared assemblies that 022's AppScannerImpl names are scanned with what 022's
    /// configuration gives them (GSD/GSDApp.cs's stand-in, with the add-in's build logger). The project database
    /// holds 006's gsd_* tables, 015's shipped schema, and the other modules' tables from their entities.
    /// </summary>
    public class ProfiNetApp : IDisposable
    {
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostApplication Host;
        /// <summary>What the add-in wrote to the host's output windows (the build messages among them).</summary>
        public readonly System.Text.StringBuilder Output = new System.Text.StringBuilder();
        private Array Custom = new object[0];
        private readonly IApplicationFactory Factory;
        private readonly IApplication Application;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "profinet-" + Guid.NewGuid().ToString("N"));

        private static readonly string[] Shared = { "PelmeDor.Common.Resource", "PelmeDor.Common.Position", "PelmeDor.Common.CALVOMEX",
            "PelmeDor.Common.Global.B", "PelmeDor.Common.Global.C", "PelmeDor.Common.Global.D", "PelmeDor.Common.Memory",
            "PelmeDor.Common.Memory.Pointer", "PelmeDor.Common.Memory.B", "PelmeDor.Common.SystemVariables", "PelmeDor.Common.UserVariables" };

        public ProfiNetApp()
        {
            Host = new HostApplication((window, text) => Output.AppendLine(text), 1033, true);
            // The GSD library keeps its files under the common documents (the current folder under Mono): each run
            // starts from an empty library.
            if (Directory.Exists(Path.Combine("Sytavik", "PelmeDor")))
                Directory.Delete(Path.Combine("Sytavik", "PelmeDor"), true);
            AddIn.OnConnection(Host, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            AddIn.OnStartupComplete(ref Custom);
            var addInClient = TAppManager.TApp.GetService<IEventServerClient>("EventServerClient");
            JArray languages = null;
            addInClient.CreateRequest("/Hardware/GetLanguageList").Success(l => languages = (JArray)l).Request();
            addInClient.CreateRequest("/Business/AddLanguageList", languages).Request();
            Directory.CreateDirectory(Folder);
            MakeDatabase(Path.Combine(Folder, "project.db"));
            P600StandIn.ResourcePath = Folder;
            Factory = new Scanner().Scan();
            Application = Factory.GenerateApplication();
            Request<object>("/Business/GSD/Project/Startup");
            Request<object>("/Business/Project/GSD/Project/Startup");
        }

        private static void MakeDatabase(string db)
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSD", "GSDProject.db"), db);
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            var sql = new System.Text.StringBuilder(File.ReadAllText(Path.Combine(root, "015_PelmeDorCommon/Data/Schema/ProfiNet.sql")));
            foreach (string name in Shared)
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
                foreach (string name in Shared)
                    ScanAssembly(Assembly.Load(name), reptile);
                ScanAssembly(typeof(PelmeDor.Common.GSD.GSDModule).Assembly, reptile);
                ScanAssembly(typeof(PelmeDor.Common.GSD.Project.GSDProjectModule).Assembly, reptile);
                ScanAssembly(typeof(PelmeDor.Common.ProfiNetModule).Assembly, reptile);
                ScanType(typeof(P600StandIn), reptile);
                ScanType(typeof(SqlSessionFactory), reptile);
                ScanType(typeof(BuildLog), reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        /// <summary>
        /// What 022's configuration adds for 015: the add-in's build logger and the user's role.
        /// </summary>
        [AppConfig]
        public class BuildLog
        {
            [AppConfig(Name = "MULTIPROGLogger", Type = typeof(IMULTIPROGLogger))]
            public IMULTIPROGLogger Logger => TAppManager.TApp.GetService<IMULTIPROGLogger>("MULTIPROGLogger");

            [AppConfig(Name = "UserRole")]
            public int UserRole => TAppManager.TApp.GetService<int>("UserRole");
        }
    }
}
