/*
 * Reads one custom CI hardware file, named by the caller, from the configured folder and returns
 * the name attributes of the group elements found under its SLAVE/LOC path. The name is turned
 * into a path, checked by IsInsideFolder to stay under the folder, loaded as XML and scanned. A
 * rejected or missing file, bad XML, or no named groups each end in null rather than an empty
 * array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 获取自定义通道控制器的通道分组列表服务实现
    /// </summary>
    [AppService(Name = "CustomCIChannelGroupHardwareService", Type = typeof(ICustomCIChannelGroupHardwareService))]
    public class CustomCIChannelGroupHardwareServiceImpl : ICustomCIChannelGroupHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CustomCIPath")]
        public string CustomCIPath;

        public JArray GetGroupList(string param)
        {
            log.Debug("获取自定义通道控制器的通道分组列表...");
            JArray retVal = null;
            
            // A rooted name or one containing "../" makes Path.Combine point outside the folder.
            // Example: "../x" resolves to a full path above the folder, so IsInsideFolder returns
            // false and the file is never opened.
            var fileName = param + ".xml";
            var filePath = Path.Combine(this.CustomCIPath, fileName);
            if (!IsInsideFolder(this.CustomCIPath, filePath) || !File.Exists(filePath))
            {
                log.Error("通道控制器不存在：" + param);
            }
            else
            {
                var xmlDoc = new XmlDocument();
                var loaded = true;
                try
                {
                    xmlDoc.Load(filePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "通道控制器硬件配置文件不合法：" + filePath);
                    loaded = false;
                }

                if (loaded)
                {
                    // The XPath is relative to the root element. For root > SLAVE > LOC > {GROUP
                    // name="A", ARG, GROUP name=""} the result is ["A"], because ARG elements and
                    // empty names are skipped.
                    var xmlNodeList = xmlDoc.DocumentElement.SelectNodes("SLAVE/LOC/*");
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        var groupList = new List<string>();
                        foreach (XmlNode node in xmlNodeList)
                        {
                            var name = node.Name;
                            if (name != null && name.Length > 0)
                            {
                                if (name != "ARG")
                                {
                                    var nameAttr = node.Attributes["name"];
                                    if (nameAttr != null)
                                    {
                                        var gpName = nameAttr.Value;
                                        if (gpName != null && gpName.Length > 0)
                                        {
                                            // Duplicate names are kept, in document order.
                                            groupList.Add(gpName);
                                        }
                                    }
                                }
                            }
                        }
                        if (groupList.Count > 0)
                            retVal = JArray.FromObject(groupList);
                    }
                }
            }
            log.Debug("获取完成");
            // Callers get null, not an empty array, when nothing was found.
            if (retVal != null && retVal.Count > 0)
                return retVal;
            return null;
        }

        private static bool IsInsideFolder(string folder, string filePath)
        {
            try
            {
                // An empty folder setting means the current directory. The trailing separator
                // stops a sibling such as "ci2" passing as inside "ci", the prefix test ignores
                // case, and any path error counts as outside.
                var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
