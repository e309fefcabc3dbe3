/*
 * Opens the SQLite cache database the program reads and exposes it as a single-connection session
 * and a transaction session. Initialization holds a named system mutex while it compares the
 * version in the project's Version.ini, under the shared documents folder, with the version in the
 * template's Version.ini beside the executable. On a mismatch it plans paths, moves the old
 * version folder and Version.ini into a BackUp folder, then copies the template database and
 * Version.ini into the project. All steps share one JObject context: Project and Template are
 * filled first, then Install, then BackUp, and a step skips its work when a key it needs is
 * missing.
 */
using Mimevan.Tools.Config.Local;
using System;
using Mimevan.Tools.DataBase;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.IO.INI;
using System.Text;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD
{
    /// <summary>
    /// GSD的会话工厂实现
    /// </summary>
    [AppConfig]
    public class GSDSqlSessionFactoryImpl : IAppInitializable, IDisposable
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Name of the system mutex held during Initialization, so initializations using the same
        /// name, in any process, run one at a time.
        /// </summary>
        [AppResource("GSDLockName")]
        public string GSDLockName;

        /// <summary>
        /// Injected under the name the lock service registers itself with.
        /// </summary>
        [AppResource("GSDLockService")]
        public IGSDLockService LockService;

        private string DataSource;

        /// <summary>
        /// Opened in Initialization and shared by both sessions; closed only in Dispose, after the
        /// sessions are disposed.
        /// </summary>
        private SQLiteConnection Connection;

        private ISingleConnectionSqlSession __SqlSession;

        private ITransactionSqlSession __TransactionSqlSession;

        /// <summary>
        /// Stays null when Initialization found no usable database or could not open it.
        /// </summary>
        [AppConfig(Name = "GSD.SqlSession")]
        public ISingleConnectionSqlSession SqlSession => this.__SqlSession;

        /// <summary>
        /// Holds the same session as SqlSession, so both run on one connection.
        /// </summary>
        [AppConfig(Name = "GSD.TransactionSqlSession")]
        public ITransactionSqlSession TransactionSqlSession => this.__TransactionSqlSession;

        /// <summary>
        /// Takes the named mutex, chooses the database path and opens it; the do-while(false) block
        /// lets every failure break out to the release below, so the mutex is released and the
        /// handle freed on each of those paths. Example: project version "1" and template version
        /// "2" install template\2\gsds.db to project\2\gsds.db and open it, while "2" on both sides
        /// opens project\2\gsds.db directly.
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化GSD的SQL会话工厂...");
            string dbPath = null;
            IGSDLock gsdLock = null;

            gsdLock = this.LockService.Alloc( this.GSDLockName );
            // Blocks until no other holder of the same named mutex has it, so two processes do not
            // back up or install into the project folder at the same time.
            gsdLock.Mutex.WaitOne();

            JToken contextJToken = new JObject();

            // 获取当前项目版本
            string projectVersion = GetProjectVersion( contextJToken );
            // 获取最新模板版本
            string templateVersion = GetTemplateVersion( contextJToken );

            do
            {
                // Checked first because with both versions missing the comparison below would
                // count them as equal.
                if( string.IsNullOrEmpty( templateVersion ) )
                {
                    log.Error( "无法读取GSD缓存模板数据库的最新版本号" );
                    break;
                }

                // Any difference, including a missing project Version.ini, starts backup and
                // install; GetBackUpTarget needs the Install entry, and Install then writes into
                // the places that BackUp has just emptied.
                if( templateVersion != projectVersion )
                {
                    // 获取安装目标
                    GetInstallTarget( contextJToken );
                    // 获取备份目标
                    GetBackUpTarget( contextJToken );
                    // 备份
                    BackUp( contextJToken );
                    // 安装
                    Install( contextJToken );
                    // Null when GetInstallTarget could not plan the install, which ends the block
                    // at the empty check below.
                    dbPath = contextJToken[ "Install" ]?[ "DB" ]?.Value<string>( "To" );
                }
                else
                {
                    // 获取项目GSD缓存数据库路径
                    string projectDir = contextJToken[ "Project" ]?[ "Path" ]?.Value<string>();
                    if( string.IsNullOrEmpty( projectDir ) )
                    {
                        break;
                    }

                    string version_path = System.IO.Path.Combine( projectDir, projectVersion );
                    dbPath = System.IO.Path.Combine( version_path, "gsds.db" );
                }

                if( string.IsNullOrEmpty( dbPath ) )
                {
                    break;
                }
                // Checked before opening because opening a SQLite connection to a missing file
                // would create an empty database there.
                if( !File.Exists( dbPath ) )
                {
                    break;
                }

                // Version=3 selects the SQLite 3 file format in the System.Data.SQLite connection
                // string.
                DataSource = @"Data Source=" + dbPath + ";Version=3;";

                // 获取连接
                bool connected = false;
                try
                {
                    Connection = new SQLiteConnection( DataSource );

                    Connection.Open();
                    connected = true;
                }
                catch( Exception e )
                {
                    log.Error( e, "GSD缓存数据库打开失败" );
                }
                if( !connected )
                {
                    break;
                }

                // Both sessions wrap the one open connection; the transaction session gets the
                // single session added to it.
                this.__SqlSession = new BaseSingleConnectionSqlSession( Connection );
                BaseTransactionSqlSession transactionSqlSession = new BaseTransactionSqlSession();
                transactionSqlSession.AddSqlSession( this.__SqlSession );
                this.__TransactionSqlSession = transactionSqlSession;
            } while( false );

            // Reached after every break above; ReleaseMutex must run on the thread that waited,
            // before Free returns the Mutex object to the pool.
            gsdLock.Mutex.ReleaseMutex();
            this.LockService.Free( gsdLock );

            log.Debug( "初始化完成" );
        }

        /// <summary>
        /// Disposes the transaction session first, then the single session, then closes the
        /// connection they both use, and clears the injected references. Each field is set to null,
        /// so a repeated call skips what is already gone.
        /// </summary>
        public void Dispose()
        {
            if( this.__TransactionSqlSession != null )
            {
                this.__TransactionSqlSession.Dispose();
                this.__TransactionSqlSession = null;
            }
            if( this.__SqlSession != null )
            {
                this.__SqlSession.Dispose();
                this.__SqlSession = null;
            }
            if( Connection != null )
            {
                Connection.Close();
                Connection.Dispose();
                Connection = null;
            }
            this.GSDLockName = null;
            this.LockService = null;
            this.DataSource = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// Reads the Version key of the [Version] section in the project's Version.ini and records
        /// Project.Path, Project.Version.Value and Project.Version.Path in the context. A missing
        /// file, section or key returns null, but the Project entry is still written, with a null
        /// Value.
        /// </summary>
        private string GetProjectVersion(JToken contextJToken)
        {
            log.Debug( "获取当前项目版本..." );
            string projectVersion = null;

            // The project copy sits in the machine-wide shared documents folder, for example
            // C:\Users\Public\Documents\Sytavik\PelmeDor\Projects\GSD.
            string commonDocumentsPath = System.Environment.GetFolderPath( System.Environment.SpecialFolder.CommonDocuments );
            string sytavikPath = System.IO.Path.Combine( commonDocumentsPath, "Sytavik" );
            string pelmeDorPath = System.IO.Path.Combine( sytavikPath, "PelmeDor" );
            string sytavikProjectsPath = System.IO.Path.Combine( pelmeDorPath, "Projects" );
            string projectPath = System.IO.Path.Combine( sytavikProjectsPath, "GSD" );
            string versionPath = System.IO.Path.Combine( projectPath, "Version.ini" );

            if( System.IO.File.Exists( versionPath ) )
            {
                IINIDocument iniDocument = new INIDocument();
                iniDocument.Load( versionPath );
                IINISection iniSection = null;
                if( iniDocument.TryGetSection( "Version", out iniSection ) && iniSection != null )
                {
                    iniSection.TryGetValue( "Version", out projectVersion );
                }
            }

            contextJToken[ "Project" ] = new JObject()
            {
                { "Path", projectPath },
                { "Version", new JObject()
                {
                    { "Value", projectVersion },
                    { "Path", versionPath }
                } }
            };
            log.Debug( "获取完成" );
            return projectVersion;
        }
        /// <summary>
        /// Works like GetProjectVersion for the template under the application's base directory;
        /// Template.Path later supplies the database and the Version.ini that Install copies.
        /// </summary>
        private string GetTemplateVersion(JToken contextJToken)
        {
            log.Debug( "获取模板版本..." );
            // The template ships beside the executable under Sytavik\Data\Projects\GSD, with a
            // Version.ini and a <version>\gsds.db.
            string rootPath = System.AppDomain.CurrentDomain.BaseDirectory;
            string sytavikPath = System.IO.Path.Combine( rootPath, "Sytavik" );
            string dataPath = System.IO.Path.Combine( sytavikPath, "Data" );
            string templatesPath = System.IO.Path.Combine( dataPath, "Projects" );
            string templatePath = System.IO.Path.Combine( templatesPath, "GSD" );
            string versionPath = System.IO.Path.Combine( templatePath, "Version.ini" );

            string templateVersion = null;
            if( File.Exists( versionPath ) )
            {
                IINIDocument iniDocument = new INIDocument();
                iniDocument.Load( versionPath );
                IINISection iniSection = null;
                if( iniDocument.TryGetSection( "Version", out iniSection ) && iniSection != null )
                {
                    iniSection.TryGetValue( "Version", out templateVersion );
                }
            }

            contextJToken[ "Template" ] = new JObject()
            {
                { "Path", templatePath },
                { "Version", new JObject()
                {
                    { "Value", templateVersion },
                    { "Path", versionPath }
                } }
            };
            log.Debug( "获取完成" );
            return templateVersion;
        }

        /// <summary>
        /// Builds the Install entry from Project.Path and the template's path and version; any
        /// missing value leaves Install unset, and then every later backup and install step does
        /// nothing. Example: template T, version "5" and project P give DB.Index.To P\5, DB.Source
        /// T\5\gsds.db, DB.To P\5\gsds.db, Version.Source T\Version.ini and Version.To
        /// P\Version.ini.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug( "获取安装目标..." );
            do
            {
                JToken projectJToken = contextJToken[ "Project" ];
                if( projectJToken == null )
                {
                    break;
                }

                string projectPath = projectJToken.Value<string>( "Path" );
                if( projectPath == null )
                {
                    break;
                }

                JToken templateJToken = contextJToken[ "Template" ];
                if( templateJToken == null )
                {
                    break;
                }

                string templatePath = templateJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( templatePath ) )
                {
                    break;
                }

                JToken versionJToken = templateJToken[ "Version" ];
                if( versionJToken == null )
                {
                    break;
                }

                string version = versionJToken.Value<string>( "Value" );
                if( string.IsNullOrEmpty( version ) )
                {
                    break;
                }

                // Each template version has its own folder and the project copy follows the same
                // layout, so databases of different versions sit at different paths.
                string fromVersionPath = System.IO.Path.Combine( templatePath, version );
                string dbIndex = System.IO.Path.Combine( projectPath, version );

                string fromDBPath = System.IO.Path.Combine( fromVersionPath, "gsds.db" );
                string dbPath = System.IO.Path.Combine( dbIndex, "gsds.db" );

                string fromVersionIndexPath = System.IO.Path.Combine( templatePath, "Version.ini" );
                string versionPath = System.IO.Path.Combine( projectPath, "Version.ini" );

                contextJToken[ "Install" ] = new JObject()
                {
                    { "Path", projectPath },
                    { "DB", new JObject()
                    {
                        { "Index", new JObject()
                        {
                            { "Source", fromVersionPath },
                            { "To", dbIndex }
                        } },
                        { "Source", fromDBPath },
                        { "To", dbPath}
                    } },
                    { "Version", new JObject()
                    {
                        { "Source", fromVersionIndexPath },
                        { "To", versionPath }
                    } }
                };
            } while( false );

            log.Debug( "获取完成" );
        }

        /// <summary>
        /// Plans moving the project's existing folder for the new version, DB.Index.To, into
        /// BackUp.Path under a timestamped name; when that folder does not exist no BackUp.Index is
        /// written and BackUpIndex skips. Example: P\5 becomes P\BackUp\5 followed by the 14 digits
        /// of yyyyMMddHHmmss and _backup.
        /// </summary>
        private void GetBackUpIndexTarget(JToken contextJToken)
        {
            log.Debug( "获取目录备份目标..." );

            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken backUpJToken = contextJToken[ "BackUp" ];
                if( backUpJToken == null )
                {
                    break;
                }

                string backUpPath = backUpJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( backUpPath ) )
                {
                    break;
                }

                JToken dbJToken = installJToken[ "DB" ];
                if( dbJToken == null )
                {
                    break;
                }

                JToken indexJToken = dbJToken[ "Index" ];
                if( indexJToken == null )
                {
                    break;
                }

                string indexPath = indexJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( indexPath ) )
                {
                    break;
                }

                if( System.IO.Directory.Exists( indexPath ) )
                {
                    string source = indexPath;
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo( indexPath );
                    string dName = dInfo.Name;
                    DateTime now = System.DateTime.Now;
                    StringBuilder builder = new StringBuilder( dName );
                    // Second resolution: a second backup of the same folder within one second maps
                    // to the same name, which BackUpIndex deletes before moving.
                    builder.Append( now.ToString( "yyyyMMddHHmmss" ) );
                    builder.Append( "_backup" );
                    dName = builder.ToString();
                    indexPath = System.IO.Path.Combine( backUpPath, dName );

                    indexJToken = new JObject()
                    {
                        { "Source", source },
                        { "To", indexPath }
                    };
                    backUpJToken[ "Index" ] = indexJToken;
                }
            } while( false );

            log.Debug( "获取完成" );
        }
        /// <summary>
        /// Plans moving the project's Version.ini into BackUp.Path when that file exists. The
        /// extension is dropped before the timestamp, so P\Version.ini becomes P\BackUp\Version
        /// followed by the 14-digit timestamp and .backup.
        /// </summary>
        private void GetBackUpVersionTarget(JToken contextJToken)
        {
            log.Debug( "获取版本备份目标..." );

            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken backUpJToken = contextJToken[ "BackUp" ];
                if( backUpJToken == null )
                {
                    break;
                }

                string backUpPath = backUpJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( backUpPath ) )
                {
                    break;
                }

                JToken versionJToken = installJToken[ "Version" ];
                if( versionJToken == null )
                {
                    break;
                }

                string versionPath = versionJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( versionPath ) )
                {
                    break;
                }

                if( System.IO.File.Exists( versionPath ) )
                {
                    string source = versionPath;
                    string fName = System.IO.Path.GetFileNameWithoutExtension( versionPath );
                    DateTime now = System.DateTime.Now;
                    StringBuilder builder = new StringBuilder( fName );
                    builder.Append( now.ToString( "yyyyMMddHHmmss" ) );
                    builder.Append( ".backup" );
                    fName = builder.ToString();
                    versionPath = System.IO.Path.Combine( backUpPath, fName );

                    versionJToken = new JObject()
                    {
                        { "Source", source },
                        { "To", versionPath }
                    };
                    backUpJToken[ "Version" ] = versionJToken;
                }
            } while( false );

            log.Debug( "获取完成" );
        }
        /// <summary>
        /// Sets BackUp.Path to the project's BackUp folder, then plans the folder and Version.ini
        /// moves; it must run after GetInstallTarget because both planners read Install.
        /// </summary>
        private void GetBackUpTarget(JToken contextJToken)
        {
            log.Debug( "获取备份目标..." );

            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken projectJToken = contextJToken[ "Project" ];
                if( projectJToken == null )
                {
                    break;
                }

                string projectPath = projectJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( projectPath ) )
                {
                    break;
                }

                JToken jToken = new JObject();

                string backUpPath = System.IO.Path.Combine( projectPath, "BackUp" );
                jToken[ "Path" ] = backUpPath;

                contextJToken[ "BackUp" ] = jToken;

                GetBackUpIndexTarget( contextJToken );
                GetBackUpVersionTarget( contextJToken );
            } while( false );

            log.Debug( "获取完成" );
        }

        /// <summary>
        /// Moves the planned folder into the backup folder. An existing destination is deleted
        /// first because Directory.Move fails when the destination exists; if that delete fails the
        /// move is still tried and its error is only logged. The source is checked again because it
        /// may be gone since planning.
        /// </summary>
        private void BackUpIndex(JToken contextJToken)
        {
            log.Debug( "备份目录..." );
            do
            {
                JToken backUpJToken = contextJToken[ "BackUp" ];
                if( backUpJToken == null )
                {
                    break;
                }

                JToken indexJToken = backUpJToken[ "Index" ];
                if( indexJToken == null )
                {
                    break;
                }

                string source = indexJToken.Value<string>( "Source" );
                string to = indexJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( to ) )
                {
                    break;
                }
                if( System.IO.Directory.Exists( to ) )
                {
                    try
                    {
                        System.IO.Directory.Delete( to, true );
                    }
                    catch( Exception e )
                    {
                        log.Error( e, "无法删除已存在的备份目录: Path: " + to );
                    }
                }

                if( string.IsNullOrEmpty( source ) )
                {
                    break;
                }
                if( !System.IO.Directory.Exists( source ) )
                {
                    break;
                }
                try
                {
                    // After the move the version folder is gone from the project, and InstallIndex
                    // creates it again before the database copy.
                    System.IO.Directory.Move( sourceDirName: source, destDirName: to );
                }
                catch( Exception e )
                {
                    log.Error( e, "无法备份目录: Source: " + source + " To: " + to );
                }
            } while( false );

            log.Debug( "备份完成" );
        }
        /// <summary>
        /// Moves the project's Version.ini to its backup name, first deleting a file already at
        /// that name, since File.Move fails on an existing destination. Because the file is moved
        /// and not copied, the project has no Version.ini until InstallVersion copies the
        /// template's, so if the install stops early the next start reads a null project version
        /// and installs again.
        /// </summary>
        private void BackUpVersion(JToken contextJToken)
        {
            log.Debug( "正在备份版本文件..." );
            do
            {
                JToken backUpJToken = contextJToken[ "BackUp" ];
                if( backUpJToken == null )
                {
                    break;
                }

                JToken versionJToken = backUpJToken[ "Version" ];
                if( versionJToken == null )
                {
                    break;
                }

                string source = versionJToken.Value<string>( "Source" );
                string to = versionJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( to ) )
                {
                    break;
                }
                if( System.IO.File.Exists( to ) )
                {
                    try
                    {
                        System.IO.File.Delete( to );
                    }
                    catch( Exception e )
                    {
                        log.Error( e, "无法删除已存在的备份文件: Path: " + to );
                    }
                }

                if( string.IsNullOrEmpty( source ) )
                {
                    break;
                }
                if( !System.IO.File.Exists( source ) )
                {
                    break;
                }
                try
                {
                    System.IO.File.Move( sourceFileName: source, destFileName: to );
                }
                catch( Exception e )
                {
                    log.Error( e, "无法备份文件: Source: " + source + " To: " + to );
                }
            } while( false );

            log.Debug( "备份完成" );
        }
        /// <summary>
        /// Creates the backup folder if needed, then moves the folder and Version.ini; if the
        /// folder cannot be created neither move is tried, and Initialization still runs Install
        /// afterwards over the existing files.
        /// </summary>
        private void BackUp(JToken contextJToken)
        {
            log.Debug( "备份..." );

            do
            {
                JToken backUpJToken = contextJToken[ "BackUp" ];
                if( backUpJToken == null )
                {
                    break;
                }

                string backUpPath = backUpJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( backUpPath ) )
                {
                    break;
                }
                if( !System.IO.Directory.Exists( backUpPath ) )
                {
                    bool created = false;
                    try
                    {
                        System.IO.Directory.CreateDirectory( backUpPath );
                        created = true;
                    }
                    catch( Exception e )
                    {
                        log.Error( e, "无法创建备份目录: Path: " + backUpPath );
                    }
                    if( !created )
                    {
                        break;
                    }
                }

                BackUpIndex( contextJToken );
                BackUpVersion( contextJToken );
            } while( false );

            log.Debug( "备份完成" );
        }

        /// <summary>
        /// Copies the template database to the project path, replacing any file there. On a failed
        /// copy the Install.Version entry is removed, so InstallVersion finds nothing and the
        /// project keeps no Version.ini; the file check in Install is not enough here, because an
        /// older database may already sit at the target.
        /// </summary>
        private void InstallDB(JToken contextJToken)
        {
            log.Debug( "安装数据库..." );

            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken dbJToken = installJToken[ "DB" ];
                if( dbJToken == null )
                {
                    break;
                }

                string source = dbJToken.Value<string>( "Source" );
                string to = dbJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( to ) )
                {
                    break;
                }

                if( string.IsNullOrEmpty( source ) )
                {
                    break;
                }
                if( !System.IO.File.Exists( source ) )
                {
                    log.Error( "需要安装的数据库不存在: Path: " + source );
                    break;
                }
                try
                {
                    System.IO.File.Copy( sourceFileName: source, destFileName: to, overwrite: true );
                }
                catch( Exception e )
                {
                    log.Error( e, "无法安装数据库: Source: " + source + " To: " + to );
                    ( (JObject)installJToken ).Remove( "Version" );
                }
            } while( false );

            log.Debug( "安装完成" );
        }

        /// <summary>
        /// Creates the version folder that receives the database, since File.Copy does not create
        /// missing folders, and copies the database only once the folder exists.
        /// </summary>
        private void InstallIndex(JToken contextJToken)
        {
            log.Debug( "安装目录..." );
            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken dbJToken = installJToken[ "DB" ];
                if( dbJToken == null )
                {
                    break;
                }

                // Present whenever DB is, since GetInstallTarget writes both together.
                JToken indexJToken = dbJToken[ "Index" ];

                string to = indexJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( to ) )
                {
                    break;
                }
                if( !System.IO.Directory.Exists( to ) )
                {
                    bool created = false;
                    try
                    {
                        System.IO.Directory.CreateDirectory( to );
                        created = true;
                    }
                    catch( Exception e )
                    {
                        log.Error( e, "无法创建目录: Path: " + to );
                    }
                    if( !created )
                    {
                        break;
                    }
                }

                InstallDB( contextJToken );
            } while( false );

            log.Debug( "安装完成" );
        }
        /// <summary>
        /// Copies the template's Version.ini over the project's, which makes the next start see
        /// matching versions; Install runs it last, after the database is in place.
        /// </summary>
        private void InstallVersion(JToken contextJToken)
        {
            log.Debug( "安装版本文件..." );
            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                JToken versionJToken = installJToken[ "Version" ];
                if( versionJToken == null )
                {
                    break;
                }

                string source = versionJToken.Value<string>( "Source" );
                string to = versionJToken.Value<string>( "To" );
                if( string.IsNullOrEmpty( to ) )
                {
                    break;
                }

                if( string.IsNullOrEmpty( source ) )
                {
                    break;
                }
                if( !System.IO.File.Exists( source ) )
                {
                    log.Error( "需要安装的版本文件不存在: Path: " + source );
                    break;
                }
                try
                {
                    System.IO.File.Copy( sourceFileName: source, destFileName: to, overwrite: true );
                }
                catch( Exception e )
                {
                    log.Error( e, "无法安装版本文件: Source: " + source + " To: " + to );
                }
            } while( false );

            log.Debug( "安装完成" );
        }
        /// <summary>
        /// Creates the project root, then the database and then Version.ini, only when the database
        /// file is in place, so after a failed folder or database copy the next start reinstalls.
        /// </summary>
        private void Install(JToken contextJToken)
        {
            log.Debug( "安装..." );
            do
            {
                JToken installJToken = contextJToken[ "Install" ];
                if( installJToken == null )
                {
                    break;
                }

                string installPath = installJToken.Value<string>( "Path" );
                if( string.IsNullOrEmpty( installPath ) )
                {
                    break;
                }

                if( !System.IO.Directory.Exists( installPath ) )
                {
                    bool created = false;
                    try
                    {
                        System.IO.Directory.CreateDirectory( installPath );
                        created = true;
                    }
                    catch( Exception e )
                    {
                        log.Error( e, "无法创建安装目录: Path: " + installPath );
                    }
                    if( !created )
                    {
                        break;
                    }
                }

                InstallIndex( contextJToken );

                // File.Exists returns false for a null path, so a missing DB.To also skips the
                // version copy.
                if( !System.IO.File.Exists( installJToken[ "DB" ]?.Value<string>( "To" ) ) )
                {
                    break;
                }

                InstallVersion( contextJToken );
            } while( false );

            log.Debug( "安装完成" );
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
