/*
 * Manages custom slave-controller definitions, each stored as one <name>.xml file under the
 * directory given by the CustomCIPath resource. DataLinkCustomCICheckServiceImpl reports whether
 * that file exists. DataLinkCustomCIAServiceImpl writes a JSON definition to it through the
 * injected XML writer, and DataLinkCustomCIBServiceImpl removes it by renaming it to a timestamped
 * backup. DataLinkCustomCICServiceImpl builds a definition from a configuration template plus
 * channel groups fetched by name, then hands it to the A service to save.
 * DataLinkCustomCIDServiceImpl fetches a saved definition by name and passes it to a slave-device
 * service to create a device. Each check, save, move and delete first confirms that the resolved
 * path stays inside the base directory.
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
    /// Answers whether a custom slave-controller name is already taken by looking for
    /// &lt;name&gt;.xml in CustomCIPath, which is the same file name the add service writes from
    /// DeviceTypeName.
    /// </summary>
    [AppService(Name = "DataLinkCustomCICheckService", Type = typeof(IDataLinkCustomCICheckService))]
    public class DataLinkCustomCICheckServiceImpl : IDataLinkCustomCICheckService
    {
        ///<summary>
        /// (自定义的从站控制器文件保存路径)
        ///</summary>
        [AppResource("CustomCIPath")]
        public string CustomCIPath;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolves both the base directory and the candidate to absolute paths, and accepts the
        /// candidate only if it starts with the base plus one separator, compared ordinally and
        /// ignoring case. Example: a param of "..\x" combines to base\..\x.xml, which resolves to
        /// the parent directory, so the method returns false. Any exception while resolving, such
        /// as illegal path characters, also yields false.
        /// </summary>
        private bool IsUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(CustomCIPath) ? "." : CustomCIPath);
                // Trimming first and then adding exactly one separator gives the same prefix
                // whether or not the configured path ended with a slash. It also keeps a sibling
                // directory such as "ci2" from matching a base named "ci".
                basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CheckRepeat(string param)
        {
            DataLinkCustomCICheckServiceImpl.log.Debug("检查从站控制器名称是否重复...");
            bool flag = false;

            // Creates the directory on demand so that a first check does not depend on it
            // existing. If creation throws, the error is only logged, the method carries on, and
            // File.Exists then reports false.
            if (!Directory.Exists(CustomCIPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCIPath);
                }
                catch (Exception ex)
                {
                    DataLinkCustomCICheckServiceImpl.log.Error(ex, "无法创建目录：" + CustomCIPath);
                }
            }

            string fileName = param + ".xml";
            string filepath = Path.Combine(CustomCIPath, fileName);
            // A name whose path resolves outside the base directory is logged and reported as
            // false, which is the same result as an unused name.
            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCICheckServiceImpl.log.Error("文件路径无效：" + filepath);
                return false;
            }
            flag = File.Exists(filepath);

            DataLinkCustomCICheckServiceImpl.log.Debug("检查完成");

            return flag;
        }
    }

    /// <summary>
    /// Writes a slave-controller definition to &lt;DeviceTypeName&gt;.xml, first moving any
    /// existing file of that name aside as a timestamped backup.
    /// </summary>
    [AppService(Name = "DataLinkCustomCIAService", Type = typeof(IDataLinkCustomCIAService))]
    public class DataLinkCustomCIAServiceImpl : IDataLinkCustomCIAService
    {
        ///<summary>
        /// (自定义的从站控制器文件保存路径)
        ///</summary>
        [AppResource("CustomCIPath")]
        public string CustomCIPath;

        [AppResource("SlaveDeviceXmlWriter")]
        public ISlaveDeviceXmlWriter CIXmlWriter;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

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

        public void AddCI(JToken param)
        {
            DataLinkCustomCIAServiceImpl.log.Debug("添加自定义从站控制器...");

            // DeviceTypeName decides the file name, so adding a definition whose DeviceTypeName
            // already exists replaces that file rather than creating a second one.
            string deviceTypeName = param.Value<string>("DeviceTypeName");

            if (!Directory.Exists(CustomCIPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCIPath);
                }
                catch (Exception ex)
                {
                    DataLinkCustomCIAServiceImpl.log.Error(ex, "无法创建目录：" + CustomCIPath);
                }
            }

            string fileName = deviceTypeName + ".xml";
            string filepath = Path.Combine(CustomCIPath, fileName);

            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCIAServiceImpl.log.Error("文件路径无效：" + filepath);
                return;
            }

            // The backup name is the device type name, an underscore, the local time as
            // yyyyMMddHHmmss and ".backup"; for "Dev1" that is "Dev1_" plus 14 digits plus
            // ".backup". The stamp has one-second resolution, so two saves of the same name within
            // one second produce the same backup name.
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
                    DataLinkCustomCIAServiceImpl.log.Error("文件路径无效：" + backupFilepath);
                    return;
                }

                // When that backup already exists, the current file stays where it is and the save
                // below writes over it, so only the earlier backup survives.
                if (File.Exists(backupFilepath))
                {
                    DataLinkCustomCIAServiceImpl.log.Warn("文件备份已存在：" + backupFilepath);
                }
                else
                {
                    try
                    {
                        // If the move fails, the error is logged and the save below still runs
                        // over the old file.
                        File.Move(filepath, backupFilepath);
                    }
                    catch (Exception ex)
                    {
                        DataLinkCustomCIAServiceImpl.log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }

            // The document gets a single Root_Node element with the writer's node as its only
            // child. When the writer returns null, an empty Root_Node is saved.
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode xmlNode = doc.CreateElement("Root_Node");

            XmlNode xmlCINode = CIXmlWriter.ToNode(doc, null, param);

            if (xmlCINode != null)
            {
                xmlNode.AppendChild(xmlCINode);
            }

            doc.AppendChild(xmlNode);

            // Save errors, including a missing directory after a failed CreateDirectory, are
            // logged and not rethrown, so the method returns normally either way.
            try
            {
                doc.Save(filepath);
            }
            catch (Exception ex)
            {
                DataLinkCustomCIAServiceImpl.log.Error(ex, "无法保存文件：" + filepath);
            }

            DataLinkCustomCIAServiceImpl.log.Debug("添加完成");
        }
    }

    /// <summary>
    /// Removes a custom slave-controller definition by renaming &lt;name&gt;.xml to a timestamped
    /// backup in the same directory.
    /// </summary>
    [AppService(Name = "DataLinkCustomCIBService", Type = typeof(IDataLinkCustomCIBService))]
    public class DataLinkCustomCIBServiceImpl : IDataLinkCustomCIBService
    {
        ///<summary>
        /// (自定义的从站控制器文件保存路径)
        ///</summary>
        [AppResource("CustomCIPath")]
        public string CustomCIPath;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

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

        /// <summary>
        /// A name with no file is not an error: the method just logs and returns. Unlike the add
        /// and check services, it does not create the directory.
        /// </summary>
        public void DeleteCI(string param)
        {
            DataLinkCustomCIBServiceImpl.log.Debug("删除自定义从站控制器...");

            string fileName = param + ".xml";
            string filepath = Path.Combine(CustomCIPath, fileName);

            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCIBServiceImpl.log.Error("文件路径无效：" + filepath);
                return;
            }

            if (File.Exists(filepath))
            {
                DateTime now = System.DateTime.Now;
                StringBuilder sb = new StringBuilder(param);
                sb.Append("_");
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append(".backup");
                string backupFileName = sb.ToString();
                string backupFilepath = Path.Combine(CustomCIPath, backupFileName);

                if (!IsUnderBasePath(backupFilepath))
                {
                    DataLinkCustomCIBServiceImpl.log.Error("文件路径无效：" + backupFilepath);
                    return;
                }

                // If a backup with this second's stamp already exists, the file is deleted
                // outright instead of renamed. The definition is still removed, but no fresh
                // backup is made.
                if (File.Exists(backupFilepath))
                {
                    DataLinkCustomCIBServiceImpl.log.Warn("文件备份已存在：" + backupFilepath);

                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        DataLinkCustomCIBServiceImpl.log.Error(ex, "无法删除文件：" + filepath);
                    }
                }
                else
                {
                    try
                    {
                        File.Move(filepath, backupFilepath);
                    }
                    catch (Exception ex)
                    {
                        DataLinkCustomCIBServiceImpl.log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }

            DataLinkCustomCIBServiceImpl.log.Debug("删除完成");
        }
    }

    /// <summary>
    /// Builds a slave-controller definition from the configuration template and a list of
    /// channel-group names, then saves it through DataLinkCustomCIAService.
    /// </summary>
    [AppService(Name = "DataLinkCustomCICService", Type = typeof(IDataLinkCustomCICService))]
    public class DataLinkCustomCICServiceImpl : IDataLinkCustomCICService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkCustomCIAService")]
        public IDataLinkCustomCIAService CIService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void AddCI(JToken param)
        {
            DataLinkCustomCICServiceImpl.log.Debug("添加从站控制器...");

            string name = param.Value<string>("Name");
            // ModuleList in the input holds channel-group names; it is converted to a list of
            // strings below.
            JArray modules = param["ModuleList"] as JArray;

            DataLinkCustomCICServiceImpl.log.Debug("调用配置模块获取自定义从站控制器模板");
            JToken ciJToken = null;
            // The template is captured only inside the Success callback. The null check below
            // reads ciJToken right after Request() returns, so this method relies on the callbacks
            // having run by then. On error, or on a reply that is not a JToken, the variable stays
            // null and nothing is saved.
            ServerClient.CreateRequest("/Config/CI/Custom/GetCITemplate", null).Success((ciObject) =>
            {
                DataLinkCustomCICServiceImpl.log.Debug("配置模块成功获取自定义从站控制器模板");
                ciJToken = ciObject as JToken;
            }).Error((ex) =>
            {
                DataLinkCustomCICServiceImpl.log.Error(ex, "配置模块未能成功获取自定义从站控制器模板");
            }).Request();

            if (ciJToken == null)
            {
                DataLinkCustomCICServiceImpl.log.Error("无法获取自定义从站控制模板");
                DataLinkCustomCICServiceImpl.log.Debug("添加完成");
                return;
            }

            // DeviceTypeName becomes the file name when the definition is saved, so both it and
            // Name take the requested name.
            ciJToken["DeviceTypeName"] = name;
            ciJToken["Name"] = name;

            // With no module names, the template's LOC entries are saved unchanged apart from the
            // two names set above.
            if (modules != null && modules.Count >= 1)
            {
                var diagChannelGroupNames = modules.ToObject<System.Collections.Generic.List<String>>();
                if (diagChannelGroupNames != null && diagChannelGroupNames.Count >= 1)
                {
                    JArray locList = ciJToken["LOCList"] as JArray;
                    // Each LOC entry is processed on its own: its counts start from the template's
                    // values, and every listed group is fetched again for it.
                    foreach (var locJToken in locList)
                    {
                        // Example: a LOC with DOCount 8 and groups A (DOCount 4) and B (DOCount
                        // 16) ends with DOCount 28. The DI, AO and AI counts are summed the same
                        // way.
                        int doCount = locJToken.Value<int>("DOCount");
                        int diCount = locJToken.Value<int>("DICount");
                        int aoCount = locJToken.Value<int>("AOCount");
                        int aiCount = locJToken.Value<int>("AICount");
                        int subModuleNumber = 0;

                        JArray subModules = new JArray();
                        foreach (String groupName in diagChannelGroupNames)
                        {
                            // Null or empty names are skipped and do not use up an order number.
                            if (groupName != null && groupName.Length > 0)
                            {
                                DataLinkCustomCICServiceImpl.log.Debug("调用硬件模块获取从站分组");
                                JToken moduleJToken = null;
                                ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroup", groupName).Success((moduleObject) =>
                                {
                                    DataLinkCustomCICServiceImpl.log.Debug("硬件模块成功获取从站分组");
                                    moduleJToken = moduleObject as JToken;
                                }).Error((ex) =>
                                {
                                    DataLinkCustomCICServiceImpl.log.Error(ex, "硬件模块未能成功获取从站分组");
                                }).Request();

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
                                    // OrderNumber counts only groups that were actually fetched.
                                    // If A fails and B succeeds, B gets 0 rather than 1.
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
                        // When no group resolved, the template's own ModuleList, if any, is kept
                        // instead of being replaced with an empty array.
                        if (subModules.Count > 0)
                        {
                            locJToken["ModuleList"] = subModules;
                        }
                    }
                }
            }

            // Saving backs up and then replaces any existing file with the same DeviceTypeName.
            CIService.AddCI(ciJToken);

            DataLinkCustomCICServiceImpl.log.Debug("添加完成");
        }
    }

    /// <summary>
    /// Creates a device from a saved custom slave-controller definition. It fetches the definition
    /// by name from the hardware configuration endpoint and passes it, together with the caller's
    /// parameters, to the service resolved as DataLinkSlaveDeviceService.
    /// </summary>
    [AppService(Name = "DataLinkCustomCIDService", Type = typeof(IDataLinkCustomCIDService))]
    public class DataLinkCustomCIDServiceImpl : IDataLinkCustomCIDService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService CIAService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the id produced by AddDevice, or null when the definition could not be fetched.
        /// </summary>
        public string AddCustomCIByName(JToken addCIParam, string ciName)
        {
            DataLinkCustomCIDServiceImpl.log.Debug("添加自定义的从站控制器...");

            string id = null;

            DataLinkCustomCIDServiceImpl.log.Debug("调用硬件配置模块获取自定义的从站控制器");
            JToken ciJToken = null;
            // ciJToken is set only inside Success. A failed request, or a reply that is not a
            // JToken, leaves it null and leads to the null return below.
            ServerClient.CreateRequest("/Hardware/CI/Custom/GetCI", ciName).Success((ciObject) =>
            {
                DataLinkCustomCIDServiceImpl.log.Debug("硬件配置模块成功获取自定义的从站控制器");
                ciJToken = ciObject as JToken;
            }).Error((ex) =>
            {
                DataLinkCustomCIDServiceImpl.log.Error(ex, "硬件配置模块未能成功获取自定义的从站控制器");
            }).Request();

            if (ciJToken == null)
            {
                DataLinkCustomCIDServiceImpl.log.Error("无法获取需要添加的自定义的从站控制器");
                DataLinkCustomCIDServiceImpl.log.Debug("添加完成");
                return null;
            }
            else
            {
                id = CIAService.AddDevice(addCIParam, ciJToken);
                DataLinkCustomCIDServiceImpl.log.Debug("添加完成");
                return id;
            }
        }
    }
}
