using System;
using System.IO;
using Mimevan.Tools.Config.Local;
using TorvoLin;

namespace PelmeDor
{
    /// <summary>
    /// The add-in's directories and user role. The language is the host's and comes from the
    /// MULTIPROG bridge, so the base class's Language is hidden here and not registered twice.
    /// </summary>
    [AppConfig(Name = "AppConfiguration")]
    public class TAppConfigurationImpl : TBaseAppConfiguration
    {
        public new String Language { get; set; }

        /// <summary>
        /// &lt;host dir&gt;\Sytavik\Data
        /// </summary>
        [AppConfig(Name = "DataPath")]
        public String DataPath
        {
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sytavik"), "Data"); }
        }

        [AppConfig(Name = "ImagesDirectoryPath")]
        public String ImagesDirectoryPath
        {
            get { return Path.Combine(DataPath, "Images"); }
        }
    }
}
