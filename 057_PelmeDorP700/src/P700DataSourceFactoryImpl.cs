/*
 * Works out the connection string for the P700 project database when Initialization runs. It
 * compares the Version key in the project's Version.ini, under
 * ResourcePath\Sytavik[\Simulation]\P700, with the one in the template's Version.ini, under
 * DataPath\Projects\P700. When they differ, it moves the installed version folder and Version.ini
 * into a BackUp folder, then copies the template database and Version.ini into the project. All
 * steps share one JObject context: each Get* method writes a branch (Project, Template, Install,
 * BackUp) that later steps read, so they depend on the order Initialization calls them in. When a
 * branch is missing, every later step that needs it returns without acting. Initialization sets
 * DataSource only when the resolved database file exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;

namespace PelmeDor.P700
{
    /// <summary>
    /// Initialization reads DataPath, ResourcePath and IsSimulation, so these must hold their
    /// values before it is called; DataSource is the one value it produces.
    /// </summary>
    [AppConfig]
    public class P700DataSourceFactoryImpl : IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataPath")]
        public string DataPath = null!;

        [AppResource("ResourcePath")]
        public string ResourcePath = null!;

        [AppResource("IsSimulation")]
        public bool IsSimulation = false!;

        /// <summary>
        /// Stays null until Initialization finds an existing database file, and Dispose sets it
        /// back to null.
        /// </summary>
        private string __DataSource = null!;

        /// <summary>
        /// 数据源
        /// </summary>
        [AppConfig(Name = "DataSource")]
        public string DataSource
        {
            get
            {
                return __DataSource;
            }
            set
            {
                __DataSource = value;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化P700的数据源工厂...");
            // The two version reads below always add their Project and Template branches, even
            // when a Version.ini is absent, in which case that branch's Version.Value is null.
            JToken contextJToken = new JObject();

            var projectVersionValue = GetProjectVersion(contextJToken);

            var templateVersionValue = GetTemplateVersion(contextJToken);

            // With no template version there is nothing to compare or install, so the run ends and
            // DataSource keeps whatever value it already had.
            if (string.IsNullOrEmpty(templateVersionValue))
            {
                log.Error("无法读取P700项目模板数据库的最新版本号");
                goto label_return;
            }

            string? dataBaseSource = null;

            // 如果当前版本和模板版本不相等,表示项目模板已经升级,应该进行升级
            if (templateVersionValue != projectVersionValue)
            {
                // GetBackUpTarget returns early unless the Install branch written here exists.
                // BackUp must move the old version folder away before Install copies fresh files
                // into its place.
                GetInstallTarget(contextJToken);

                GetBackUpTarget(contextJToken);

                BackUp(contextJToken);

                Install(contextJToken);

                var installJToken = contextJToken["Install"];
                if (installJToken == null) goto label_return;

                var dataBaseJToken = installJToken["DB"];
                if (dataBaseJToken == null) goto label_return;

                // After an upgrade, the database path is the install target; for template version
                // 4 that is <project>\4\P700.db. A failed copy is only logged, so the existence
                // check below still decides whether DataSource is set.
                dataBaseSource = dataBaseJToken.Value<string>("To")!;
            }
            else
            {
                // Versions match, so the database already installed under the project's version
                // folder is used and no files are touched.
                var projectJToken = contextJToken["Project"];
                if (projectJToken == null) goto label_return;

                var projectPath = projectJToken.Value<string>("Path")!;
                if (string.IsNullOrEmpty(projectPath)) goto label_return;

                // Example: project path ...\Sytavik\P700 with version 3 gives
                // ...\Sytavik\P700\3\P700.db.
                var versionPath = Path.Combine(projectPath, projectVersionValue);

                dataBaseSource = Path.Combine(versionPath, "P700.db");
            }

            // Any of the lookups above can leave the path empty, and a path to a file that isn't
            // there also leaves DataSource unchanged.
            if (string.IsNullOrEmpty(dataBaseSource))
                goto label_return;

            if (!File.Exists(dataBaseSource))
                goto label_return;

            // Example: database C:\R\Sytavik\P700\4\P700.db gives "Data
            // Source=C:\R\Sytavik\P700\4\P700.db;Version=3;".
            __DataSource = "Data Source=" + dataBaseSource + ";Version=3;";

            // Every early exit lands here, so only the path through the existence check changes
            // DataSource.
            label_return:

            log.Debug("初始化完成");
            return;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only the connection string is cleared; the class holds no open files or connections.
            __DataSource = null!;
        }

        /// <summary>
        /// Reads the Version key from the [Version] section of the project's Version.ini and
        /// records the P700 folder and the ini path in the context's Project branch. It returns
        /// null when the file, the section or the key is missing.
        /// </summary>
        private string GetProjectVersion(JToken contextJToken)
        {
            log.Debug("获取项目版本...");

            var sytavikPath = Path.Combine(ResourcePath, "Sytavik");
            // Simulation mode keeps its own project tree: ResourcePath\Sytavik\Simulation\P700
            // instead of ResourcePath\Sytavik\P700.
            if (IsSimulation)
                sytavikPath = Path.Combine(sytavikPath, "Simulation");

            var p700Path = Path.Combine(sytavikPath, "P700");
            var versionIniPath = Path.Combine(p700Path, "Version.ini");

            string? versionValue = null;

            if (File.Exists(versionIniPath))
            {
                IINIDocument versionIniDocument = new INIDocument();
                versionIniDocument.Load(versionIniPath);

                IINISection? versionIniSection = null;
                // A failed lookup skips the rest of the read but still reaches the builder, so the
                // Project branch with its Path is written in every case.
                if (!versionIniDocument.TryGetSection("Version", out versionIniSection)) goto label_builder;

                if (versionIniSection == null) goto label_builder;
                if (!versionIniSection.TryGetValue("Version", out versionValue)) goto label_builder;
            }

            label_builder:

            var projectJToken = new JObject();
            projectJToken["Path"] = p700Path;

            var versionJToken = new JObject();
            versionJToken["Value"] = versionValue;
            versionJToken["Path"] = versionIniPath;

            projectJToken["Version"] = versionJToken;

            contextJToken["Project"] = projectJToken;

            log.Debug("获取完成");
            return versionValue!;
        }

        /// <summary>
        /// Same steps as GetProjectVersion, but it reads DataPath\Projects\P700\Version.ini and
        /// writes the Template branch.
        /// </summary>
        private string GetTemplateVersion(JToken contextJToken)
        {
            log.Debug("获取模板版本...");

            var dataPath = this.DataPath;
            var projectPath = Path.Combine(dataPath, "Projects");
            var p700Path = Path.Combine(projectPath, "P700");
            var versionIniPath = Path.Combine(p700Path, "Version.ini");

            string? versionValue = null;

            if (File.Exists(versionIniPath))
            {
                IINIDocument versionIniDocument = new INIDocument();
                versionIniDocument.Load(versionIniPath);

                IINISection? versionIniSection = null;
                if (!versionIniDocument.TryGetSection("Version", out versionIniSection)) goto label_builder;

                if (versionIniSection == null) goto label_builder;
                if (!versionIniSection.TryGetValue("Version", out versionValue)) goto label_builder;
            }

            label_builder:

            var templateJToken = new JObject();
            templateJToken["Path"] = p700Path;

            var versionJToken = new JObject();
            versionJToken["Value"] = versionValue;
            versionJToken["Path"] = versionIniPath;

            templateJToken["Version"] = versionJToken;

            contextJToken["Template"] = templateJToken;

            log.Debug("获取完成");
            return versionValue!;
        }

        /// <summary>
        /// Builds the Install branch from the Project and Template branches. For template version v
        /// it plans copying &lt;template&gt;\v\P700.db to &lt;project&gt;\v\P700.db and
        /// &lt;template&gt;\Version.ini to &lt;project&gt;\Version.ini, and DB.Index keeps the two
        /// version folders. If any input is missing, nothing is written, and every later step then
        /// does nothing.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取安装目标...");
            var projectJToken = contextJToken["Project"];
            if (projectJToken == null) goto label_return;

            var projectPath = projectJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(projectPath))
                goto label_return;

            var templateJToken = contextJToken["Template"];
            if (templateJToken == null) goto label_return;

            var templatePath = templateJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(templatePath))
                goto label_return;

            var versionJToken = templateJToken["Version"];
            if (versionJToken == null) goto label_return;

            var versionValue = versionJToken.Value<string>("Value");
            if (string.IsNullOrEmpty(versionValue))
                goto label_return;

            // Example: template C:\D\Projects\P700 and project C:\R\Sytavik\P700 with version 4
            // give source folder C:\D\Projects\P700\4 and target folder C:\R\Sytavik\P700\4.
            var sourceVersionPath = Path.Combine(templatePath, versionValue);
            var installVersionPath = Path.Combine(projectPath, versionValue);

            var dataBaseSourcePath = Path.Combine(sourceVersionPath, "P700.db");
            var installDataBasePath = Path.Combine(installVersionPath, "P700.db");

            var versionIniSourcePath = Path.Combine(templatePath, "Version.ini");
            var versionIniInstallPath = Path.Combine(projectPath, "Version.ini");

            var installJToken = new JObject();
            installJToken["Path"] = projectPath;

            var dataBaseJToken = new JObject();
            var dataBaseIndexJToken = new JObject();
            dataBaseIndexJToken["Source"] = sourceVersionPath;
            dataBaseIndexJToken["To"] = installVersionPath;
            dataBaseJToken["Index"] = dataBaseIndexJToken;
            dataBaseJToken["Source"] = dataBaseSourcePath;
            dataBaseJToken["To"] = installDataBasePath;

            installJToken["DB"] = dataBaseJToken;

            var versionIniJToken = new JObject();
            versionIniJToken["Source"] = versionIniSourcePath;
            versionIniJToken["To"] = versionIniInstallPath;
            installJToken["Version"] = versionIniJToken;

            contextJToken["Install"] = installJToken;

            label_return:

            log.Debug("获取完成");
            return;
        }

        /// <summary>
        /// Plans moving the existing target version folder into the BackUp folder. When that folder
        /// does not exist yet, no Index entry is written and BackUpIndex does nothing.
        /// </summary>
        private void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug("获取目录备份目标...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto label_return;

            var backUpPath = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(backUpPath))
                goto label_return;

            var dataBaseJToken = installJToken["DB"];
            if (dataBaseJToken == null) goto label_return;

            var dataBaseIndexJToken = dataBaseJToken["Index"];
            if (dataBaseIndexJToken == null) goto label_return;

            var dataBaseInstallPath = dataBaseIndexJToken.Value<string>("To");
            if (string.IsNullOrEmpty(dataBaseInstallPath))
                goto label_return;

            if (Directory.Exists(dataBaseInstallPath))
            {
                // The original path is saved before the variable is reused for the backup
                // destination.
                string targetIndexBackUpPath = dataBaseInstallPath;

                var dataBaseInstallDirInfo = new DirectoryInfo(dataBaseInstallPath);
                var dataBaseInstallBackUpDirName = dataBaseInstallDirInfo.Name;

                // The 14-digit local timestamp is appended straight to the folder name, so folder
                // 4 becomes 4 plus the timestamp plus _backup. Two backups in the same second get
                // the same name, and BackUpIndex then deletes the older one first.
                DateTime now = DateTime.Now;
                StringBuilder sb = new StringBuilder(dataBaseInstallBackUpDirName);
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append("_backup");
                dataBaseInstallBackUpDirName = sb.ToString();

                dataBaseInstallPath = Path.Combine(backUpPath, dataBaseInstallBackUpDirName);

                var backUpIndexJToken = new JObject();
                backUpIndexJToken["Source"] = targetIndexBackUpPath;
                backUpIndexJToken["To"] = dataBaseInstallPath;

                backUpJToken["Index"] = backUpIndexJToken;
            }

            label_return:

            log.Debug("获取完成");
            return;
        }

        /// <summary>
        /// Plans moving the project's current Version.ini into the BackUp folder. This happens only
        /// when that file exists.
        /// </summary>
        private void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug("获取版本备份目标...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto label_return;

            var backUpPath = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(backUpPath))
                goto label_return;

            var versionIniJToken = installJToken["Version"];
            if (versionIniJToken == null) goto label_return;

            var versionIniInstallPath = versionIniJToken.Value<string>("To");
            if (string.IsNullOrEmpty(versionIniInstallPath))
                goto label_return;

            if (File.Exists(versionIniInstallPath))
            {
                string targetVersionIniBackUpPath = versionIniInstallPath;

                // The extension is dropped, so Version.ini is backed up as Version plus the
                // 14-digit timestamp plus .backup.
                var versionIniName = Path.GetFileNameWithoutExtension(versionIniInstallPath);

                DateTime now = DateTime.Now;
                StringBuilder sb = new StringBuilder(versionIniName);
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append(".backup");
                versionIniName = sb.ToString();

                versionIniInstallPath = Path.Combine(backUpPath, versionIniName);

                var versionIniBackUpJToken = new JObject();
                versionIniBackUpJToken["Source"] = targetVersionIniBackUpPath;
                versionIniBackUpJToken["To"] = versionIniInstallPath;

                backUpJToken["Version"] = versionIniBackUpJToken;
            }

            label_return:

            log.Debug("获取完成");
            return;
        }

        /// <summary>
        /// Runs only once Install exists in the context. It places the backup folder at
        /// &lt;project&gt;\BackUp and then fills in its Index and Version entries.
        /// </summary>
        private void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取备份目标...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var targetJToken = contextJToken["Project"];
            if (targetJToken == null) goto label_return;

            var targetPath = targetJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(targetPath))
                goto label_return;

            var backUpJToken = new JObject();

            var backupPath = Path.Combine(targetPath, "BackUp");
            backUpJToken["Path"] = backupPath;

            contextJToken["BackUp"] = backUpJToken;

            // Both sub-steps read the BackUp.Path written just above, so it must be in the context
            // before they run.
            GetBackUpIndexTarget(contextJToken);

            GetBackUpVersionTarget(contextJToken);

            label_return:

            log.Debug("获取完成");
            return;
        }

        /// <summary>
        /// Moves the installed version folder to its backup path. Errors are logged and not thrown,
        /// so Install still runs after a failed move.
        /// </summary>
        private void BackUpIndex(JToken contextJToken)
        {
            log.Debug("备份目录...");
            var backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto label_return;

            var dataBaseJToken = backUpJToken["Index"];
            if (dataBaseJToken == null) goto label_return;

            var dataBaseInstallPath = dataBaseJToken.Value<string>("Source")!;

            var dataBaseBackUpPath = dataBaseJToken.Value<string>("To");
            if (string.IsNullOrEmpty(dataBaseBackUpPath))
                goto label_return;

            // Directory.Move throws when the destination already exists, so a leftover backup with
            // the same name is removed first.
            if (Directory.Exists(dataBaseBackUpPath))
            {
                try
                {
                    Directory.Delete(dataBaseBackUpPath, true);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法删除已存在的备份目录: Path: " + dataBaseBackUpPath);
                }
            }

            if (string.IsNullOrEmpty(dataBaseInstallPath))
                goto label_return;

            if (!Directory.Exists(dataBaseInstallPath))
                goto label_return;

            try
            {
                Directory.Move(dataBaseInstallPath, dataBaseBackUpPath);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法备份目录: Source: " + dataBaseInstallPath + " To: " + dataBaseBackUpPath);
            }

            label_return:

            log.Debug("备份完成");
            return;
        }

        /// <summary>
        /// Moves the project's Version.ini to its backup name. After the move, the project has no
        /// Version.ini until InstallVersion copies the template's one in.
        /// </summary>
        private void BackUpVersion(JToken contextJToken)
        {
            log.Debug("正在备份版本文件...");
            var backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto label_return;

            var versionIniJToken = backUpJToken["Version"];
            if (versionIniJToken == null) goto label_return;

            var versionIniInstallPath = versionIniJToken.Value<string>("Source")!;

            var versionIniBackUpPath = versionIniJToken.Value<string>("To");
            if (string.IsNullOrEmpty(versionIniBackUpPath))
                goto label_return;

            // File.Move with two arguments throws when the destination exists, so an earlier
            // backup with the same name is deleted first.
            if (File.Exists(versionIniBackUpPath))
            {
                try
                {
                    File.Delete(versionIniBackUpPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法删除已存在的备份文件: Path: " + versionIniBackUpPath);
                }
            }

            if (string.IsNullOrEmpty(versionIniInstallPath))
                goto label_return;

            if (!File.Exists(versionIniInstallPath))
                goto label_return;

            try
            {
                File.Move(versionIniInstallPath, versionIniBackUpPath);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法备份文件: Source: " + versionIniInstallPath + " To: " + versionIniBackUpPath);
            }

            label_return:

            log.Debug("备份完成");
            return;
        }

        /// <summary>
        /// Creates the BackUp folder before either move. If that fails, both moves are skipped and
        /// the installed files stay where they are.
        /// </summary>
        private void BackUp(JToken contextJToken)
        {
            log.Debug("备份...");
            var backUpJToken = contextJToken["BackUp"];
            if (backUpJToken == null) goto label_return;

            var backUpPath = backUpJToken.Value<string>("Path");
            if (string.IsNullOrEmpty(backUpPath))
                goto label_return;

            if (!Directory.Exists(backUpPath))
            {
                try
                {
                    Directory.CreateDirectory(backUpPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建备份目录: Path: " + backUpPath);
                    goto label_return;
                }
            }

            BackUpIndex(contextJToken);
            BackUpVersion(contextJToken);

            label_return:

            log.Debug("备份完成");
        }

        /// <summary>
        /// Copies the template database over the target, overwriting any file there. On a missing
        /// source it logs and returns.
        /// </summary>
        private void InstallDB(JToken contextJToken)
        {
            log.Debug("安装数据库...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var dataBaseJToken = installJToken["DB"];
            if (dataBaseJToken == null) goto label_return;

            var sourceDataBasePath = dataBaseJToken.Value<string>("Source")!;

            var installDataBasePath = dataBaseJToken.Value<string>("To");
            if (string.IsNullOrEmpty(installDataBasePath))
                goto label_return;

            if (string.IsNullOrEmpty(sourceDataBasePath))
                goto label_return;

            if (!File.Exists(sourceDataBasePath))
            {
                log.Error("需要安装的数据库不存在: Path: " + sourceDataBasePath);
                goto label_return;
            }

            try
            {
                File.Copy(sourceDataBasePath, installDataBasePath, true);
            }
            catch (Exception ex)
            {
                // Removing Install.Version after a failed copy means InstallVersion finds nothing
                // to copy. The project's Version.ini is then not set to the template version, so
                // the versions still differ on the next start and the upgrade runs again.
                log.Error(ex, "无法安装数据库: Source: " + sourceDataBasePath + " To: " + installDataBasePath);
                ((JObject)installJToken).Remove("Version");
            }

            label_return:

            log.Debug("安装完成");
            return;
        }

        /// <summary>
        /// The version folder was usually just moved away by BackUpIndex, so it is recreated here
        /// before the database copy. If it can't be created, InstallDB is skipped.
        /// </summary>
        private void InstallIndex(JToken contextJToken)
        {
            log.Debug("安装目录...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var dataBaseJToken = installJToken["DB"];
            if (dataBaseJToken == null) goto label_return;

            var dataBaseIndexJToken = dataBaseJToken["Index"];

            // GetInstallTarget always writes Index together with DB, so Index is present whenever
            // DB is.
            var dataBaseInstallPath = dataBaseIndexJToken!.Value<string>("To");
            if (string.IsNullOrEmpty(dataBaseInstallPath))
                goto label_return;

            if (!Directory.Exists(dataBaseInstallPath))
            {
                try
                {
                    Directory.CreateDirectory(dataBaseInstallPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录: Path: " + dataBaseInstallPath);
                    goto label_return;
                }
            }

            InstallDB(contextJToken);

            label_return:

            log.Debug("安装完成");
            return;
        }

        /// <summary>
        /// Copying the template's Version.ini is what makes the project version equal the template
        /// version, so the next start takes the no-upgrade branch.
        /// </summary>
        private void InstallVersion(JToken contextJToken)
        {
            log.Debug("安装版本文件...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var versionIniJToken = installJToken["Version"];
            if (versionIniJToken == null) goto label_return;

            var sourceVersionIniPath = versionIniJToken.Value<string>("Source")!;

            var installVersionIniPath = versionIniJToken.Value<string>("To");
            if (string.IsNullOrEmpty(installVersionIniPath))
                goto label_return;

            if (string.IsNullOrEmpty(sourceVersionIniPath))
                goto label_return;

            if (!File.Exists(sourceVersionIniPath))
            {
                log.Error("需要安装的版本文件不存在: Path: " + sourceVersionIniPath);
                goto label_return;
            }

            try
            {
                File.Copy(sourceVersionIniPath, installVersionIniPath, true);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法安装版本文件: Source: " + sourceVersionIniPath + " To: " + installVersionIniPath);
            }

            label_return:

            log.Debug("安装完成");
            return;
        }

        /// <summary>
        /// Creates the project folder when needed, then installs the database and, depending on the
        /// result, Version.ini.
        /// </summary>
        private void Install(JToken contextJToken)
        {
            log.Debug("安装...");
            var installJToken = contextJToken["Install"];
            if (installJToken == null) goto label_return;

            var installPath = installJToken.Value<string>("Path");

            if (string.IsNullOrEmpty(installPath))
                goto label_return;

            // If the project folder can't be created, nothing is installed, and the missing
            // database then leaves DataSource unset.
            if (!Directory.Exists(installPath))
            {
                try
                {
                    Directory.CreateDirectory(installPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建安装目录: Path: " + installPath);
                    goto label_return;
                }
            }

            // The database goes in before Version.ini, and Version.ini only when the database is in
            // place, so a failed folder or database copy leaves the old Version.ini and the next
            // start tries the upgrade again.
            InstallIndex(contextJToken);
            if (!File.Exists(installJToken["DB"]?.Value<string>("To")))
                goto label_return;
            InstallVersion(contextJToken);

            label_return:

            log.Debug("安装完成");
            return;
        }
    }
}
