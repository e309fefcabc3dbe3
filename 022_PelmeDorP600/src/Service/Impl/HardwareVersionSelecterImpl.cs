/*
 * Keeps the hardware file versions found as folders under Hardware/P600 and tracks which one is in
 * use through requests on the event server client. The constructor scans the folders once and
 * sorts them from highest number to lowest. GetEnableVersion asks for the saved version; if none
 * comes back, it takes the first listed version and requests that it be saved. SelectVersion only
 * sends the update request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelmeDor.P600.Service.Impl
{

    [AppConfig(Name = "HardwareVersionSelecter", Type = typeof(IHardwareVersionSelecter))]
    public class HardwareVersionSelecterImpl : IHardwareVersionSelecter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Folder names in order from highest to lowest number. Stays null when Hardware/P600 has
        /// no subfolders.
        /// </summary>
        private List<string> VersionList;

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetVersionList()
        {
            if (VersionList != null && VersionList.Count > 0)
            {
                return JArray.FromObject(VersionList);
            }
            return null;
        }

        public void SelectVersion(string param)
        {
            log.Debug("修改硬件文件版本...");
            log.Debug("调用数据库模块修改硬件文件版本");
            // A failed request is only logged by the Error callback.
            ServerClient.CreateRequest("/Project/UpdateHardwareVersion", param).Success((object data) => {
                log.Debug("数据库模块成功修改硬件文件版本");
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功修改硬件文件版本");
            }).Request();
            log.Debug("修改完成");
        }

        public String GetEnableVersion()
        {
            log.Debug("获取启用的硬件文件版本...");
            String version = null;
            log.Debug("调用数据库模块获取硬件文件版本");
            ServerClient.CreateRequest("/Project/GetHardwareVersion", null).Success((object versionObject) => {
                log.Debug("数据库模块成功获取硬件文件版本");
                // A result that is not a string leaves version null, because the as cast yields
                // null for it.
                version = versionObject as String;
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功获取硬件文件版本");
            }).Request();
            // version is read after Request() returns, so it holds a value only if the Success
            // callback has already run by then. Otherwise the fallback below applies.
            if (String.IsNullOrEmpty(version))
            {
                if (VersionList != null && VersionList.Count > 0)
                {
                    // Falls back to the highest-numbered folder and sends it as the saved version.
                    // With no folders at all, null is returned.
                    version = VersionList[0];
                    log.Debug("调用数据库模块修改硬件文件版本");
                    ServerClient.CreateRequest("/Project/UpdateHardwareVersion", version).Success((object data) => {
                        log.Debug("数据库模块成功添加硬件文件版本");
                    }).Error(ex => {
                        log.Error(ex, "数据库模块未能成功硬件文件版本");
                    }).Request();
                }
            }
            log.Debug("获取完成");
            return version;
        }

        public HardwareVersionSelecterImpl()
        {
            String rootDir = AppDomain.CurrentDomain.BaseDirectory;
            String projectDir = Path.Combine(rootDir, "Hardware");
            String deviceDir = Path.Combine(projectDir, "P600");
            // Directory.GetDirectories throws if Hardware/P600 is missing, so construction needs
            // that folder to exist.
            String[] versionDirs = Directory.GetDirectories(deviceDir);
            if ( versionDirs != null && versionDirs.Length > 0)
            {
                VersionList = new List<String>();
                for (int i = 0; i < versionDirs.Length; i++)
                {
                    String path = versionDirs[i];
                    DirectoryInfo info = new DirectoryInfo(path);
                    String name = info.Name;
                    if (name != null && name.Length > 0)
                    {
                        VersionList.Add(name);
                    }
                }
                VersionList.Sort((version1, version2) => {
                    int result = 0;
                    try
                    {
                        // Every V is removed before parsing, and the comparer gives ascending
                        // numeric order. A name that is not a whole number logs an error and
                        // counts as equal. For V2, V10, V1 the sort gives V1, V2, V10, and the
                        // reverse gives V10, V2, V1.
                        String v1 = version1.Replace("V", "");
                        String v2 = version2.Replace("V", "");
                        int number1 = int.Parse(v1);
                        int number2 = int.Parse(v2);
                        result = number1 - number2;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "硬件配置文件版本号排序时发生错误");
                        result = 0;
                    }
                    return result;
                });
                VersionList.Reverse();
            }
        }

    }

}
