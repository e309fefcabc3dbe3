/*
 * Works out the app's directory layout when constructed and exposes each path as a configuration
 * value under its attribute name. Static data lives under the process base directory, with
 * Languages and Images beneath it. Temp files go under the system temp path, documents under the
 * user's Personal folder, and configuration under the common application data folder. The last
 * three are nested in the same two fixed subfolders. Every path except ImagesDirectoryPath has a
 * setter, so it can be replaced after construction.
 */
using System;
using System.IO;

using NLog;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.Config.Local;
using TorvoLin;

namespace ValriNia.Impl
{
    /// <summary>
    /// Registered as the AppConfiguration bean; it also implements the TorvoLin interface so
    /// both contracts resolve to one instance.
    /// </summary>
    [AppConfig(Name = "AppConfiguration", Type = typeof(ITAppConfiguration))]
    public class TAppConfigurationImpl : TBaseAppConfiguration, ITAppConfiguration, TorvoLin.ITAppConfiguration
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private String __ProcessDirectory;
        private String __TempDirectory;
        private String __DocumentDirectory;
        private String __StaticDataDirectory;
        private String __ConfigDirectory;
        /// <summary>
        /// The constructor never sets this, so it stays false until assigned.
        /// </summary>
        private bool __IsAdministrator;

        [AppConfig(Name = "ProcessPath")]
        public String ProcessDirectory
        {
            get { return this.__ProcessDirectory; }
            set { this.__ProcessDirectory = value; }
        }

        [AppConfig(Name = "TempPath")]
        public String TempDirectory
        {
            get { return this.__TempDirectory; }
            set { this.__TempDirectory = value; }
        }

        [AppConfig(Name = "DocumentPath")]
        public String DocumentDirectory
        {
            get { return this.__DocumentDirectory; }
            set { this.__DocumentDirectory = value; }
        }

        /// <summary>
        /// new hides the base class member, so code holding a TBaseAppConfiguration reference reads
        /// the base StaticDataDirectory, not this one.
        /// </summary>
        [AppConfig(Name = "DataPath")]
        public new String StaticDataDirectory
        {
            get { return this.__StaticDataDirectory; }
            set { this.__StaticDataDirectory = value; }
        }

        [AppConfig(Name = "ImagesDirectoryPath")]
        public String ImagesDirectoryPath
        {
            // Computed on each read from StaticDataDirectory, so changing the data path moves the
            // images path too. Path.Combine throws if the data path is null.
            get { return Path.Combine(this.StaticDataDirectory, "Images"); }
        }

        [AppConfig(Name = "ConfigPath")]
        public String ConfigDirectory
        {
            get { return this.__ConfigDirectory; }
            set { this.__ConfigDirectory = value; }
        }

        [AppConfig(Name = "IsAdministrator")]
        public bool IsAdministrator
        {
            get { return this.__IsAdministrator; }
            set { this.__IsAdministrator = value; }
        }

        public TAppConfigurationImpl() : base()
        {
            log.Debug("设置目录环境...");

            // BaseDirectory is the folder the app was loaded from. For example, C:\App\ gives
            // C:\App\Data for static data.
            this.__ProcessDirectory = AppDomain.CurrentDomain.BaseDirectory;

            this.__StaticDataDirectory = Path.Combine(this.__ProcessDirectory, "Data");

            String languagesDirectory = Path.Combine(StaticDataDirectory, "Languages");
            this.LanguagesDirectoryPath = languagesDirectory;

            log.Debug("设置缓存目录");
            this.__TempDirectory = Path.GetTempPath();
            // Fallback when no temp path is reported: a temp folder beside the executable, without
            // the two-level nesting used otherwise.
            if (this.__TempDirectory == null || this.__TempDirectory.Length < 1)
            {
                this.__TempDirectory = Path.Combine(this.__ProcessDirectory, "temp");
            }
            else
            {
                // Nested as temp\Sytavik\ValriNia so the app's files stay apart from other temp
                // data.
                this.__TempDirectory = Path.Combine(this.__TempDirectory, "Sytavik");
                this.__TempDirectory = Path.Combine(this.__TempDirectory, "ValriNia");
            }

            log.Debug("设置文档目录");
            String mDocumentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            mDocumentDirectory = Path.Combine(mDocumentDirectory, "Sytavik");
            this.__DocumentDirectory = Path.Combine(mDocumentDirectory, "ValriNia");

            log.Debug("设备配置目录");

            // CommonApplicationData is shared by all users of the machine, so configuration stored
            // here is not per user, unlike the Personal document folder above.
            String mConfigDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            mConfigDirectory = Path.Combine(mConfigDirectory, "Sytavik");
            this.__ConfigDirectory = Path.Combine(mConfigDirectory, "ValriNia");

            // Sets LanguagesDirectoryPath again, to the same value computed near the top of the
            // constructor.
            this.LanguagesDirectoryPath = Path.Combine(this.StaticDataDirectory, "Languages");
        }
    }
}
