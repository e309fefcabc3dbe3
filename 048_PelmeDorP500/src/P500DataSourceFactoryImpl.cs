/*
 * Decides which SQLite database file the P500 project uses and, when needed, installs it from a
 * template. Initialization reads one version number from a Version.ini in the project folder under
 * ResourcePath and another from the template folder under DataPath. If the two differ, it plans
 * every source and target path, moves an existing target folder and the project Version.ini into a
 * BackUp folder, copies the template database and Version.ini into the project, and points
 * DataSource at the new file. All steps share one JObject context in which each step reads keys
 * written by earlier ones, so the private methods must run in the order Initialization calls them.
 */
using System;
using System.IO;
using System.Text;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.IO.INI;

namespace PelmeDor.P500
{
    /// <summary>
    /// DataPath, ResourcePath and IsSimulation have to be set before Initialization runs, because
    /// every path is built from them and Path.Combine throws ArgumentNullException when given null.
    /// </summary>
    [AppConfig]
    public class P500DataSourceFactoryImpl : IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Root of the template side; the template is read from &lt;DataPath&gt;/Projects/P500.
        /// </summary>
        [AppResource("DataPath")] public string DataPath;
        /// <summary>
        /// Root of the project side, &lt;ResourcePath&gt;/Sytavik/P500, or
        /// &lt;ResourcePath&gt;/Sytavik/Simulation/P500 when IsSimulation is true.
        /// </summary>
        [AppResource("ResourcePath")] public string ResourcePath;
        [AppResource("IsSimulation")] public bool IsSimulation;

        /// <summary>
        /// Set by Initialization only when a database file is found; otherwise it keeps its earlier
        /// value, which is null unless assigned through the property.
        /// </summary>
        private string __DataSource;
        [AppConfig(Name = "DataSource")]
        public string DataSource
        {
            get { return __DataSource; }
            set { __DataSource = value; }
        }

        /// <summary>
        /// DataSource changes only when the chosen file exists. If the template version can't be
        /// read, the method logs and does no backup or install at all.
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化P500的数据源工厂...");

            // The context starts empty; GetProjectVersion adds "Project" and GetTemplateVersion
            // adds "Template", which every later step depends on.
            JToken contextJToken = new JObject();
            string projectVersion = GetProjectVersion(contextJToken);
            string templateVersion = GetTemplateVersion(contextJToken);
            if (string.IsNullOrEmpty(templateVersion))
            {
                log.Error("无法读取P500项目模板数据库的最新版本号");
            }
            else
            {
                string dbPath = null;
                // A missing project Version.ini gives a null project version, which never equals
                // the non-empty template version, so a first run always installs. Project "1" with
                // template "2" also installs, while "2" with "2" reuses the existing file.
                if (templateVersion != projectVersion)
                {
                    // Order matters: GetBackUpTarget stops unless "Install" is already planned,
                    // and BackUp moves the existing target folder and Version.ini away before
                    // Install writes new ones to those places.
                    GetInstallTarget(contextJToken);
                    GetBackUpTarget(contextJToken);
                    BackUp(contextJToken);
                    Install(contextJToken);
                    // dbPath comes from the plan even if the copy failed; the File.Exists check
                    // below then leaves DataSource unchanged.
                    var installToken = contextJToken["Install"];
                    if(installToken != null)
                    {
                        var DBToken = installToken["DB"];
                        if (DBToken != null)
                        {
                            // Example: template version "2" gives
                            // <ResourcePath>/Sytavik/P500/2/P500.db, or the same path under
                            // Sytavik/Simulation when IsSimulation is set.
                            dbPath = DBToken.Value<string>("To");
                        }
                    }
                }
                else
                {
                    var projectToken = contextJToken["Project"];
                    if(projectToken != null)
                    {
                        // Example: project version "2" gives <Project.Path>/2/P500.db.
                        var projectDataPath = projectToken.Value<string>("Path");
                        if (!string.IsNullOrEmpty(projectDataPath))
                        {
                            var dataPath = Path.Combine(projectDataPath, projectVersion);
                            dbPath = Path.Combine(dataPath, "P500.db");
                        }
                    }
                }

                if (!string.IsNullOrEmpty(dbPath) && File.Exists(dbPath))
                {
                    // Connection string in the System.Data.SQLite form, naming the file and SQLite
                    // format version 3.
                    __DataSource = "Data Source=" + dbPath + ";Version=3;";
                }
            }

            log.Debug("初始化完成");
        }

        /// <summary>
        /// Only the connection string is cleared; this class holds no open handle.
        /// </summary>
        public void Dispose()
        {
            this.__DataSource = null;
        }

        /// <summary>
        /// Reads the key "Version" in section "Version" of &lt;Project.Path&gt;/Version.ini and
        /// returns null when the file, section or key is missing. It stores "Project" with its Path
        /// and a Version {Value, Path} in the context even when the value is null, so later steps
        /// can still find the project folder.
        /// </summary>
        private string GetProjectVersion(JToken contextJToken)
        {
            log.Debug("获取项目版本...");

            string sytavikPath = Path.Combine(ResourcePath, "Sytavik");
            if (IsSimulation)
            {
                 sytavikPath = Path.Combine(sytavikPath, "Simulation");
            }

            string projectPath = Path.Combine(sytavikPath, "P500");
            string versionIniPath = Path.Combine(projectPath, "Version.ini");

            string projectVersion = null;
            if (File.Exists(versionIniPath))
            {
                IINIDocument reader = new INIDocument();
                reader.Load(versionIniPath);
                IINISection iniSection = null;
                if (reader.TryGetSection("Version", out iniSection) && iniSection != null)
                {
                    iniSection.TryGetValue("Version", out projectVersion);
                }
            }

            var projectToken = new JObject();
            projectToken["Path"] = projectPath;
            var versionToken = new JObject();
            versionToken["Value"] = projectVersion;
            versionToken["Path"] = versionIniPath;
            projectToken["Version"] = versionToken;
            contextJToken["Project"] = projectToken;

            log.Debug("获取完成");
            return projectVersion;
        }

        /// <summary>
        /// Reads the template Version.ini the same way as GetProjectVersion and stores the result
        /// under "Template". A null or empty result makes Initialization skip all install work.
        /// </summary>
        private string GetTemplateVersion(JToken contextJToken)
        {
            log.Debug("获取模板版本...");

            var dataPath = DataPath;
            var projectDataPath = Path.Combine(dataPath, "Projects");
            var projectPath = Path.Combine(projectDataPath, "P500");
            var versionIniPath = Path.Combine(projectPath, "Version.ini");

            string projectVersion = null;
            if (File.Exists(versionIniPath))
            {
                IINIDocument reader = new INIDocument();
                reader.Load(versionIniPath);
                IINISection iniSection = null;
                if (reader.TryGetSection("Version", out iniSection) && iniSection != null)
                {
                    iniSection.TryGetValue("Version", out projectVersion);
                }
            }

            var projectToken = new JObject();
            projectToken["Path"] = projectPath;
            var versionToken = new JObject();
            versionToken["Value"] = projectVersion;
            versionToken["Path"] = versionIniPath;
            projectToken["Version"] = versionToken;
            contextJToken["Template"] = projectToken;

            log.Debug("获取完成");
            return projectVersion;
        }

        /// <summary>
        /// Builds the "Install" plan from Project.Path and the template version. For template
        /// version "2", DB.Index goes from &lt;Template.Path&gt;/2 to &lt;Project.Path&gt;/2, DB
        /// from &lt;Template.Path&gt;/2/P500.db to &lt;Project.Path&gt;/2/P500.db, Version from
        /// &lt;Template.Path&gt;/Version.ini to &lt;Project.Path&gt;/Version.ini, and Install.Path
        /// is &lt;Project.Path&gt;.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取安装目标...");

            // do/while(false) lets each missing value break out early; then no "Install" key is
            // written, and every later step finds nothing to do.
            do
            {
                var projectToken = contextJToken["Project"];
                if (projectToken == null) break;
                var projectPath = projectToken.Value<string>("Path");
                if (string.IsNullOrEmpty(projectPath)) break;

                var templateToken = contextJToken["Template"];
                if (templateToken == null) break;
                var templatePath = templateToken.Value<string>("Path");
                if (string.IsNullOrEmpty(templatePath)) break;
                var templateVersionToken = templateToken["Version"];
                if (templateVersionToken == null) break;
                var templateVersionValue = templateVersionToken.Value<string>("Value");
                if (string.IsNullOrEmpty(templateVersionValue)) break;

                var templateDBPath = Path.Combine(templatePath, templateVersionValue);
                var projectDBPath = Path.Combine(projectPath, templateVersionValue);

                var templateSourceDBPath = Path.Combine(templateDBPath, "P500.db");
                var projectTargetDBPath = Path.Combine(projectDBPath, "P500.db");

                var templateSourceINIPath = Path.Combine(templatePath, "Version.ini");
                var projectTargetINIPath = Path.Combine(projectPath, "Version.ini");

                var installToken = new JObject();
                installToken["Path"] = projectPath;
                var DBToken = new JObject();
                var DBIndexToken = new JObject();
                DBIndexToken["Source"] = templateDBPath;
                DBIndexToken["To"] = projectDBPath;
                DBToken["Index"] = DBIndexToken;
                DBToken["Source"] = templateSourceDBPath;
                DBToken["To"] = projectTargetDBPath;
                installToken["DB"] = DBToken;
                var versionIniToken = new JObject();
                versionIniToken["Source"] = templateSourceINIPath;
                versionIniToken["To"] = projectTargetINIPath;
                installToken["Version"] = versionIniToken;
                contextJToken["Install"] = installToken;
            } while (false);

            log.Debug("获取完成");
        }

        /// <summary>
        /// Plans the backup of the project folder named after the template version, such as
        /// &lt;Project.Path&gt;/2, not the folder of the older project version. BackUp.Index is set
        /// only when that folder already exists.
        /// </summary>
        private void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug("获取目录备份目标...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var backUpToken = contextJToken["BackUp"];
                if (backUpToken == null) break;
                var backUpPath = backUpToken.Value<string>("Path");
                if (string.IsNullOrEmpty(backUpPath)) break;

                var DBToken = installToken["DB"];
                if (DBToken == null) break;
                var DBIndexToken = DBToken["Index"];
                if (DBIndexToken == null) break;
                var DBIndexTarget = DBIndexToken.Value<string>("To");
                if ((string.IsNullOrEmpty(DBIndexTarget))) break;
                if (Directory.Exists(DBIndexTarget))
                {
                    string indexSource = DBIndexTarget;
                    var indexDic = new DirectoryInfo(DBIndexTarget);
                    var indexName = indexDic.Name;
                    var dtNow = DateTime.Now;
                    StringBuilder destDirNameSB = new StringBuilder(indexName);
                    // The new name is the folder name, a 14-digit local time stamp to the second,
                    // then "_backup"; for example, "2" becomes "2" + stamp + "_backup" inside
                    // BackUp.Path.
                    destDirNameSB.Append(dtNow.ToString("yyyyMMddHHmmss"));
                    destDirNameSB.Append("_backup");
                    indexName = destDirNameSB.ToString();
                    DBIndexTarget = Path.Combine(backUpPath, indexName);
                    DBIndexToken = new JObject();
                    DBIndexToken["Source"] = indexSource;
                    DBIndexToken["To"] = DBIndexTarget;
                    backUpToken["Index"] = DBIndexToken;
                }
            } while (false);

            log.Debug("获取完成");
        }

        /// <summary>
        /// Plans the backup of the project Version.ini, only when that file exists. Its extension
        /// is dropped, so it becomes "Version" + the 14-digit stamp + ".backup" inside BackUp.Path.
        /// </summary>
        private void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug("获取版本备份目标...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var backUpToken = contextJToken["BackUp"];
                if (backUpToken == null) break;
                var backUpPath = backUpToken.Value<string>("Path");
                if (string.IsNullOrEmpty(backUpPath)) break;

                var versionToken = installToken["Version"];
                if (versionToken == null) break;
                var versionTarget = versionToken.Value<string>("To");
                if(string.IsNullOrEmpty(versionTarget)) break;
                if (File.Exists(versionTarget))
                {
                    string versionSource = versionTarget;
                    var versionName = Path.GetFileNameWithoutExtension(versionTarget);
                    var dtNow = DateTime.Now;
                    StringBuilder destNameSB = new StringBuilder(versionName);
                    destNameSB.Append(dtNow.ToString("yyyyMMddHHmmss"));
                    destNameSB.Append(".backup");
                    versionName = destNameSB.ToString();
                    versionTarget = Path.Combine(backUpPath, versionName);
                    versionToken = new JObject();
                    versionToken["Source"] = versionSource;
                    versionToken["To"] = versionTarget;
                    backUpToken["Version"] = versionToken;
                }
            } while (false);

            log.Debug("获取完成");
        }

        /// <summary>
        /// Requires "Install" to be planned already. It sets BackUp.Path to
        /// &lt;Project.Path&gt;/BackUp and then lets the two helpers add the Index and Version
        /// entries.
        /// </summary>
        private void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取备份目标...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var projectToken = contextJToken["Project"];
                if (projectToken == null) break;
                var projectPath = projectToken.Value<string>("Path");
                if (string.IsNullOrEmpty(projectPath)) break;

                var backUpToken = new JObject();
                var backUpPath = Path.Combine(projectPath, "BackUp");
                backUpToken["Path"] = backUpPath;
                contextJToken["BackUp"] = backUpToken;

                GetBackUpIndexTarget(contextJToken);
                GetBackUpVersionTarget(contextJToken);
            } while (false);

            log.Debug("获取完成");
        }

        /// <summary>
        /// Moves the planned folder into the backup folder. A target of the same name, which can
        /// happen when two backups fall in the same second, is deleted first with its contents.
        /// Errors are logged and not thrown, so the install goes on even if the backup failed.
        /// </summary>
        private void BackUpIndex(JToken contextJToken)
        {
            log.Debug("备份目录...");

            do
            {
                var backUpToken = contextJToken["BackUp"];
                if (backUpToken == null) break;

                var dbToken = backUpToken["Index"];
                if (dbToken == null) break;
                string dbSource = dbToken.Value<string>("Source");
                string targetPath = dbToken.Value<string>("To");
                if (string.IsNullOrEmpty(targetPath)) break;

                if(Directory.Exists(targetPath))
                {
                    try
                    {
                        Directory.Delete(targetPath, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除已存在的备份目录: Path: " + targetPath);
                    }
                }

                // The source is checked only after the old target is cleared; with no source there
                // is nothing to move.
                if (string.IsNullOrEmpty(dbSource)) break;
                if (!Directory.Exists(dbSource)) break;
                try
                {
                    Directory.Move(dbSource, targetPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法备份目录: Source: " + dbSource + " To: " + targetPath);
                }
            } while (false);

            log.Debug("备份完成");
        }

        /// <summary>
        /// The two-argument File.Move throws when the destination exists, so an existing target
        /// file is deleted first. As in BackUpIndex, failures are logged and the caller continues.
        /// </summary>
        private void BackUpVersion(JToken contextJToken)
        {
            log.Debug("正在备份版本文件...");

            do
            {
                var backUpToken = contextJToken["BackUp"];
                if (backUpToken == null) break;

                var dbToken = backUpToken["Version"];
                if (dbToken == null) break;
                string dbSource = dbToken.Value<string>("Source");
                string targetPath = dbToken.Value<string>("To");
                if (string.IsNullOrEmpty(targetPath)) break;

                if (File.Exists(targetPath))
                {
                    try
                    {
                        File.Delete(targetPath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除已存在的备份文件: Path: " + targetPath);
                    }
                }

                if (string.IsNullOrEmpty(dbSource)) break;
                if (!File.Exists(dbSource)) break;
                try
                {
                    File.Move(dbSource, targetPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法备份文件: Source: " + dbSource + " To: " + targetPath);
                }
            } while (false);

            log.Debug("备份完成");
        }

        /// <summary>
        /// Creates BackUp.Path if needed; if that fails, both moves are skipped.
        /// </summary>
        private void BackUp(JToken contextJToken)
        {
            log.Debug("备份...");

            do
            {
                var backUpToken = contextJToken["BackUp"];
                if (backUpToken == null) break;

                var backUpPath = backUpToken.Value<string>("Path");
                if (string.IsNullOrEmpty(backUpPath)) break;

                if(!Directory.Exists(backUpPath))
                {
                    try
                    {
                        Directory.CreateDirectory(backUpPath);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "无法创建备份目录: Path: " + backUpPath);
                        break;
                    }
                }

                BackUpIndex(contextJToken);
                BackUpVersion(contextJToken);
            } while (false);

            log.Debug("备份完成");
        }

        /// <summary>
        /// Copies the template database over any file already at the target, with overwrite on.
        /// </summary>
        private void InstallDB(JToken contextJToken)
        {
            log.Debug("安装数据库...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var dbToken = installToken["DB"];
                if (dbToken == null) break;
                string dbSource = dbToken.Value<string>("Source");
                string targetPath = dbToken.Value<string>("To");
                if (string.IsNullOrEmpty(targetPath)) break;

                if (string.IsNullOrEmpty(dbSource)) break;
                // A missing template database is logged and nothing is copied.
                if (!File.Exists(dbSource))
                {
                    log.Error("需要安装的数据库不存在: Path: " + dbSource);
                    break;
                }

                try
                {
                    File.Copy(dbSource, targetPath, true);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法安装数据库: Source: "+ dbSource + " To: " + targetPath);
                    ((JObject)installToken).Remove("Version");
                }
            } while (false);

            log.Debug("安装完成");
        }

        /// <summary>
        /// Creates the target version folder, such as &lt;Project.Path&gt;/2, before InstallDB
        /// runs, because File.Copy does not create missing folders. If creating it fails, the
        /// database is not copied.
        /// </summary>
        private void InstallIndex(JToken contextJToken)
        {
            log.Debug("安装目录...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var dbToken = installToken["DB"];
                if (dbToken == null) break;
                var dbIndexToken = dbToken["Index"];
                string targetPath = dbIndexToken.Value<string>("To");
                if (string.IsNullOrEmpty(targetPath)) break;

                if (!Directory.Exists(targetPath))
                {
                    try
                    {
                        Directory.CreateDirectory(targetPath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建目录: Path: " + targetPath);
                        break;
                    }
                }

                InstallDB(contextJToken);
            } while (false);

            log.Debug("安装完成");
        }

        /// <summary>
        /// Copies the template Version.ini over the project one, with overwrite on.
        /// </summary>
        private void InstallVersion(JToken contextJToken)
        {
            log.Debug("安装版本文件...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var versionToken = installToken["Version"];
                if (versionToken == null) break;
                string versionSource = versionToken.Value<string>("Source");
                string targetPath = versionToken.Value<string>("To");
                if (string.IsNullOrEmpty(targetPath)) break;

                if (string.IsNullOrEmpty(versionSource)) break;
                if (!File.Exists(versionSource))
                {
                    log.Error("需要安装的版本文件不存在: Path: " + versionSource);
                    break;
                }

                try
                {
                    // The project Version.ini is written after the database. If the database copy
                    // fails, the version plan is dropped, so the install is retried on the next
                    // start.
                    File.Copy(versionSource, targetPath, true);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法安装版本文件: Source: " + versionSource + " To: " + targetPath);
                }
            } while (false);

            log.Debug("安装完成");
        }

        /// <summary>
        /// Creates the project folder, installs the database, and only afterwards installs the
        /// Version.ini.
        /// </summary>
        private void Install(JToken contextJToken)
        {
            log.Debug("安装...");

            do
            {
                var installToken = contextJToken["Install"];
                if (installToken == null) break;

                var installPath = installToken.Value<string>("Path");
                if (string.IsNullOrEmpty(installPath)) break;
                if(!Directory.Exists(installPath))
                {
                    try
                    {
                        Directory.CreateDirectory(installPath);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "无法创建安装目录: Path: " + installPath);
                        break;
                    }
                }

                InstallIndex(contextJToken);
                // File.Exists returns false for null. A missing DB entry and a failed or skipped
                // copy both stop here, so no new Version.ini is written and the version mismatch
                // remains for the next start.
                if (!File.Exists(installToken["DB"]?.Value<string>("To"))) break;
                InstallVersion(contextJToken);
            } while (false);

            log.Debug("安装完成");
        }
    }
}
