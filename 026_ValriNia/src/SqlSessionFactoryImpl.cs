/*
 * Opens the framework configuration database as one SQLite connection and publishes it as a
 * single-connection session and as a transaction session. Before opening, it compares the Version
 * value from the template Version.ini under the application's Data folder with the one from the
 * installed copy under common application data. When they differ, it moves the installed version
 * folder and Version.ini into a BackUp folder, pruning older backups, and then copies the template
 * database and version file into place. All steps pass their data through one shared JSON context
 * object, so the helpers must run in the order Initialization calls them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace ValriNia
{
    /// <summary>
    /// 使用单个数据连接的SQL会话工厂
    /// </summary>
    [AppConfig(
        Name = "SqlSessionFactory",
        Type = typeof(ISqlSessionFactory))]
    public class SqlSessionFactoryImpl :
        ISqlSessionFactory,
        IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Connection string built in Initialization from the resolved database path; stays null
        /// when no usable path was found.
        /// </summary>
        private string __DataSource;
        /// <summary>
        /// The single SQLite connection behind both published sessions; opened once in
        /// Initialization and closed only in Dispose.
        /// </summary>
        private SQLiteConnection __Connection;

        /// <summary>
        /// Published under two names and two interfaces, so either lookup gets the same instance;
        /// stays null when no database was opened.
        /// </summary>
        [AppConfig(
            Names = new string[] { "SqlSession", "SingleConnectionSqlSession" },
            Types = new Type[] { typeof(ISqlSession), typeof(ISingleConnectionSqlSession) })]
        public ISingleConnectionSqlSession SqlSession
        {
            get
            {
                return __SqlSession;
            }
        }
        private ISingleConnectionSqlSession __SqlSession;

        /// <summary>
        /// Holds the single-connection session as its only member; null under the same conditions
        /// as SqlSession.
        /// </summary>
        [AppConfig(Names = new string[] { "TransactionSqlSession" }, Types = new Type[] { typeof(ITransactionSqlSession) })]
        public ITransactionSqlSession TransactionSqlSession
        {
            get
            {
                return __TransactionSqlSession;
            }
        }
        private ITransactionSqlSession __TransactionSqlSession;

        /// <summary>
        /// Resolves which framework.db to open, updates the installed copy from the template first
        /// when the versions differ, then opens it and builds both sessions. A missing file or
        /// token jumps to OpenLabel or EndLabel, leaving the sessions null instead of throwing.
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化配置的SQL会话工厂...");

            string? dbPath = null;

            // Shared context that each helper reads and extends: the version readers write
            // Template and Project, and the target builders write Install and BackUp, which the
            // backup and install steps then consume.
            JToken contextJToken = new JObject();

            //get Template version
            string? templateVersion=GetTemplateVersion(contextJToken);
            {
                bool isNullOrEmptyTemplateVersion=string.IsNullOrEmpty(templateVersion);
                if (isNullOrEmptyTemplateVersion)
                {
                    log.Error("无法读取配置模板数据库的最新版本号");
                    // Skips both branches with dbPath still null, so the check after OpenLabel
                    // goes straight to EndLabel and nothing is opened.
                    goto OpenLabel;
                }
            }

            //get Project version
            string? projectVersion=GetProjectVersion(contextJToken);
            {
                // Ordinal string comparison: template 2 against project 1, or against a null
                // project version, takes the update branch; equal strings reuse the installed
                // copy.
                bool isUpdate = templateVersion != projectVersion;
                if (isUpdate)
                {
                    // Both targets must exist in the context before BackUp and Install run,
                    // because those two act only on entries written here.
                    GetInstallTarget(contextJToken);
                    GetBackUpTarget(contextJToken);

                    // Backup goes first because it moves the existing version folder and
                    // Version.ini out of the project path, making room for the fresh copies.
                    BackUp(contextJToken);
                    Install(contextJToken);

                    // dbPath is read back from the install target; if the copy failed, the file
                    // check after OpenLabel prevents opening a missing database.
                    JToken? installToken=contextJToken["Install"];
                    if (installToken == null)
                    {
                        goto OpenLabel;
                    }

                    JToken? dbToken = installToken["DB"];
                    if (dbToken == null)
                    {
                        goto OpenLabel;
                    }

                    // For example, with template version 2 the path is
                    // <ProgramData>\Sytavik\ValriNia[\Prefix]\2\framework.db.
                    dbPath = dbToken.Value<string>("To");
                }
                else
                {
                    // Versions match, so the database already installed under the project path is
                    // opened without copying anything.
                    JToken? projectToken = contextJToken["Project"];
                    if (projectToken == null)
                    {
                        goto OpenLabel;
                    }

                    string? projectPath = projectToken.Value<string>("Path");
                    if (string.IsNullOrEmpty(projectPath))
                    {
                        goto OpenLabel;
                    }

                    // projectVersion is non-null here because it equals a non-empty template
                    // version; for version 2 the result is <Project.Path>\2\framework.db.
                    string indexPath = Path.Combine(projectPath, projectVersion);
                    dbPath= Path.Combine(indexPath, "framework.db");
                }
            }

            // Reached from every branch; a null or empty dbPath ends initialization with no
            // connection.
            OpenLabel:
            {
                bool isNullOrEmptyDBPath = string.IsNullOrEmpty(dbPath);
                if (isNullOrEmptyDBPath)
                {
                    goto EndLabel;
                }
            }

            {
                // A path that was computed but never filled, for example after a failed install,
                // also stops here.
                bool isFile = System.IO.File.Exists(dbPath);
                if (!isFile)
                {
                    goto EndLabel;
                }
            }

            __DataSource = "Data Source=" + dbPath + ";Version=3;";

            try
            {

                // If Open throws, the error is logged, __Connection keeps the unopened object and
                // both sessions stay null; Dispose still closes and disposes it.
                __Connection = new SQLiteConnection(__DataSource);
                __Connection.Open();
            }
            catch(Exception ex)
            {
                log.Error(ex, "配置数据库打开失败");
                goto EndLabel;
            }

            //连接会话
            __SqlSession = new BaseSingleConnectionSqlSession(__Connection);
            //事务会话
            BaseTransactionSqlSession transactionSqlSession = new BaseTransactionSqlSession();
            // The transaction session receives the single-connection session, so both published
            // sessions rest on the one connection opened above.
            transactionSqlSession.AddSqlSession(__SqlSession);
            __TransactionSqlSession = transactionSqlSession;

            // Logged as complete whether or not a database was opened; callers see a failure only
            // as null sessions.
            EndLabel:

            log.Debug("初始化完成");
        }

        /// <summary>
        /// All three overloads ignore their argument and return the same single-connection session,
        /// which is null when Initialization opened nothing.
        /// </summary>
        public ISqlSession GetSession()
        {
            return SqlSession;
        }

        public ISqlSession GetSession(string param)
        {
            return SqlSession;
        }

        public ISqlSession GetSession(Type param)
        {
            return SqlSession;
        }

        /// <summary>
        /// Releases in reverse order of creation: the transaction session, then the session it
        /// holds, then the connection. Each field is nulled, so a repeated call skips it.
        /// </summary>
        public void Dispose()
        {
            if(__TransactionSqlSession!=null)
            {
                __TransactionSqlSession.Dispose();

                __TransactionSqlSession = null;
            }

            if(__SqlSession!=null)
            {
                __SqlSession.Dispose();

                __SqlSession = null;
            }

            if(__Connection!=null)
            {
                __Connection.Close();
                __Connection.Dispose();
                
                __Connection = null;
            }
        }

        /// <summary>
        /// Reads the Version and optional Prefix keys from the [Version] section of
        /// Data\Projects\Framework\Version.ini under the application base directory. Only a
        /// non-empty version writes the Template entry (Path, Prefix, Version.Value, Version.Path);
        /// otherwise it logs and returns the null or empty value.
        /// </summary>
        private string? GetTemplateVersion(JToken contextJToken)
        {
            log.Debug("获取模板版本...");

            string? version=null;
            
            //app path
            string appPath = AppDomain.CurrentDomain.BaseDirectory;

            //data
            string dataPath = Path.Combine(appPath,"Data");

            //Projects
            string projectsPath = Path.Combine(dataPath,"Projects");

            //Framework
            string frameworkPath = Path.Combine(projectsPath, "Framework");
            string versionPath = Path.Combine(frameworkPath, "Version.ini");
            // Stays null when the key is absent; a null prefix later means no extra folder level
            // under the product folder.
            string? prefix = null;

            {
                bool isFile = File.Exists(versionPath);
                if (isFile)
                {
                    IINIDocument iniDocument = new INIDocument();
                    // Load sits outside any try, so an exception from reading the file propagates
                    // out of Initialization.
                    iniDocument.Load(versionPath);

                    IINISection? section = null;
                    {
                        bool isFindSegment = iniDocument.TryGetSection("Version",out section);
                        if (!isFindSegment)
                        {
                            // A missing section or key skips the rest of the read and leaves
                            // version null, so the check below logs the error.
                            goto ReadEndLabel;
                        }
                    }

                    {
                        bool isNull = section == null;
                        if (isNull)
                        {
                            goto ReadEndLabel;
                        }
                    }

                    {
                        bool isFindValue = section!.TryGetValue("Version",out version);
                        if (!isFindValue)
                        {
                            goto ReadEndLabel;
                        }
                    }

                    {
                        // Prefix is read only after Version was found, so a file without Version
                        // also contributes no prefix.
                        bool isPrefix=section.ContainsKey("Prefix");
                        if (isPrefix)
                        {
                            prefix=section["Prefix"];
                        }
                    }

                    ReadEndLabel:;
                }
            }

            {
                bool isNullOrEmptyVersion = string.IsNullOrEmpty(version);
                if (isNullOrEmptyVersion)
                {
                    log.Error("无法读取模板文件的版本号");
                    goto EndLabel;
                }
            }

            {
                JToken contextToken = new JObject();
                contextToken["Path"] = frameworkPath;
                // A null prefix is stored as a JSON null, which GetProjectVersion reads back as
                // null and treats as no subfolder.
                contextToken["Prefix"] = prefix;


                JToken versionToken = new JObject();
                versionToken["Value"]=version;
                versionToken["Path"] = versionPath;

                contextToken["Version"] = versionToken;

                // Written only here; GetProjectVersion and GetInstallTarget both stop early
                // without it.
                contextJToken["Template"]=contextToken;
            }

            EndLabel:;

            log.Debug("获取完成");

            return version;
        }

        /// <summary>
        /// The installed copy lives under common application data, in Sytavik\ValriNia, plus the
        /// template Prefix when that prefix is non-empty.
        /// </summary>
        private string? GetProjectVersion(JToken contextJToken)
        {
            // Returns the Version key from the installed Version.ini, or null when the file,
            // section or key is missing.
            log.Debug("获取项目版本...");

            string? version = null;

            //common application data
            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            //company
            string commonAppDataCompanyPath = Path.Combine(commonAppDataPath, "Sytavik");

            //app data
            string commonAppDataProductPath = Path.Combine(commonAppDataCompanyPath, "ValriNia");

            // Without a Template entry, nothing is recorded and null is returned; Initialization
            // never reaches this case because it stops on an empty template version first.
            JToken? templateToken = contextJToken["Template"];
            {
                bool isNullOrEmptyTemplateToken=templateToken==null;
                if (isNullOrEmptyTemplateToken)
                {
                    log.Error("无法获取模板");
                    goto EndLabel;
                }
            }

            //index
            string? index=templateToken!.Value<string>("Prefix");

            string commonAppDataProductVersionPath=commonAppDataProductPath;

            {
                bool isEmptyVersionPath=string.IsNullOrEmpty(index);
                if (!isEmptyVersionPath)
                {
                    // A prefix of A adds a folder A under the product folder; that folder, not a
                    // version subfolder, becomes Project.Path.
                    commonAppDataProductVersionPath = Path.Combine(commonAppDataProductPath, index!);
                }
            }

            string versionPath = Path.Combine(commonAppDataProductVersionPath, "Version.ini");

            {
                bool isFile = File.Exists(versionPath);
                if (isFile)
                {
                    IINIDocument iniDocument = new INIDocument();
                    iniDocument.Load(versionPath);

                    IINISection? section = null;
                    {
                        bool isFindSegment = iniDocument.TryGetSection("Version", out section);
                        if (!isFindSegment)
                        {
                            goto ReadEndLabel;
                        }
                    }

                    {
                        bool isNull = section == null;
                        if (isNull)
                        {
                            goto ReadEndLabel;
                        }
                    }

                    {
                        bool isFindValue = section!.TryGetValue("Version", out version);
                        if (!isFindValue)
                        {
                            goto ReadEndLabel;
                        }
                    }

                    ReadEndLabel:;
                }
            }

            {
                // Recorded even when version is null, so the update path still knows where to back
                // up and install.
                JToken contextToken = new JObject();
                contextToken["Path"] = commonAppDataProductVersionPath;


                JToken versionToken = new JObject();
                versionToken["Value"] = version;
                versionToken["Path"] = versionPath;

                contextToken["Version"] = versionToken;

                contextJToken["Project"] = contextToken;
            }

            EndLabel:;

            log.Debug("获取完成");

            return version;
        }

        /// <summary>
        /// Builds the Install entry from Project.Path and the template's Path and Version.Value. If
        /// any piece is missing it returns without writing the entry, and GetBackUpTarget, BackUp
        /// and Install then do nothing.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取安装目标...");

            JToken? projectToken = contextJToken["Project"];
            {
                bool isNullOrEmptyProjectToken=projectToken==null;
                if (isNullOrEmptyProjectToken)
                {
                    goto EndLabel;
                }
            }

            string? projectPath = projectToken!.Value<string>("Path");
            {
                bool isNullOrEmptyProjectPath=string.IsNullOrEmpty(projectPath);
                if (isNullOrEmptyProjectPath)
                {
                    goto EndLabel;
                }
            }

            JToken? templateToken = contextJToken["Template"];
            {
                bool isNullOrEmptyTemplateToken=templateToken==null;
                if (isNullOrEmptyTemplateToken)
                {
                    goto EndLabel;
                }
            }

            string? templatePath = templateToken!.Value<string>("Path");
            {
                bool isNullOrEmptyTemplatePath=string.IsNullOrEmpty(templatePath);
                if(isNullOrEmptyTemplatePath)
                {
                    goto EndLabel;
                }
            }

            JToken? versionToken=templateToken["Version"];
            {
                bool isNullOrEmptyVersionToken=versionToken==null;
                if (isNullOrEmptyVersionToken)
                {
                    goto EndLabel;
                }
            }

            string? version = versionToken!.Value<string>("Value");

            {
                bool isNullOrEmptyVersion = string.IsNullOrEmpty(version);
                if (isNullOrEmptyVersion)
                {
                    goto EndLabel;
                }
            }

            // For template version 2: the source folder is <template>\2 and the target is
            // <project>\2, each holding framework.db, while Version.ini goes from the template
            // root to the project root.
            string versionFilePath = Path.Combine(templatePath!, version!);
            string versionIndexPath = Path.Combine(projectPath!, version!);

            string dbFilePath = Path.Combine(versionFilePath, "framework.db");
            string dbIndexPath = Path.Combine(versionIndexPath, "framework.db");

            string versionTemplateVersionFilePath = Path.Combine(templatePath!, "Version.ini");
            string versionTemplateIndexPath = Path.Combine(projectPath!, "Version.ini");

            JToken installToken = new JObject();
            installToken["Path"] = projectPath;

            JToken dbInstallToken = new JObject();

            JToken indexInstallToken = new JObject();
            indexInstallToken["Source"] = versionFilePath;
            // Index.To is the version folder that is later backed up and then recreated; DB.To is
            // the database file inside it.
            indexInstallToken["To"] = versionIndexPath;

            dbInstallToken["Index"] = indexInstallToken;

            dbInstallToken["Source"] = dbFilePath;
            dbInstallToken["To"] = dbIndexPath;

            installToken["DB"] = dbInstallToken;

            JToken versionInstallToken = new JObject();
            versionInstallToken["Source"] = versionTemplateVersionFilePath;
            versionInstallToken["To"] = versionTemplateIndexPath;

            installToken["Version"] = versionInstallToken;

            contextJToken["Install"] = installToken;

            EndLabel:;
            log.Debug("获取完成");
        }

        /// <summary>
        /// Adds BackUp.Index only when the target version folder already exists, pointing it at a
        /// timestamped name in the backup folder; a first install, with no such folder, gets no
        /// folder backup.
        /// </summary>
        private void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug("获取目录备份目标...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken=installToken==null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? backUpToken=contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken=backUpToken==null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? backUpPath=backUpToken!.Value<string>("Path");
            {
                bool isNullOrEmptyBackUpPath=string.IsNullOrEmpty(backUpPath);
                if (isNullOrEmptyBackUpPath)
                {
                    goto EndLabel;
                }
            }

            JToken? dbInstallToken = installToken!["DB"];
            {
                bool isNullOrEmptyDBInstallToken=dbInstallToken==null;
                if (isNullOrEmptyDBInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? indexInstallToken = dbInstallToken!["Index"];
            {
                bool isNullOrEmptyIndexInstallToken=indexInstallToken==null;
                if(isNullOrEmptyIndexInstallToken)
                {
                    goto EndLabel;
                }
            }

            string? indexInstallPath = indexInstallToken!.Value<string>("To");
            {
                bool isNullOrEmptyIndexInstallPath=string.IsNullOrEmpty(indexInstallPath);
                if(isNullOrEmptyIndexInstallPath)
                {
                    goto EndLabel;
                }
            }

            bool isDirectory=Directory.Exists(indexInstallPath);
            if(isDirectory)
            {
                string indexPath=indexInstallPath!;
                DirectoryInfo directoryInfo=new DirectoryInfo(indexPath!);
                string indexName=directoryInfo.Name;
                // Local time at one-second resolution; two updates in the same second produce the
                // same name, and BackUpIndex deletes the earlier backup before moving.
                DateTime now = DateTime.Now;

                StringBuilder sb=new StringBuilder(indexName);
                // The 14-digit timestamp is appended directly to the folder name, so folder 2
                // becomes 2, then the timestamp, then _backup, which matches the *_backup pattern
                // that ClearBackUpIndex prunes.
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append("_backup");
                indexName = sb.ToString();

                string backUpIndexPath = Path.Combine(backUpPath!, indexName);

                indexInstallToken = new JObject();
                indexInstallToken["Source"] = indexPath;
                indexInstallToken["To"] = backUpIndexPath;

                // backUpToken is the same object stored in the context, so BackUpIndex sees this
                // entry.
                backUpToken["Index"] = indexInstallToken;
            }

            EndLabel:;
            log.Debug("获取完成");   
        }

        /// <summary>
        /// Mirrors the folder case for the installed Version.ini. Dropping the extension gives
        /// Version plus the timestamp plus .backup, which matches the Version*.backup pattern that
        /// ClearBackUpVersion prunes.
        /// </summary>
        private void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug("获取版本备份目标...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken=installToken==null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? backUpToken=contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken=backUpToken==null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? backUpPath=backUpToken!.Value<string>("Path");
            {
                bool isNullOrEmptyBackUpPath=string.IsNullOrEmpty(backUpPath);
                if (isNullOrEmptyBackUpPath)
                {
                    goto EndLabel;
                }
            }

            JToken? versionInstallToken=installToken!["Version"];
            {
                bool isNullOrEmptyVersionInstallToken=versionInstallToken==null;
                if (isNullOrEmptyVersionInstallToken)
                {
                    goto EndLabel;
                }
            }

            string? versionInstallPath=versionInstallToken!.Value<string>("To");
            {
                bool isNullOrEmptyVersionInstallPath=string.IsNullOrEmpty(versionInstallPath);
                if (isNullOrEmptyVersionInstallPath)
                {
                    goto EndLabel;
                }
            }

            bool isFile=File.Exists(versionInstallPath);
            if(isFile)
            {
                string versionPath = versionInstallPath!;
                string versionName=Path.GetFileNameWithoutExtension(versionPath);
                DateTime now = DateTime.Now;

                StringBuilder sb=new StringBuilder(versionName);
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append(".backup");
                versionName = sb.ToString();

                string backUpVersionPath = Path.Combine(backUpPath!,versionName);

                versionInstallToken = new JObject();
                versionInstallToken["Source"]=versionPath;
                versionInstallToken["To"]=backUpVersionPath;

                backUpToken["Version"]=versionInstallToken;
            }

            EndLabel:;

            log.Debug("获取完成");
        }

        /// <summary>
        /// Requires the Install entry, so it must run after GetInstallTarget; the backup folder is
        /// BackUp under Project.Path and is shared by all versions.
        /// </summary>
        private void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug("获取备份目标...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken=installToken==null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? projectToken = contextJToken["Project"];
            {
                bool isNullOrEmptyProjectToken=projectToken==null;
                if (isNullOrEmptyProjectToken)
                {
                    goto EndLabel;
                }
            }

            string? projectPath = projectToken!.Value<string>("Path");
            {
                bool isNullOrEmptyProjectPath=string.IsNullOrEmpty(projectPath);
                if(isNullOrEmptyProjectPath)
                {
                    goto EndLabel;
                }
            }

            //Back Up
            JToken backUpToken = new JObject();
            string backUpPath=Path.Combine(projectPath!,"BackUp");

            backUpToken["Path"]=backUpPath;

            contextJToken["BackUp"]=backUpToken;

            // Both read the BackUp.Path written just above, so they must follow it.
            GetBackUpIndexTarget(contextJToken);
            GetBackUpVersionTarget(contextJToken);

            EndLabel:;

            log.Debug("获取完成");
        }

        /// <summary>
        /// Prunes folder backups before a new one is added, keeping ten of them.
        /// </summary>
        private void ClearBackUpIndex(JToken contextJToken)
        {
            log.Debug("清理备份的目录...");

            JToken? backUpToken=contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken=backUpToken==null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? backUpPath=backUpToken!.Value<string>("Path");
            {
                bool isNullOrEmptyBackUpPath=string.IsNullOrEmpty(backUpPath);
                if (isNullOrEmptyBackUpPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isDirectory=Directory.Exists(backUpPath);
                if(!isDirectory)
                {
                    goto EndLabel;
                }
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(backUpPath!);
            // The array keeps whatever order GetDirectories returns and the code applies no sort,
            // so which ten remain depends on that order.
            DirectoryInfo[] directoryInfoArray=directoryInfo.GetDirectories("*_backup");
            if (directoryInfoArray == null)
            {
                goto EndLabel;
            }

            int numDirectoryInfo = directoryInfoArray.Length;
            // With ten or fewer entries, nothing is deleted.
            if (numDirectoryInfo < 10)
            {
                goto EndLabel;
            }

            // Example: 13 entries give i = 12, 11, 10, so indices 10 to 12 are deleted and 0 to 9
            // kept; with exactly 10 the loop body never runs and the empty list exits.
            int start = numDirectoryInfo - 1;
            int end = 9;

            List<string> list =new List<string>();
            for (int i=start;i>end;i--)
            {
                DirectoryInfo item=directoryInfoArray[i];
                string path=item.FullName;
                list.Add(path);
            }

            {
                bool isEmptyList=list.Count<1;
                if (isEmptyList)
                {
                    goto EndLabel;
                }

                foreach (var item in list)
                {
                    try
                    {
                        // Each folder is deleted recursively in its own try, so one failure is
                        // logged and the remaining deletions still run.
                        Directory.Delete(item,true);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex,"未能成功清理备份目录");
                    }
                }
            }

            EndLabel:;

            log.Debug("清理完成");
        }

        /// <summary>
        /// Same pruning as ClearBackUpIndex, applied to the Version*.backup files in the backup
        /// folder and keeping ten.
        /// </summary>
        private void ClearBackUpVersion(JToken contextJToken)
        {
            log.Debug("清理备份版本文件...");

            JToken? backUpToken = contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken = backUpToken == null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? backUpPath = backUpToken!.Value<string>("Path");
            {
                bool isNullOrEmptyBackUpPath = string.IsNullOrEmpty(backUpPath);
                if (isNullOrEmptyBackUpPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isDirectory = Directory.Exists(backUpPath);
                if (!isDirectory)
                {
                    goto EndLabel;
                }
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(backUpPath!);
            FileInfo[] fileInfoArray = directoryInfo.GetFiles("Version*.backup");
            if (fileInfoArray == null)
            {
                goto EndLabel;
            }

            int numFileInfo = fileInfoArray.Length;
            if (numFileInfo < 10)
            {
                goto EndLabel;
            }

            int start = numFileInfo - 1;
            int end = 9;

            List<string> list = new List<string>();
            for (int i = start; i > end; i--)
            {
                FileInfo item = fileInfoArray[i];
                string path = item.FullName;
                list.Add(path);
            }

            {
                bool isEmptyList = list.Count < 1;
                if (isEmptyList)
                {
                    goto EndLabel;
                }

                foreach (var item in list)
                {
                    try
                    {
                        File.Delete(item);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "未能成功清理备份版本文件");
                    }
                }
            }

            EndLabel:;

            log.Debug("清理完成");
        }

        /// <summary>
        /// Prunes, then moves the current version folder into the backup folder. Because it moves
        /// rather than copies, Index.To no longer exists afterwards and InstallIndex creates it
        /// fresh.
        /// </summary>
        private void BackUpIndex(JToken contextJToken)
        {
            log.Debug("备份目录...");

            ClearBackUpIndex(contextJToken);

            JToken? backUpToken = contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken = backUpToken == null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            JToken? indexBackUpToken = backUpToken!["Index"];
            {
                bool isNullOrEmptyIndexBackUpToken = indexBackUpToken == null;
                if (isNullOrEmptyIndexBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? indexBackUpSource=indexBackUpToken!.Value<string>("Source");
            string? indexBackUpPath = indexBackUpToken.Value<string>("To");
            {
                bool isNullOrEmptyIndexBackUpPath = string.IsNullOrEmpty(indexBackUpPath);
                if (isNullOrEmptyIndexBackUpPath)
                {
                    goto EndLabel;
                }
            }

            {
                // A backup with the same timestamped name is removed first, because Directory.Move
                // fails when the destination exists.
                bool isDirectory=Directory.Exists(indexBackUpPath);
                if(isDirectory)
                {
                    try
                    {
                        Directory.Delete(indexBackUpPath,true);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除已存在的备份目录: Path: " + indexBackUpPath);
                    }
                }
            }

            {
                bool isNullOrEmptyIndexSourcePath=string.IsNullOrEmpty(indexBackUpSource);
                if (isNullOrEmptyIndexSourcePath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isDirectory=Directory.Exists(indexBackUpSource);
                if (isDirectory)
                {
                    try
                    {
                        // A failed move is only logged; the old folder then stays in place, and
                        // the database copy overwrites its framework.db.
                        Directory.Move(indexBackUpSource!, indexBackUpPath!);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "无法备份目录: Source: "+indexBackUpSource+" To: "+indexBackUpPath);
                    }
                }
            }

            EndLabel:;

            log.Debug("备份完成");
        }

        /// <summary>
        /// Prunes, then moves the installed Version.ini aside; from then on the project has no
        /// version file until InstallVersion copies the template's.
        /// </summary>
        private void BackUpVersion(JToken contextJToken)
        {
            log.Debug("正在备份版本文件...");

            ClearBackUpVersion(contextJToken);

            JToken? backUpToken = contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken = backUpToken == null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            JToken? versionBackUpToken = backUpToken!["Version"];
            {
                bool isNullOrEmptyVersionBackUpToken = versionBackUpToken == null;
                if (isNullOrEmptyVersionBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? versionBackUpSource=versionBackUpToken!.Value<string>("Source");
            string? versionBackUpPath = versionBackUpToken!.Value<string>("To");
            {
                bool isNullOrEmptyVersionBackUpPath = string.IsNullOrEmpty(versionBackUpPath);
                if (isNullOrEmptyVersionBackUpPath)
                {
                    goto EndLabel;
                }
            }

            {
                // File.Move also fails when the destination exists, so any earlier backup with the
                // same name is deleted first.
                bool isFile = File.Exists(versionBackUpPath);
                if (isFile)
                {
                    try
                    {
                        File.Delete(versionBackUpPath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除已存在的备份文件: Path: " + versionBackUpPath);
                    }
                }
            }

            {
                bool isNullOrEmptyVersionSourcePath = string.IsNullOrEmpty(versionBackUpSource);
                if (isNullOrEmptyVersionSourcePath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isFile = File.Exists(versionBackUpSource);
                if (isFile)
                {
                    try
                    {
                        File.Move(versionBackUpSource!, versionBackUpPath!);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份文件: Source: " + versionBackUpSource + " To: " + versionBackUpPath);
                    }
                }
            }

            EndLabel:;

            log.Debug("备份完成");
        }

        /// <summary>
        /// Needs the BackUp entry from GetBackUpTarget. If the backup folder cannot be created,
        /// neither backup runs, but Initialization still calls Install afterwards.
        /// </summary>
        private void BackUp(JToken contextJToken)
        {
            log.Debug("备份...");

            JToken? backUpToken = contextJToken["BackUp"];
            {
                bool isNullOrEmptyBackUpToken = backUpToken == null;
                if (isNullOrEmptyBackUpToken)
                {
                    goto EndLabel;
                }
            }

            string? backUpPath = backUpToken!.Value<string>("Path");
            {
                bool isNullOrEmptyBackUpPath = string.IsNullOrEmpty(backUpPath);
                if (isNullOrEmptyBackUpPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isDirectory=Directory.Exists(backUpPath);
                if (!isDirectory)
                {
                    try
                    {
                        Directory.CreateDirectory(backUpPath!);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建备份目录: Path: " + backUpPath);
                        goto EndLabel;
                    }
                }
            }

            BackUpIndex(contextJToken);
            BackUpVersion(contextJToken);

            EndLabel:;
            log.Debug("备份完成");
        }

        /// <summary>
        /// Copies the template's framework.db to DB.To, overwriting any file already there.
        /// </summary>
        private void InstallDB(JToken contextJToken)
        {
            log.Debug("安装数据库...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken = installToken == null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? dbInstallToken = installToken!["DB"];
            {
                bool isNullOrEmptyDBInstallToken = dbInstallToken== null;
                if (isNullOrEmptyDBInstallToken)
                {
                    goto EndLabel;
                }
            }

            string? dbInstallSource=dbInstallToken!.Value<string>("Source");
            string? dbInstallPath=dbInstallToken.Value<string>("To");
            {
                bool isNullOrEmptyDBInstallPath=string.IsNullOrEmpty(dbInstallPath);
                if(isNullOrEmptyDBInstallPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isNullOrEmptyDBInstallSource=string.IsNullOrEmpty(dbInstallSource);
                if(isNullOrEmptyDBInstallSource)
                {
                    goto EndLabel;
                }
            }

            {
                bool isFile=File.Exists(dbInstallSource);
                if(!isFile)
                {
                    log.Error("需要安装的数据库不存在: Path: "+dbInstallSource);
                    goto EndLabel;
                }
            }

            try
            {
                File.Copy(dbInstallSource!, dbInstallPath!,true);
            }
            catch(Exception ex)
            {
                // Removing Install.Version leaves InstallVersion nothing to do, so the template's
                // Version.ini is not written for a database that was not copied.
                log.Error(ex, "无法安装数据库: Source: "+dbInstallSource+" To: "+dbInstallPath);
                (installToken as JObject)?.Remove("Version");
            }

            EndLabel:;

            log.Debug("安装完成");
        }

        /// <summary>
        /// Creates the version folder at Index.To before copying the database, because the copy
        /// needs its destination folder; if creation fails, the copy is skipped.
        /// </summary>
        private void InstallIndex(JToken contextJToken)
        {
            log.Debug("安装目录...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken = installToken == null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? dbInstallToken = installToken!["DB"];
            {
                bool isNullOrEmptyDBInstallToken = dbInstallToken == null;
                if (isNullOrEmptyDBInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? indexInstallToken = dbInstallToken!["Index"];
            string? indexInstallPath = indexInstallToken!.Value<string>("To");
            {
                bool isNullOrEmptyIndexInstallPath = string.IsNullOrEmpty(indexInstallPath);
                if (isNullOrEmptyIndexInstallPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isDirectory = Directory.Exists(indexInstallPath);
                if (!isDirectory)
                {
                    try
                    {
                        Directory.CreateDirectory(indexInstallPath!);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建目录: Path: " + indexInstallPath);
                        goto EndLabel;
                    }
                }
            }

            InstallDB(contextJToken);

            EndLabel:;

            log.Debug("安装完成");
        }

        /// <summary>
        /// Copies the template's Version.ini to the project root as the last step, so the project
        /// version changes only after the database is in place; a failed copy is only logged and
        /// leaves the versions unequal.
        /// </summary>
        private void InstallVersion(JToken contextJToken)
        {
            log.Debug("安装版本文件...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken = installToken == null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            JToken? versionInstallToken = installToken!["Version"];
            {
                bool isNullOrEmptyVersionInstallToken = versionInstallToken== null;
                if (isNullOrEmptyVersionInstallToken)
                {
                    goto EndLabel;
                }
            }

            string? versionInstallSource = versionInstallToken!.Value<string>("Source");
            string? versionInstallPath = versionInstallToken.Value<string>("To");
            {
                bool isNullOrEmptyVersionInstallPath = string.IsNullOrEmpty(versionInstallPath);
                if (isNullOrEmptyVersionInstallPath)
                {
                    goto EndLabel;
                }
            }

            {
                bool isNullOrEmptyVersionInstallSource = string.IsNullOrEmpty(versionInstallSource);
                if (isNullOrEmptyVersionInstallSource)
                {
                    goto EndLabel;
                }
            }

            {
                bool isFile = File.Exists(versionInstallSource);
                if (!isFile)
                {
                    log.Error("需要安装的版本文件不存在: Path: " + versionInstallSource);
                    goto EndLabel;
                }
            }

            try
            {
                File.Copy(versionInstallSource!, versionInstallPath!, true);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法安装版本文件: Source: " + versionInstallSource + " To: " + versionInstallPath);
            }

            EndLabel:;

            log.Debug("安装完成");
        }

        /// <summary>
        /// Ensures Project.Path exists, installs the database, and then writes the version file
        /// only if a database file is present at DB.To.
        /// </summary>
        private void Install(JToken contextJToken)
        {
            log.Debug("安装...");

            JToken? installToken = contextJToken["Install"];
            {
                bool isNullOrEmptyInstallToken = installToken == null;
                if (isNullOrEmptyInstallToken)
                {
                    goto EndLabel;
                }
            }

            string? installPath = installToken!.Value<string>("Path");
            {
                bool isNullOrEmptyInstallPath = string.IsNullOrEmpty(installPath);
                if (isNullOrEmptyInstallPath)
                {
                    goto EndLabel;
                }
            }

            {
                // Project.Path may not exist yet on a first install, when only the template is
                // present.
                bool isDirectory = Directory.Exists(installPath);
                if (!isDirectory)
                {
                    try
                    {
                        Directory.CreateDirectory(installPath!);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法创建安装目录: Path: " + installPath);
                        goto EndLabel;
                    }
                }
            }

            InstallIndex(contextJToken);
            // A missing database file, for example after a failed copy, skips the version file, so
            // the next start still sees differing versions and attempts the update again.
            if (!File.Exists(installToken!["DB"]?.Value<string>("To")))
            {
                goto EndLabel;
            }
            InstallVersion(contextJToken);

            EndLabel:;

            log.Debug("安装完成");
        }
    }
}
