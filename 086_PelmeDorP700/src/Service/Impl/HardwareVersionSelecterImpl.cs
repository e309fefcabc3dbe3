/*
 * Tracks which hardware configuration version is in use. The constructor scans the folder names
 * under Hardware/P700 in the application base directory. It sorts them by the number left after
 * removing V and reverses the list so the highest version comes first. GetEnableVersion reads the
 * stored version from the resource extension record; when none exists, it stores and returns the
 * first folder name. SelectVersion updates the stored record or creates one. Failed requests are
 * only logged, never rethrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registered with AppConfig rather than AppService. The version list is built only in the
    /// constructor and kept for the object's lifetime.
    /// </summary>
    [AppConfig(
        Names = new string[] { "HardwareVersionSelecter" },
        Types = new Type[] { typeof(IHardwareVersionSelecter) }
    )]
    public class HardwareVersionSelecterImpl : IHardwareVersionSelecter
    {
        // 扩展硬件版本号列表
        private List<string> VersionList = null;
        // 通信客户端，连接至云通讯服务器
        [AppResource]
        public IEventServerClient ServerClient;

        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取硬件版本号列表
        /// </summary>
        /// <returns>硬件版本号列表</returns>
        public JArray GetVersionList()
        {
            // Returns null, not an empty array, when the constructor found no folders.
            if (VersionList!=null && VersionList.Count>0)
            {
                return JArray.FromObject(VersionList);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 选择硬件版本
        /// </summary>
        /// <param name="param">硬件版本，目前支持：V8和V9</param>
        public void SelectVersion(string param)
        {
            //无法使用相同的配置文件加载相异的IO模块和通道 暂时使用Resource机构匹配

            log.Debug("调用数据库模块获取资源配置信息扩展");
            // A failed lookup only logs and leaves the token null. The method then goes on to
            // create a new record as if none existed.
            JToken resourceInfoExtendJToken = null;
            ServerClient.CreateRequest("/Resource/Extend/GetInfo", null)
                .Success((resourceInfoExtendObject) =>
                {
                    log.Debug("数据库模块成功获取资源配置信息扩展");
                    resourceInfoExtendJToken = resourceInfoExtendObject as JToken;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取资源配置信息扩展");
                })
                .Request();
            if (resourceInfoExtendJToken != null)
            {
                // The existing record's Id is sent as ResourceId along with the new version. The
                // version string is not checked against VersionList.
                string resourceId = resourceInfoExtendJToken.Value<string>("Id");

                log.Debug("调用数据库模块修改硬件版本号");
                JToken updateResourceInfo = new JObject();
                updateResourceInfo["ResourceId"] = resourceId;
                updateResourceInfo["HardwareVersion"] = param;
                ServerClient.CreateRequest("/Resource/Extend/UpdateHardwareVersion", updateResourceInfo)
                    .Success((_) =>
                    {
                        log.Debug("数据库模块成功修改硬件版本号");

                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改硬件版本号");
                    })
                    .Request();

            }
            else
            {
                log.Debug("调用数据库模块添加资源配置信息扩展");
                string resourceId = null;
                JToken newResourceInfo = new JObject();
                newResourceInfo["HardwareVersion"] = param;
                // Creates a record when none was found; the new Id is checked only to decide
                // whether to log an error.
                ServerClient.CreateRequest("/Resource/Extend/AddInfo", newResourceInfo)
                    .Success((resourceIdObject) =>
                    {
                        log.Debug("数据库模块成功添加资源配置信息扩展");
                        resourceId = resourceIdObject as string;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功添加资源配置信息扩展");
                    })
                    .Request();
                // Failure here is only logged, and SelectVersion returns normally either way.
                if (resourceId == null || resourceId.Length < 1)
                {
                    log.Error("数据库模块未能成功添加资源配置信息扩展");
                }
            }

        }

        /// <summary>
        /// 获取已选择硬件版本号
        /// </summary>
        /// <returns>硬件版本号</returns>
        public string GetEnableVersion()
        {
            string enableVersion = null;

            log.Debug("调用数据库模块获取资源配置信息扩展");
            JToken resourceInfoExtendJToken = null;
            ServerClient.CreateRequest("/Resource/Extend/GetInfo", null)
                .Success((resourceInfoExtendObject) =>
                {
                    log.Debug("数据库模块成功获取资源配置信息扩展");
                    resourceInfoExtendJToken = resourceInfoExtendObject as JToken;

                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取资源配置信息扩展");
                })
                .Request();
            if (resourceInfoExtendJToken != null)
            {
                // A stored record takes precedence even when its HardwareVersion is missing or
                // null, in which case null is returned.
                enableVersion = resourceInfoExtendJToken.Value<string>("HardwareVersion");
            }
            else
            {
                // With no stored record and no version folders, the method returns null without
                // creating a record.
                if (VersionList != null && VersionList.Count > 0)
                {
                    // 默认取最高版本
                    enableVersion = VersionList[0];

                    log.Debug("调用数据库模块添加资源配置信息扩展");
                    string resourceId = null;
                    JToken newResourceInfo = new JObject();
                    newResourceInfo["HardwareVersion"] = enableVersion;
                    // The default is stored, so later calls read it from the record instead of the
                    // folder list.
                    ServerClient.CreateRequest("/Resource/Extend/AddInfo", newResourceInfo)
                        .Success((resourceIdObject) =>
                        {
                            log.Debug("数据库模块成功添加资源配置信息扩展");
                            resourceId = resourceIdObject as string;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功添加资源配置信息扩展");
                        })
                        .Request();
                    if (resourceId == null || resourceId.Length < 1)
                    {
                        log.Error("数据库模块未能成功添加资源配置信息扩展");
                    }
                }
            }

            return enableVersion;
        }

        // Reads the folder names once at construction. Directory.GetDirectories throws
        // DirectoryNotFoundException if Hardware/P700 does not exist, so construction fails in
        // that case.
        public HardwareVersionSelecterImpl()
        {
            string baseDir= AppDomain.CurrentDomain.BaseDirectory;
            // Hardware
            string hardwarepath = Path.Combine(baseDir, "Hardware");
            // P700
            string hardwarepath_p700 = Path.Combine(hardwarepath, "P700");
            // 列出所有文件夹
            string[] letters = Directory.GetDirectories(hardwarepath_p700);
            if (letters != null && letters.Length > 0)
            {
                VersionList = new List<string>();
                foreach (string d in letters)
                {
                    // Only the last path segment is kept, so .../Hardware/P700/V9 gives V9.
                    string verison = new DirectoryInfo(d).Name;
                    if (verison != null && verison.Length > 0)
                    {
                        VersionList.Add(verison);
                    }
                }
                // Compares by number after removing every V. V8 against V9 gives 8 - 9 = -1, and
                // V10 sorts after V9, which plain string order would not do. A name such as V9a,
                // which is not a number after removal, makes the comparison return 0 and writes
                // the error to debug output instead of throwing.
                VersionList.Sort(delegate (string version1, string version2)
                {
                    int i;
                    try
                    {
                        string version_num1 = version1.Replace("V", "");
                        string version_num2 = version2.Replace("V", "");
                        int num1 = int.Parse(version_num1);
                        int num2 = int.Parse(version_num2);
                        i = num1 - num2;
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("硬件配置文件版本号排序时发生错误：");
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                        i = 0;
                    }
                    return i;
                });
                // Turns the ascending order into descending, so index 0 holds the highest version;
                // for example, V8, V9 becomes V9, V8.
                VersionList.Reverse();
            }
        }

    }
}
