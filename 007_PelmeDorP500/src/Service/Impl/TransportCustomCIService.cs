/*
 * Updates custom slave-controller definitions stored as <DeviceTypeName>.xml under the directory
 * from the CustomCIPath resource. TransportCustomCIServiceImpl fetches the configuration template
 * and sets its DeviceTypeName. It then folds in the channel groups named in ModuleList, adding
 * their counts to each LOC entry and listing them as numbered modules, and passes the result to
 * TransportCustomCIAServiceImpl. That service moves any existing file to a timestamped backup and
 * writes the new definition under a Root_Node element through the injected XML writer. The stored
 * file is never read, so an update rebuilds the whole definition from the template.
 */
namespace PelmeDor.P500.Service.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using NLog;
    using Newtonsoft.Json.Linq;
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using PelmeDor.P500.XML;

    /// <summary>
    /// Writes an updated definition to &lt;DeviceTypeName&gt;.xml, keeping the previous file as a
    /// backup when the backup name is free.
    /// </summary>
    [AppService(Name = "TransportCustomCIAService", Type = typeof(ITransportCustomCIAService))]
    public class TransportCustomCIAServiceImpl : ITransportCustomCIAService
    {
        ///<summary>
        /// (自定义的从站控制器文件保存路径)
        ///</summary>
        [AppResource("CustomCIPath")]
        public string CustomCIPath;

        [AppResource("SlaveDeviceXmlWriter")]
        public ISlaveDeviceXmlWriter CIXmlWriter;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Accepts a path only if its absolute form starts with the absolute CustomCIPath plus one
        /// separator, ignoring case. An empty setting means the current directory, and any
        /// resolution error gives false. Example: a DeviceTypeName of "..\x" resolves to the parent
        /// of the base and is rejected.
        /// </summary>
        private bool IsUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(CustomCIPath) ? "." : CustomCIPath);
                basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void UpdateCI(JToken param)
        {
            TransportCustomCIAServiceImpl.log.Debug("修改自定义从站控制器...");

            string deviceTypeName = param.Value<string>("DeviceTypeName");

            // A directory creation failure is only logged, and the later save then fails and is
            // logged in turn.
            if (!Directory.Exists(CustomCIPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCIPath);
                }
                catch (Exception ex)
                {
                    TransportCustomCIAServiceImpl.log.Error(ex, "无法创建目录：" + CustomCIPath);
                }
            }

            string fileName = deviceTypeName + ".xml";
            string filepath = Path.Combine(CustomCIPath, fileName);

            if (!IsUnderBasePath(filepath))
            {
                TransportCustomCIAServiceImpl.log.Error("文件路径无效：" + filepath);
                return;
            }

            // An existing file is renamed to DeviceTypeName_yyyyMMddHHmmss.backup before being
            // replaced. If that backup already exists from the same second, the old file is simply
            // overwritten by the save.
            if (File.Exists(filepath))
            {
                DateTime now = System.DateTime.Now;
                StringBuilder sb = new StringBuilder(deviceTypeName);
                sb.Append("_");
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append(".backup");
                string backupFileName = sb.ToString();
                string backupFilepath = Path.Combine(CustomCIPath, backupFileName);

                if (!IsUnderBasePath(backupFilepath))
                {
                    TransportCustomCIAServiceImpl.log.Error("文件路径无效：" + backupFilepath);
                    return;
                }

                if (File.Exists(backupFilepath))
                {
                    TransportCustomCIAServiceImpl.log.Warn("文件备份已存在：" + backupFilepath);
                }
                else
                {
                    try
                    {
                        File.Move(filepath, backupFilepath);
                    }
                    catch (Exception ex)
                    {
                        TransportCustomCIAServiceImpl.log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }

            // The saved layout matches the add service: one Root_Node element holding the writer's
            // node, or an empty Root_Node if the writer returns null.
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode xmlNode = doc.CreateElement("Root_Node");

            XmlNode xmlCINode = CIXmlWriter.ToNode(doc, null, param);

            if (xmlCINode != null)
            {
                xmlNode.AppendChild(xmlCINode);
            }

            doc.AppendChild(xmlNode);

            // Save errors are logged and not rethrown, so the caller sees the same return as on
            // success.
            try
            {
                doc.Save(filepath);
            }
            catch (Exception ex)
            {
                TransportCustomCIAServiceImpl.log.Error(ex, "无法保存文件：" + filepath);
            }

            TransportCustomCIAServiceImpl.log.Debug("修改完成");
        }
    }

    /// <summary>
    /// Rebuilds a slave-controller definition from the template and the given channel groups, then
    /// saves it through the service resolved as TransportCustomCIAService.
    /// </summary>
    [AppService(Name = "TransportCustomCIService", Type = typeof(ITransportCustomCIService))]
    public class TransportCustomCIServiceImpl : ITransportCustomCIService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("TransportCustomCIAService")]
        public ITransportCustomCIAService CIService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void UpdateCI(JToken param)
        {
            TransportCustomCIServiceImpl.log.Debug("修改从站控制器...");

            string name = param.Value<string>("Name");
            JArray modules = param["ModuleList"] as JArray;

            TransportCustomCIServiceImpl.log.Debug("调用配置模块获取自定义从站控制器模板");
            JToken ciJToken = null;
            // ciJToken is assigned only in Success and is read right after Request(). On failure
            // the update ends without touching the stored file.
            ServerClient.CreateRequest("/Config/CI/Custom/GetCITemplate", null).Success((ciObject) =>
            {
                TransportCustomCIServiceImpl.log.Debug("配置模块成功获取自定义从站控制器模板");
                ciJToken = ciObject as JToken;
            }).Error((ex) =>
            {
                TransportCustomCIServiceImpl.log.Error(ex, "配置模块未能成功获取自定义从站控制器模板");
            }).Request();

            if (ciJToken == null)
            {
                TransportCustomCIServiceImpl.log.Error("无法获取自定义从站控制模板");
                TransportCustomCIServiceImpl.log.Debug("修改完成");
                return;
            }

            // Only DeviceTypeName is set from the input Name; the template's own Name field is
            // kept as fetched.
            ciJToken["DeviceTypeName"] = name;

            if (modules != null && modules.Count >= 1)
            {
                var diagChannelGroupNames = modules.ToObject<System.Collections.Generic.List<String>>();
                if (diagChannelGroupNames != null && diagChannelGroupNames.Count >= 1)
                {
                    JArray locList = ciJToken["LOCList"] as JArray;
                    // For each LOC entry, the template counts are the starting point and every
                    // non-empty group name is fetched for it. For example, AICount 2 plus groups
                    // with AICount 3 and 5 gives 10, and those two groups get OrderNumber 0 and 1.
                    foreach (var locJToken in locList)
                    {
                        int doCount = locJToken.Value<int>("DOCount");
                        int diCount = locJToken.Value<int>("DICount");
                        int aoCount = locJToken.Value<int>("AOCount");
                        int aiCount = locJToken.Value<int>("AICount");
                        int subModuleNumber = 0;

                        JArray subModules = new JArray();
                        foreach (String groupName in diagChannelGroupNames)
                        {
                            if (!string.IsNullOrEmpty(groupName))
                            {
                                TransportCustomCIServiceImpl.log.Debug("调用硬件模块获取从站分组");
                                JToken moduleJToken = null;
                                ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", groupName).Success((moduleObject) =>
                                {
                                    TransportCustomCIServiceImpl.log.Debug("硬件模块成功获取从站分组");
                                    moduleJToken = moduleObject as JToken;
                                }).Error((ex) =>
                                {
                                    TransportCustomCIServiceImpl.log.Error(ex, "硬件模块未能成功获取从站分组");
                                }).Request();

                                // A group that fails to load adds nothing and takes no order
                                // number, so the numbering stays contiguous.
                                if (moduleJToken != null)
                                {
                                    int m_doCount = moduleJToken.Value<int>("DOCount");
                                    int m_diCount = moduleJToken.Value<int>("DICount");
                                    int m_aoCount = moduleJToken.Value<int>("AOCount");
                                    int m_aiCount = moduleJToken.Value<int>("AICount");

                                    doCount += m_doCount;
                                    diCount += m_diCount;
                                    aoCount += m_aoCount;
                                    aiCount += m_aiCount;
                                    moduleJToken["OrderNumber"] = subModuleNumber;
                                    subModuleNumber++;
                                    subModules.Add(moduleJToken);
                                }
                            }
                        }
                        locJToken["DOCount"] = doCount;
                        locJToken["DICount"] = diCount;
                        locJToken["AOCount"] = aoCount;
                        locJToken["AICount"] = aiCount;
                        // When no group loaded, whatever ModuleList the template had is kept.
                        if (subModules.Count > 0)
                        {
                            locJToken["ModuleList"] = subModules;
                        }
                    }
                }
            }

            // The saved file name comes from DeviceTypeName, which is the Name given in param.
            CIService.UpdateCI(ciJToken);

            TransportCustomCIServiceImpl.log.Debug("修改完成");
        }
    }
}
