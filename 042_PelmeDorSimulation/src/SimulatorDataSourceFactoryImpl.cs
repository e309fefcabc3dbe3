/*
 * Picks, at initialization, the SQLite database file the simulator uses and publishes its
 * connection string as DataSource. It compares the version in the project's Version.ini with the
 * template's Version.ini. When they match, it points at the existing project copy. Otherwise it
 * plans the target paths, moves any clashing project folder and the old Version.ini into a BackUp
 * folder, copies the template database, and then copies the template's Version.ini. Every step
 * reads and writes one shared JObject context whose Project, Template, Install and BackUp keys
 * carry paths from step to step, so each step must run after the steps that fill the keys it
 * reads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Text;
using static TorvoLin.TAppManager;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器的数据源工厂实现类。
    /// </summary>
    [AppConfig]
    public class SimulatorDataSourceFactoryImpl : IAppInitializable, IDisposable
    {
        /// <summary>
        /// 日志记录器。
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取或设置资源路径。
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;
        /// <summary>
        /// 绑定程序配置数据源。
        /// </summary>
        string __DataSource;
        #region IAppConfig接口绑定
        /// <summary>
        /// 获取或设置程序配置绑定器的源代码。
        /// </summary>
        [AppConfig(Name = "DataSource")]
        public string DataSource { get => __DataSource; set => __DataSource = value; }
        #endregion
        #region IAppInitializable接口实现
        /// <summary>
        /// 初始化实例。
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化模拟器的数据源工厂...");
            // This is the shared context. After the two version reads it holds Project and
            // Template, each with a Path and a Version object made of Value and Path. Install and
            // BackUp are added only on the install branch.
            JToken contextJToken = new JObject();
            // Reads Sytavik/Simulation/Version.ini under ResourcePath. If the file or its Version
            // key is missing, this is null, which never equals a non-empty template version, so a
            // fresh install is forced.
            string resourceVersion = GetProjectVersion(contextJToken);
            // The template version is read from DataPath/Projects/Simulation/Version.ini. Its
            // value is also used as the name of the subfolder that holds that version's
            // Simulation.db, on both the template and the project side.
            string templateVersion = GetTemplateVersion(contextJToken);
            // Without a template version there is no folder to install from and no folder to look
            // in, so the method stops and leaves DataSource unset.
            if (string.IsNullOrEmpty(templateVersion))
            {
                log.Error("无法读取模拟器项目模板数据库的最新版本号");
                goto end;
            }
            string source = null;
            // This is an exact string comparison. For example, "1.2" and "1.2.0" count as
            // different and lead to a full backup and install.
            if (templateVersion != resourceVersion)
            {
                // The install plan must be built first. GetBackUpTarget stops when the context has
                // no Install key, and both backup target finders read paths from Install.
                GetInstallTarget(contextJToken);
                GetBackUpTarget(contextJToken);
                // Backup runs before install so that a project folder already named after the
                // template version, and the old project Version.ini, are moved aside before the
                // new files are written.
                BackUp(contextJToken);
                Install(contextJToken);
                // The planned target path is read back whether or not the copy succeeded. The
                // File.Exists check below rejects it when the copy never happened.
                JToken installJToken = contextJToken["Install"];
                if (installJToken == null) goto end;
                JToken dbJToken = installJToken["DB"];
                if (dbJToken == null) goto end;
                source = dbJToken.Value<string>("To");
            }
            else
            {
                // When the versions match, the database is expected where an install would have
                // copied it. For example, with version 1.2 that is
                // ResourcePath/Sytavik/Simulation/1.2/Simulation.db.
                JToken projectJToken = contextJToken["Project"];
                if (projectJToken == null) goto end;
                string path = projectJToken.Value<string>("Path");
                if (string.IsNullOrEmpty(path)) goto end;
                string projectName = templateVersion;
                string dir = Path.Combine(path, projectName);
                source = Path.Combine(dir, "Simulation.db");
            }
            if(string.IsNullOrEmpty(source)) goto end;
            if (!File.Exists(source)) goto end;
            // This is a System.Data.SQLite connection string. It is published under the name
            // DataSource, which is the resource name that SimulatorSqlSessionFactoryImpl requests.
            // On every earlier exit, any value already bound to DataSource is left as it is.
            __DataSource = $"Data Source={source};Version=3;";
            end:
            log.Debug("初始化完成");
        }
        #endregion
        #region IDisposable接口实现
        /// <summary>
        /// 回收实例占用的资源。
        /// </summary>
        public void Dispose()
        {
            // Clearing the field also clears what the DataSource property returns.
            __DataSource = null;
        }
        #endregion
        #region 获取源代码版本
        /// <summary>
        /// Project.Path is recorded as the directory even when Version.ini is missing. This way the
        /// install planning still knows where to install on a first run.
        /// </summary>
        string GetProjectVersion(JToken contextJToken)
        {
            log.Debug("获取项目版本...");
            // The project side lives under ResourcePath/Sytavik/Simulation. The template side
            // uses DataPath/Projects/Simulation instead.
            string resourcePath = Path.Combine(ResourcePath, "Sytavik");
            string dir = Path.Combine(resourcePath, "Simulation");
            string path = Path.Combine(dir, "Version.ini");
            string version = null;
            //如果ini文件不存在则说明版本未知。
            if(File.Exists(path))
            {
                //SECTION: 尝试加载ini文件。
                IINIDocument iNIDocument = new INIDocument();
                // A missing Version section or Version key leaves version null, which the caller
                // treats as an unknown project version.
                iNIDocument.Load(path);
                IINISection iINISection = null;
                //SECTION: 获取版本区域。
                if (!iNIDocument.TryGetSection("Version", out iINISection)) goto endVersion;
                if(iINISection == null) goto endVersion;
                //SECTION: 获取版本属性。
                if(!iINISection.TryGetValue("Version", out version)) goto endVersion;
                endVersion:
                ;
            }
            // The Project entry is written in every case, with Value possibly null, so the later
            // steps can always find Project.Path.
            JToken versionJToken = new JObject();
            versionJToken["Path"] = dir;
            JToken versionDetailsJToken = new JObject();
            versionDetailsJToken["Value"] = version;
            versionDetailsJToken["Path"] = path;
            versionJToken["Version"] = versionDetailsJToken;
            contextJToken["Project"] = versionJToken;
            log.Debug($"获取完成");
            return version;
        }
        /// <summary>
        /// This mirrors GetProjectVersion, but reads from DataPath/Projects/Simulation and stores
        /// its result under the Template key instead of Project.
        /// </summary>
        string GetTemplateVersion(JToken contextJToken)
        {
            log.Debug("获取模板版本...");
            string dataPath = TApp.GetService<string>("DataPath");
            string projectsPath = Path.Combine(dataPath, "Projects");
            string dir = Path.Combine(projectsPath, "Simulation");
            string path = Path.Combine(dir, "Version.ini");
            string version = null;
            //如果ini文件不存在则说明版本未知。
            if (File.Exists(path))
            {
                //SECTION: 尝试加载ini文件。
                IINIDocument iNIDocument = new INIDocument();
                iNIDocument.Load(path);
                IINISection iINISection = null;
                //SECTION: 获取版本区域。
                if (!iNIDocument.TryGetSection("Version", out iINISection)) goto endVersion;
                if (iINISection == null) goto endVersion;
                //SECTION: 获取版本属性。
                if (!iINISection.TryGetValue("Version", out version)) goto endVersion;
                endVersion:
                ;
            }
            JToken templateJToken = new JObject();
            templateJToken["Path"] = dir;
            JToken versionDetailsJToken = new JObject();
            versionDetailsJToken["Value"] = version;
            versionDetailsJToken["Path"] = path;
            templateJToken["Version"] = versionDetailsJToken;
            contextJToken["Template"] = templateJToken;
            log.Debug($"获取完成");
            return version;
        }
        #endregion
        #region 安装数据库
        /// <summary>
        /// The method builds the Install plan from the Project and Template entries and stops
        /// without writing Install if any part is missing. For example, with template version 1.2
        /// the database goes from DataPath/Projects/Simulation/1.2/Simulation.db to
        /// ResourcePath/Sytavik/Simulation/1.2/Simulation.db.
        /// </summary>
        void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取安装目标...");
            JToken projectJToken = contextJToken["Project"];
            if (projectJToken == null) goto end;
            string projectPath = projectJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(projectPath)) goto end;
            JToken templateJToken = contextJToken["Template"];
            if (templateJToken == null) goto end;
            string templatePath = templateJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(templatePath)) goto end;
            JToken versionJToken = templateJToken["Version"];
            if (versionJToken == null) goto end;
            string folderName = versionJToken.Value<string>("Value");
            if (string.IsNullOrEmpty(folderName)) goto end;
            string sourceDir = Path.Combine(templatePath, folderName);
            string toDir = Path.Combine(projectPath, folderName);
            string sourcePath = Path.Combine(sourceDir, "Simulation.db");
            string toPath = Path.Combine(toDir, "Simulation.db");
            // Version.ini sits at the root of each Simulation folder, not inside the version
            // subfolder, so the database and the version file get different source and target
            // folders.
            string sourceVersionPath = Path.Combine(templatePath, "Version.ini");
            string toVersionPath = Path.Combine(projectPath, "Version.ini");
            JToken installJToken = new JObject();
            installJToken["Path"] = projectPath;
            JToken dbJToken = new JObject();
            JToken dbIndexJToken = new JObject();
            dbIndexJToken["Source"] = sourceDir;
            dbIndexJToken["To"] = toDir;
            dbJToken["Index"] = dbIndexJToken;
            dbJToken["Source"] = sourcePath;
            dbJToken["To"] = toPath;
            installJToken["DB"] = dbJToken;
            JToken versionDetailsJToken = new JObject();
            versionDetailsJToken["Source"] = sourceVersionPath;
            versionDetailsJToken["To"] = toVersionPath;
            installJToken["Version"] = versionDetailsJToken;
            contextJToken["Install"] = installJToken;
            end:
            log.Debug("获取完成");
        }
        /// <summary>
        /// The backup target for the folder is the project folder named after the template version,
        /// not the folder of the old project version. Folders of older versions stay where they
        /// are.
        /// </summary>
        void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug("获取目录备份目标...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto end;
            string path = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(path)) goto end;
            JToken dbJToken = installJToken["DB"];
            if (dbJToken == null) goto end;
            JToken dbIndexJToken = dbJToken["Index"];
            if (dbIndexJToken == null) goto end;
            string to = dbIndexJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            // A backup entry is made only when that folder already exists. Without BackUp.Index,
            // BackUpIndex does nothing.
            if (Directory.Exists(to))
            {
                string source = to;
                DirectoryInfo directoryInfo = new DirectoryInfo(to);
                string name = directoryInfo.Name;
                DateTime dateTime = DateTime.Now;
                StringBuilder stringBuilder = new StringBuilder(name);
                // The new name is the folder name followed by the local time as 14 digits and
                // "_backup", placed inside the BackUp folder. For example, folder 1.2 becomes 1.2,
                // the timestamp, then _backup.
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append("_backup");
                name = stringBuilder.ToString();
                to = Path.Combine(path, name);
                dbIndexJToken = new JObject();
                dbIndexJToken["Source"] = source;
                dbIndexJToken["To"] = to;
                backUpJToken["Index"] = dbIndexJToken;
            }
            end:
            log.Debug("获取完成");
        }
        void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug("获取版本备份目标...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto end;
            string path = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(path)) goto end;
            JToken versionJToken = installJToken["Version"];
            if (versionJToken == null) goto end;
            string to = versionJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            //如果已经存在版本文件，则生成备份目标。
            if (File.Exists(to))
            {
                string source = to;
                string name = Path.GetFileNameWithoutExtension(to);
                DateTime dateTime = DateTime.Now;
                StringBuilder stringBuilder = new StringBuilder(name);
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");
                name = stringBuilder.ToString();
                to = Path.Combine(path, name);
                versionJToken = new JObject();
                versionJToken["Source"] = source;
                versionJToken["To"] = to;
                backUpJToken["Version"] = versionJToken;
            }
            end:
            log.Debug("获取完成");
        }
        void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取备份目标...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken projectJToken = contextJToken["Project"];
            if (projectJToken == null) goto end;
            string projectPath = projectJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(projectPath)) goto end;
            JToken backUpJToken = new JObject();
            // The BackUp folder lives inside the project Simulation folder. GetBackUpTarget writes
            // it into the context before calling the two target finders, which read BackUp.Path.
            string path = Path.Combine(projectPath, "BackUp");
            backUpJToken["Path"] = path;
            contextJToken["BackUp"] = backUpJToken;
            GetBackUpIndexTarget(contextJToken);
            GetBackUpVersionTarget(contextJToken);
            end:
            log.Debug("获取完成");
        }
        void BackUpIndex(JToken contextJToken)
        {
            log.Debug("备份目录...");
            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto end;
            JToken backUpIndexJToken = backUpJToken["Index"];
            if (backUpIndexJToken == null) goto end;
            string source = backUpIndexJToken.Value<string>("Source");
            string to = backUpIndexJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            // Directory.Move fails when the target already exists, so a stale backup with the same
            // name is deleted first. If the deletion fails, it is only logged.
            if (Directory.Exists(to))
            {
                //删除已存在的备份目录。
                try
                {
                    Directory.Delete(to, true);
                }
                catch (Exception e)
                {
                    log.Error(e, $"无法删除已存在的备份目录: Path: {to}");
                }
            }
            if (string.IsNullOrEmpty(source)) goto end;
            if (!Directory.Exists(source)) goto end;
            //移动目录。
            try
            {
                // If this move fails, the install still goes ahead, and File.Copy with overwrite
                // then replaces the database inside the existing folder.
                Directory.Move(source, to);
            }
            catch (Exception e)
            {
                log.Error(e, $"无法备份目录: Source: {source} To: {to}");
            }
            end:
            log.Debug("备份完成");
        }
        void BackUpVersion(JToken contextJToken)
        {
            log.Debug("正在备份版本文件...");
            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto end;
            JToken backUpVersionJToken = backUpJToken["Version"];
            if (backUpVersionJToken == null) goto end;
            string source = backUpVersionJToken.Value<string>("Source");
            string to = backUpVersionJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            // File.Move fails when the target exists, so an existing backup file with the same
            // name is deleted first.
            if (File.Exists(to))
            {
                //删除已经存在的备份文件。
                try
                {
                    File.Delete(to);
                }
                catch (Exception e)
                {
                    log.Error(e, $"无法删除已存在的备份文件: Path: {to}");
                }
            }
            if (string.IsNullOrEmpty(source)) goto end;
            if (!File.Exists(source)) goto end;
            //备份版本号。
            try
            {
                // After this move the project has no Version.ini until InstallVersion copies the
                // new one. An install that stops in between therefore reads as an unknown version
                // on the next start.
                File.Move(source, to);
            }
            catch (Exception e)
            {
                log.Error(e, $"无法备份文件: Source: {source} To: {to}");
            }
            end:
            log.Debug("备份完成");
        }
        void BackUp(JToken contextJToken)
        {
            log.Debug("备份...");
            JToken backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto end;
            string path = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(path)) goto end;
            // The BackUp folder must exist before either move. If it cannot be created, both moves
            // are skipped and Install still runs.
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    log.Error(e, $"无法创建备份目录: Path: {path}");
                    goto end;
                }
            }
            BackUpIndex(contextJToken);
            BackUpVersion(contextJToken);
            end:
            log.Debug("备份完成");
        }
        void InstallDB(JToken contextJToken)
        {
            log.Debug("安装数据库...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken installDBJToken = installJToken["DB"];
            if (installDBJToken == null) goto end;
            string source = installDBJToken.Value<string>("Source");
            string to = installDBJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            if (string.IsNullOrEmpty(source)) goto end;
            // A missing template database is logged. Install then finds no target file and does
            // not write the version file.
            if (!File.Exists(source))
            {
                log.Error($"需要安装的数据库不存在: Path: {source}");
                goto end;
            }
            //复制数据库文件。
            try
            {
                // Overwriting lets a reinstall replace a database left in a folder that could not
                // be moved to backup.
                File.Copy(source, to, true);
            }
            catch (Exception e)
            {
                log.Error(e, $"无法安装数据库: Source: {source} To: {to}");
                // A failed copy may leave part of the file behind, so no version file is written.
                ((JObject)installJToken).Remove("Version");
            }
            end:
            log.Debug("安装完成");
        }
        void InstallIndex(JToken contextJToken)
        {
            log.Debug("安装目录...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken dbJToken = installJToken["DB"];
            if (dbJToken == null) goto end;
            JToken dbIndexJToken = dbJToken["Index"];
            string to = dbIndexJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            // File.Copy does not create folders, so the version subfolder is created before
            // InstallDB copies the database into it.
            if (!Directory.Exists(to))
            {
                try
                {
                    Directory.CreateDirectory(to);
                }
                catch (Exception e)
                {
                    log.Error(e, $"无法创建目录: Path: {to}");
                    goto end;
                }
            }
            InstallDB(contextJToken);
            end:
            log.Debug("安装完成");
        }
        void InstallVersion(JToken contextJToken)
        {
            log.Debug("安装版本文件...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            JToken versionJToken = installJToken["Version"];
            if (versionJToken == null) goto end;
            string source = versionJToken.Value<string>("Source");
            string to = versionJToken.Value<string>("To");
            if (string.IsNullOrEmpty(to)) goto end;
            if (string.IsNullOrEmpty(source)) goto end;
            if (!File.Exists(source))
            {
                log.Error($"需要安装的版本文件不存在: Path: {source}");
                goto end;
            }
            //复制版本号。
            try
            {
                // Copying the template Version.ini over the project's is what makes the two
                // versions compare equal on the next start, so the next start takes the direct
                // path.
                File.Copy(source, to, true);
            }
            catch (Exception e)
            {
                log.Error(e, $"无法安装版本文件: Source: {source} To: {to}");
            }
            end:
            log.Debug("安装完成");
        }
        void Install(JToken contextJToken)
        {
            log.Debug("安装...");
            JToken installJToken = contextJToken["Install"];
            if (installJToken == null) goto end;
            string path = installJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(path)) goto end;
            // Install.Path is the project Simulation folder. It holds the version subfolder and
            // Version.ini, so it must exist before either is written.
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    log.Error(e, $"无法创建安装目录: Path: {path}");
                    goto end;
                }
            }
            // The database is installed before the version file, and the version file is only
            // written when the database was copied whole, so a failed install is retried on the
            // next start.
            InstallIndex(contextJToken);
            JToken installDBJToken = installJToken["DB"];
            if (installDBJToken == null || !File.Exists(installDBJToken.Value<string>("To"))) goto end;
            InstallVersion(contextJToken);
            end:
            log.Debug("安装完成");
        }
        #endregion
    }
}
