/*
 * Works out which SQLite project database the P600 application uses and exposes it as a connection
 * string in DataSource. Initialization compares the installed project version with the shipped
 * template version. When they match it points at the existing project database; when they differ
 * it moves the project files that would be replaced into a backup folder, copies the template
 * database and version file into the project, and uses the copied database. All steps read and
 * write one shared JObject context under the keys Project, Template, Install and BackUp, so they
 * depend on the order Initialization calls them in.
 */
using System;
using System.Text;
using System.IO;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.IO.INI;

namespace PelmeDor.P600
{
    [AppConfig]
    public class P600DataSourceFactoryImpl : IAppInitializable, IDisposable
    {
        /// <summary>
        /// Root of the template tree: the template lives in StaticDataPath/Projects/P600, with
        /// Version.ini beside one subfolder per version.
        /// </summary>
        [AppResource("DataPath")]
        public string StaticDataPath;

        /// <summary>
        /// Root of the installed project tree: ResourcePath/Sytavik/P600, or
        /// ResourcePath/Sytavik/Simulation/P600 when IsSimulation is set.
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;

        [AppResource("IsSimulation")]
        public bool IsSimulation;

        private static Logger log = LogManager.GetCurrentClassLogger();

        private string __DataSource;

        /// <summary>
        /// Holds "Data Source=&lt;path to P600.db&gt;;Version=3;" once Initialization succeeds, the
        /// resource name P600SqlSessionFactoryImpl reads; a failed Initialization leaves it as it
        /// was.
        /// </summary>
        [AppConfig(Name = "DataSource")]
        public string DataSource
        {
            get { return __DataSource; }
            set { __DataSource = value; }
        }

        public void Initialization()
        {
            log.Debug("初始化P600的数据源工厂...");
            JToken contextJToken = new JObject();
            // The project version is null when no project Version.ini exists yet, so a first run
            // always differs from a readable template version and takes the install branch.
            string newProjectVersion = GetProjectVersion(contextJToken);
            string oldTemplateVersion = GetTemplateVersion(contextJToken);
            // Without a template version there is nothing to install or compare against, so
            // DataSource is left as it was.
            if (string.IsNullOrEmpty(oldTemplateVersion))
            {
                log.Error("无法读取P600项目模板数据库的最新版本号");
            }
            else
            {
                string targetDataSource = null;

                // The comparison is exact and ordinal: "1.0" against "1.00" counts as different
                // and triggers a backup and reinstall.
                if (oldTemplateVersion != newProjectVersion)
                {
                    GetInstallTarget(contextJToken);
                    GetBackUpTarget(contextJToken);
                    // BackUp must run before Install: it moves the existing version folder and
                    // Version.ini out of the way, and if it cannot, it removes Install from the
                    // context so Install does nothing.
                    BackUp(contextJToken);
                    Install(contextJToken);
                    // Install is missing when GetInstallTarget could not build the plan or a
                    // backup step removed it; in both cases no database path is chosen.
                    JToken installToken = contextJToken["Install"];
                    if (installToken == null)
                    {
                        goto failed;
                    }
                    JToken DBToken = installToken["DB"];
                    if (DBToken == null)
                    {
                        goto failed;
                    }
                    // This is the planned target even if the copy failed; the File.Exists check
                    // below rejects it in that case.
                    targetDataSource = DBToken.Value<string>("To");
                }
                else
                {
                    JToken projectToken = contextJToken["Project"];
                    if (projectToken == null)
                    {
                        goto failed;
                    }
                    string ProjectPath = projectToken.Value<string>("Path");
                    if (string.IsNullOrEmpty(ProjectPath))
                    {
                        goto failed;
                    }
                    // For example ProjectPath R/Sytavik/P600 and version 5 give
                    // R/Sytavik/P600/5/P600.db.
                    string ProjectVersionPath = Path.Combine(ProjectPath, newProjectVersion);
                    targetDataSource = Path.Combine(ProjectVersionPath, "P600.db");
                }
                if (string.IsNullOrEmpty(targetDataSource))
                {
                    goto failed;
                }
                if (!File.Exists(targetDataSource))
                {
                    goto failed;
                }
                // Version=3 is the SQLite connection-string key for the database file format.
                __DataSource = "Data Source=" + targetDataSource + ";Version=3;";
            }
            // Success and every failure end here; only the path that assigns __DataSource above
            // changes the result.
            failed:
            log.Debug("初始化完成");
        }

        /// <summary>
        /// Only the connection string is cleared; no installed or backed-up file is touched.
        /// </summary>
        public void Dispose()
        {
            __DataSource = null;
        }

        /// <summary>
        /// Reads the installed project version from ResourcePath/Sytavik/P600/Version.ini, or from
        /// ResourcePath/Sytavik/Simulation/P600/Version.ini in simulation mode. It returns null if
        /// the file, the [Version] section or its Version key is missing. The project folder path
        /// is recorded either way.
        /// </summary>
        private string GetProjectVersion(JToken contextJToken)
        {
            log.Debug("获取项目版本...");
            string targetResourcePath = Path.Combine(ResourcePath, "Sytavik");
            string targetResourcePath1 = targetResourcePath;
            if (IsSimulation)
            {
                targetResourcePath1 = Path.Combine(targetResourcePath, "Simulation");
            }
            string ProjectPath = Path.Combine(targetResourcePath1, "P600");
            string VersionFilePath = Path.Combine(ProjectPath, "Version.ini");
            string ProjectVersion = null;
            if (File.Exists(VersionFilePath))
            {
                IINIDocument iniDocument = new INIDocument();
                iniDocument.Load(VersionFilePath);
                IINISection mapSection = null;
                if (!iniDocument.TryGetSection("Version", out mapSection))
                {
                    goto nextStep;
                }
                if (mapSection == null)
                {
                    goto nextStep;
                }
                if (!mapSection.TryGetValue("Version", out ProjectVersion))
                {
                    goto nextStep;
                }
            }
            // Every path through the lookup reaches here, so Project and its Path are recorded
            // even when the version is null; GetInstallTarget and the unchanged-version branch
            // need that Path.
            nextStep:
            JToken projectToken = new JObject();
            projectToken["Path"] = ProjectPath;
            JToken VersionToken = new JObject();
            VersionToken["Value"] = ProjectVersion;
            VersionToken["Path"] = VersionFilePath;
            projectToken["Version"] = VersionToken;
            contextJToken["Project"] = projectToken;
            log.Debug("获取完成");
            return ProjectVersion;
        }

        /// <summary>
        /// Reads the template version from StaticDataPath/Projects/P600/Version.ini, section
        /// Version, key Version, and records Template with its folder path and version even when
        /// the value is null, which it then returns.
        /// </summary>
        private string GetTemplateVersion(JToken contextJToken)
        {
            log.Debug("获取模板版本...");
            string StaticDataCompPath = StaticDataPath;
            string ProjectResourcePath = Path.Combine(StaticDataCompPath, "Projects");
            string FixProjectPath = Path.Combine(ProjectResourcePath, "P600");
            string VersionFilePath = Path.Combine(FixProjectPath, "Version.ini");
            string TemplateVersion = null;
            if (File.Exists(VersionFilePath))
            {
                IINIDocument iniDocument = new INIDocument();
                iniDocument.Load(VersionFilePath);
                IINISection mapSection = null;
                if (!iniDocument.TryGetSection("Version", out mapSection))
                {
                    goto nextStep;
                }
                if (mapSection == null)
                {
                    goto nextStep;
                }
                if (!mapSection.TryGetValue("Version", out TemplateVersion))
                {
                    goto nextStep;
                }
            }
            nextStep:
            JToken templateToken = new JObject();
            templateToken["Path"] = FixProjectPath;
            JToken VersionToken = new JObject();
            VersionToken["Value"] = TemplateVersion;
            VersionToken["Path"] = VersionFilePath;
            templateToken["Version"] = VersionToken;
            contextJToken["Template"] = templateToken;
            log.Debug("获取完成");
            return TemplateVersion;
        }

        /// <summary>
        /// Builds the Install plan from Project.Path and Template.Version.Value, naming the version
        /// folder after the template version on both sides. Example: template folder
        /// T/Projects/P600, version 5, project folder P give DB Source T/Projects/P600/5/P600.db,
        /// To P/5/P600.db, and Version Source T/Projects/P600/Version.ini, To P/Version.ini. If any
        /// input is missing, Install is not written and every later step finds nothing to do.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取安装目标...");
            JToken projectToken = contextJToken["Project"];
            if (projectToken == null)
            {
                goto failed;
            }
            string projectPath = projectToken.Value<string>("Path");
            if (string.IsNullOrEmpty(projectPath))
            {
                goto failed;
            }
            JToken templateToken = contextJToken["Template"];
            if (templateToken == null)
            {
                goto failed;
            }
            string templatePath = templateToken.Value<string>("Path");
            if (string.IsNullOrEmpty(templatePath))
            {
                goto failed;
            }
            JToken VersionToken = templateToken["Version"];
            if (VersionToken == null)
            {
                goto failed;
            }
            string TemplateVersion = VersionToken.Value<string>("Value");
            if (string.IsNullOrEmpty(TemplateVersion))
            {
                goto failed;
            }
            // Index pairs the two version folders; the install only creates the target folder and
            // copies P600.db into it, while the backup moves that whole folder.
            string TemplateVersionPath = Path.Combine(templatePath, TemplateVersion);
            string projectVersionPath = Path.Combine(projectPath, TemplateVersion);
            string templateDataSource = Path.Combine(TemplateVersionPath, "P600.db");
            string projectDataSource = Path.Combine(projectVersionPath, "P600.db");
            string templateVersionFile = Path.Combine(templatePath, "Version.ini");
            string projectVersionFile = Path.Combine(projectPath, "Version.ini");
            JToken token = new JObject();
            token["Path"] = projectPath;
            JToken dbToken = new JObject();
            {
                JToken subToken = new JObject();
                subToken["Source"] = TemplateVersionPath;
                subToken["To"] = projectVersionPath;
                dbToken["Index"] = subToken;

                dbToken["Source"] = templateDataSource;
                dbToken["To"] = projectDataSource;

                token["DB"] = dbToken;
            }
            JToken versionToken = new JObject();
            {
                versionToken["Source"] = templateVersionFile;
                versionToken["To"] = projectVersionFile;

                token["Version"] = versionToken;
            }
            contextJToken["Install"] = token;
            failed:
            log.Debug("获取完成");
        }

        /// <summary>
        /// Plans a backup of the project folder that the install would write into
        /// (Install.DB.Index.To), only when that folder already exists; otherwise BackUp.Index
        /// stays absent and BackUpIndex skips.
        /// </summary>
        private void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug("获取目录备份目标...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken backUpToken = contextJToken["BackUp"];
            if (backUpToken == null)
            {
                goto failed;
            }
            string BackUpPath = backUpToken.Value<string>("Path");
            if (string.IsNullOrEmpty(BackUpPath))
            {
                goto failed;
            }
            JToken DBToken = installToken["DB"];
            if (DBToken == null)
            {
                goto failed;
            }
            JToken IndexToken = DBToken["Index"];
            if (IndexToken == null)
            {
                goto failed;
            }
            string TemplatePath = IndexToken.Value<string>("To");
            if (string.IsNullOrEmpty(TemplatePath))
            {
                goto failed;
            }
            if (!Directory.Exists(TemplatePath))
            {
                goto failed;
            }
            string sourcePathBackUp = TemplatePath;
            DirectoryInfo info = new DirectoryInfo(TemplatePath);
            string FolderName = info.Name;
            DateTime now = DateTime.Now;
            StringBuilder sb = new StringBuilder(FolderName);
            // The backup name is the folder name plus a 14-digit local timestamp and "_backup",
            // e.g. folder "5" becomes "5", the stamp, then "_backup" under P/BackUp; two runs
            // within the same second produce the same name.
            sb.Append(now.ToString("yyyyMMddHHmmss"));
            sb.Append("_backup");
            FolderName = sb.ToString();
            TemplatePath = Path.Combine(BackUpPath, FolderName);
            IndexToken = new JObject();
            IndexToken["Source"] = sourcePathBackUp;
            IndexToken["To"] = TemplatePath;
            backUpToken["Index"] = IndexToken;

            failed:
            log.Debug("获取完成");
        }

        /// <summary>
        /// Plans a backup of the existing project Version.ini, only when that file exists, under
        /// the BackUp folder.
        /// </summary>
        private void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug("获取版本备份目标...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken backUpToken = contextJToken["BackUp"];
            if (backUpToken == null)
            {
                goto failed;
            }
            string BackUpPath = backUpToken.Value<string>("Path");
            if (string.IsNullOrEmpty(BackUpPath))
            {
                goto failed;
            }
            JToken DBToken = installToken["Version"];
            if (DBToken == null)
            {
                goto failed;
            }
            string TemplatePath = DBToken.Value<string>("To");
            if (string.IsNullOrEmpty(TemplatePath))
            {
                goto failed;
            }
            if (!File.Exists(TemplatePath))
            {
                goto failed;
            }
            string sourcePathBackUp = TemplatePath;
            // The extension is dropped, so Version.ini becomes "Version" plus the 14-digit stamp
            // plus ".backup".
            string FileName = Path.GetFileNameWithoutExtension(TemplatePath);
            DateTime now = DateTime.Now;
            StringBuilder sb = new StringBuilder(FileName);
            sb.Append(now.ToString("yyyyMMddHHmmss"));
            sb.Append(".backup");
            FileName = sb.ToString();
            TemplatePath = Path.Combine(BackUpPath, FileName);
            DBToken = new JObject();
            DBToken["Source"] = sourcePathBackUp;
            DBToken["To"] = TemplatePath;
            backUpToken["Version"] = DBToken;

            failed:
            log.Debug("获取完成");
        }

        /// <summary>
        /// Needs Install to exist, so it must follow GetInstallTarget; it places the BackUp folder
        /// inside the project folder, e.g. P/BackUp, and then plans the folder and file backups.
        /// </summary>
        private void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取备份目标...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken projectToken = contextJToken["Project"];
            if (projectToken == null)
            {
                goto failed;
            }
            string projectPath = projectToken.Value<string>("Path");
            if (string.IsNullOrEmpty(projectPath))
            {
                goto failed;
            }
            JToken backUpToken = new JObject();
            string backUpPath = Path.Combine(projectPath, "BackUp");
            backUpToken["Path"] = backUpPath;
            contextJToken["BackUp"] = backUpToken;
            GetBackUpIndexTarget(contextJToken);
            GetBackUpVersionTarget(contextJToken);

            failed:
            log.Debug("获取完成");
        }

        /// <summary>
        /// Moves the existing version folder into the backup folder. If the move fails, Install is
        /// removed so the template is not written over a folder that still holds old data, and
        /// Initialization ends without a database path.
        /// </summary>
        private void BackUpIndex(JToken contextJToken)
        {
            log.Debug("备份目录...");
            JToken backUpToken = contextJToken["BackUp"];
            if (backUpToken == null)
            {
                goto failed;
            }
            JToken indexToken = backUpToken["Index"];
            if (indexToken == null)
            {
                goto failed;
            }
            string sourcePath = indexToken.Value<string>("Source");
            string targetPath = indexToken.Value<string>("To");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            // A leftover backup with the same name, e.g. from a run in the same second, is deleted
            // first because Directory.Move throws when the destination exists; if the delete
            // fails, the move fails and the install is cancelled.
            if (Directory.Exists(targetPath))
            {
                try
                {
                    Directory.Delete(targetPath, true);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法删除已存在的备份目录: Path: " + targetPath);
                }
            }
            if (string.IsNullOrEmpty(sourcePath))
            {
                goto failed;
            }
            if (!Directory.Exists(sourcePath))
            {
                goto failed;
            }
            try
            {
                Directory.Move(sourcePath, targetPath);
            }
            catch (Exception exception)
            {
                log.Error(exception, "无法备份目录: Source: " + sourcePath + " To: " + targetPath);
                ((JObject)contextJToken).Remove("Install");
            }
            failed:
            log.Debug("备份完成");
        }

        /// <summary>
        /// Moves the existing project Version.ini into the backup folder. Unlike the folder backup,
        /// a failure here is only logged and the install still goes ahead, copying the template
        /// Version.ini over it.
        /// </summary>
        private void BackUpVersion(JToken contextJToken)
        {
            log.Debug("正在备份版本文件...");
            JToken backUpToken = contextJToken["BackUp"];
            if (backUpToken == null)
            {
                goto failed;
            }
            JToken indexToken = backUpToken["Version"];
            if (indexToken == null)
            {
                goto failed;
            }
            string sourcePath = indexToken.Value<string>("Source");
            string targetPath = indexToken.Value<string>("To");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            if (File.Exists(targetPath))
            {
                try
                {
                    File.Delete(targetPath);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法删除已存在的备份文件: Path: " + targetPath);
                }
            }
            if (string.IsNullOrEmpty(sourcePath))
            {
                goto failed;
            }
            if (!File.Exists(sourcePath))
            {
                goto failed;
            }
            try
            {
                File.Move(sourcePath, targetPath);
            }
            catch (Exception exception)
            {
                log.Error(exception, "无法备份文件: Source: " + sourcePath + " To: " + targetPath);
            }
            failed:
            log.Debug("备份完成");
        }
        /// <summary>
        /// Creates the backup folder and then runs the folder and file backups in that order.
        /// </summary>
        private void BackUp(JToken contextJToken)
        {
            log.Debug("备份...");
            JToken backUpToken = contextJToken["BackUp"];
            if (backUpToken == null)
            {
                goto failed;
            }
            string backUpPath = backUpToken.Value<string>("Path");
            if (string.IsNullOrEmpty(backUpPath))
            {
                goto failed;
            }
            if (!Directory.Exists(backUpPath))
            {
                try
                {
                    Directory.CreateDirectory(backUpPath);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法创建备份目录: Path: " + backUpPath);
                    // Install is cancelled only when a version folder was due to be moved, since
                    // installing would then write into it; a Version.ini backup alone does not
                    // stop the install.
                    if (backUpToken["Index"] != null)
                    {
                        ((JObject)contextJToken).Remove("Install");
                    }
                    goto failed;
                }
            }
            BackUpIndex(contextJToken);
            BackUpVersion(contextJToken);

            failed:
            log.Debug("备份完成");
        }

        /// <summary>
        /// Copies the template P600.db to the project version folder. On failure it removes
        /// Install.Version, so InstallVersion finds nothing to copy.
        /// </summary>
        private void InstallDB(JToken contextJToken)
        {
            log.Debug("安装数据库...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken DBToken = installToken["DB"];
            if (DBToken == null)
            {
                goto failed;
            }
            string srcPath = DBToken.Value<string>("Source");
            string targetPath = DBToken.Value<string>("To");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            if (string.IsNullOrEmpty(srcPath))
            {
                goto failed;
            }
            if (!File.Exists(srcPath))
            {
                log.Error("需要安装的数据库不存在: Path: " + srcPath);
                goto failed;
            }
            try
            {
                // Overwrite is true, so a P600.db already at the target is replaced.
                File.Copy(srcPath, targetPath, true);
            }
            catch (Exception exception)
            {
                log.Error(exception, "无法安装数据库: Source: " + srcPath + " To: " + targetPath);
                ((JObject)installToken).Remove("Version");
            }
            failed:
            log.Debug("安装完成");
        }

        /// <summary>
        /// Creates the target version folder if needed and then copies the database; if the folder
        /// cannot be created the copy is skipped and no database exists at the target.
        /// </summary>
        private void InstallIndex(JToken contextJToken)
        {
            log.Debug("安装目录...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken DBToken = installToken["DB"];
            if (DBToken == null)
            {
                goto failed;
            }
            JToken indexToken = DBToken["Index"];
            string targetPath = indexToken.Value<string>("To");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法创建目录: Path: " + targetPath);
                    goto failed;
                }
            }
            InstallDB(contextJToken);
            failed:
            log.Debug("安装完成");
        }

        /// <summary>
        /// Copies the template Version.ini over the project one, overwriting it; a missing source
        /// is logged and the project keeps its old version file.
        /// </summary>
        private void InstallVersion(JToken contextJToken)
        {
            log.Debug("安装版本文件...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            JToken DBToken = installToken["Version"];
            if (DBToken == null)
            {
                goto failed;
            }
            string srcPath = DBToken.Value<string>("Source");
            string targetPath = DBToken.Value<string>("To");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            if (string.IsNullOrEmpty(srcPath))
            {
                goto failed;
            }
            if (!File.Exists(srcPath))
            {
                log.Error("需要安装的版本文件不存在: Path: " + srcPath);
                goto failed;
            }
            try
            {
                // The version file is copied after the database step; a failed database copy drops
                // it from the plan, so the install is retried on the next start.
                File.Copy(srcPath, targetPath, true);
            }
            catch (Exception exception)
            {
                log.Error(exception, "无法安装版本文件: Source: " + srcPath + " To: " + targetPath);
            }
            failed:
            log.Debug("安装完成");
        }

        /// <summary>
        /// Creates the project folder, installs the version folder and database, and copies
        /// Version.ini only when the database is now in place, so the stored version never names a
        /// version whose database is absent.
        /// </summary>
        private void Install(JToken contextJToken)
        {
            log.Debug("安装...");
            JToken installToken = contextJToken["Install"];
            if (installToken == null)
            {
                goto failed;
            }
            string targetPath = installToken.Value<string>("Path");
            if (string.IsNullOrEmpty(targetPath))
            {
                goto failed;
            }
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法创建安装目录: Path: " + targetPath);
                    goto failed;
                }
            }
            InstallIndex(contextJToken);
            // File.Exists returns false for null, so a missing DB entry or To path also skips the
            // version file.
            if (!File.Exists(installToken["DB"]?.Value<string>("To")))
            {
                goto failed;
            }
            InstallVersion(contextJToken);
            failed:
            log.Debug("安装完成");
        }
    }
}
