/*
 * Handles custom controller (CPU) definitions kept as <name>.xml files under the directory from
 * the CustomCPUPath resource, plus helpers that turn a saved definition into live configuration.
 * DataLinkCustomCPUAServiceImpl writes a definition through the CPU XML writer, backing up any
 * existing file of the same name. The check service tests whether that file exists, and
 * DataLinkCustomCPUBServiceImpl removes it by renaming it to a timestamped backup. The D service
 * fetches a saved definition by name and hands it to the CPU service to create a controller. The F
 * service fetches one and adds only its first LOC entry under a given parent. Each file operation
 * first confirms that the path resolves inside the base directory.
 */
namespace PelmeDor.P500.Service.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using PelmeDor.P500.XML;

    [AppService(Name = "DataLinkCustomCPUFService", Type = typeof(IDataLinkCustomCPUFService))]
    public class DataLinkCustomCPUFServiceImpl : IDataLinkCustomCPUFService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkLOCAService")]
        public IDataLinkLOCAService LOCAService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads CPUName and ParentId from param, fetches that saved controller definition, and
        /// adds the first entry of its LOCList under ParentId through the LOC service. Any further
        /// LOC entries are ignored.
        /// </summary>
        public void AddCustomCPUIOByName(JToken param)
        {
            DataLinkCustomCPUFServiceImpl.log.Debug("添加CPU IO...");

            string name = param.Value<string>("CPUName");
            string parentId = param.Value<string>("ParentId");

            DataLinkCustomCPUFServiceImpl.log.Debug("调用硬件配置模块获取自定义控制器设备");
            JToken cpuJToken = null;
            // cpuJToken is set only inside Success and is read right after Request(). On error, or
            // on a reply that is not a JToken, it stays null and nothing is added; the only record
            // is the callback's log line.
            ServerClient.CreateRequest("/Hardware/CPU/Custom/GetCPU", name).Success((cpuObject) =>
            {
                DataLinkCustomCPUFServiceImpl.log.Debug("硬件配置模块成功获取自定义控制器设备");
                cpuJToken = cpuObject as JToken;
            }).Error((ex) =>
            {
                DataLinkCustomCPUFServiceImpl.log.Error(ex, "硬件配置模块未能成功获取自定义控制器设备");
            }).Request();

            if (cpuJToken != null)
            {
                JArray locList = cpuJToken["LOCList"] as JArray;
                // A definition with no LOCList array, or an empty one, is skipped without an
                // error.
                if (locList != null && locList.Count > 0)
                {
                    // The first argument to AddLOC carries only ParentId. The LOC data itself is
                    // passed as the second argument, taken directly from the fetched definition.
                    JToken addLOCJToken = new JObject();
                    addLOCJToken["ParentId"] = parentId;
                    JArray modules = locList[0]["ModuleList"] as JArray;

                    LOCAService.AddLOC(addLOCJToken, locList[0]);
                }
            }

            DataLinkCustomCPUFServiceImpl.log.Debug("添加完成");
        }
    }

    [AppService(Name = "DataLinkCustomCPUDService", Type = typeof(IDataLinkCustomCPUDService))]
    public class DataLinkCustomCPUDServiceImpl : IDataLinkCustomCPUDService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fetches the saved controller definition named by param and creates a controller from it
        /// through the service resolved as DataLinkCPUAService. Returns that service's id, or null
        /// if the definition could not be fetched.
        /// </summary>
        public string AddCustomCPUByName(string param)
        {
            DataLinkCustomCPUDServiceImpl.log.Debug("添加自定义控制器设备...");

            string id = null;

            DataLinkCustomCPUDServiceImpl.log.Debug("调用硬件配置模块获取自定义控制器设备");
            JToken cpuJToken = null;
            // As in the other fetch helpers, the result is captured only in Success; a failed
            // request leaves cpuJToken null and leads to the null return.
            ServerClient.CreateRequest("/Hardware/CPU/Custom/GetCPU", param).Success((cpuObject) =>
            {
                DataLinkCustomCPUDServiceImpl.log.Debug("硬件配置模块成功获取自定义控制器设备");
                cpuJToken = cpuObject as JToken;
            }).Error((ex) =>
            {
                DataLinkCustomCPUDServiceImpl.log.Error(ex, "硬件配置模块未能成功获取自定义控制器设备");
            }).Request();

            if (cpuJToken == null)
            {
                DataLinkCustomCPUDServiceImpl.log.Error("无法获取需要添加的控制器设备");
                DataLinkCustomCPUDServiceImpl.log.Debug("添加完成");
                return null;
            }
            else
            {
                id = CPUService.AddCPU(cpuJToken);
                DataLinkCustomCPUDServiceImpl.log.Debug("添加完成");
                return id;
            }
        }
    }

    /// <summary>
    /// Removes a custom controller definition by renaming &lt;name&gt;.xml to
    /// &lt;name&gt;_&lt;yyyyMMddHHmmss&gt;.backup in CustomCPUPath.
    /// </summary>
    [AppService(Name = "DataLinkCustomCPUBService", Type = typeof(IDataLinkCustomCPUBService))]
    public class DataLinkCustomCPUBServiceImpl : IDataLinkCustomCPUBService
    {
        ///<summary>
        /// (自定义的控制器设备文件保存路径)
        ///</summary>
        [AppResource("CustomCPUPath")]
        public string CustomCPUPath;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Applies the same containment test as the slave-controller services, but against
        /// CustomCPUPath. The base is made absolute, given exactly one trailing separator, and
        /// compared case-insensitively as a prefix of the candidate's full path. Any resolution
        /// error gives false.
        /// </summary>
        private bool IsUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(CustomCPUPath) ? "." : CustomCPUPath);
                basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing file leaves nothing to do. Unlike the add and check services, this method
        /// never creates the directory.
        /// </summary>
        public void DeleteCPU(string param)
        {
            DataLinkCustomCPUBServiceImpl.log.Debug("删除自定义控制器设备...");

            string fileName = param + ".xml";
            string filepath = Path.Combine(CustomCPUPath, fileName);

            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCPUBServiceImpl.log.Error("文件路径无效：" + filepath);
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
                string backupFilepath = Path.Combine(CustomCPUPath, backupFileName);

                // The backup name is checked separately because it is built from param as well, so
                // it must also resolve inside the base directory.
                if (!IsUnderBasePath(backupFilepath))
                {
                    DataLinkCustomCPUBServiceImpl.log.Error("文件路径无效：" + backupFilepath);
                    return;
                }

                // If a backup with the same one-second stamp already exists, the file is deleted
                // without making a new backup.
                if (File.Exists(backupFilepath))
                {
                    DataLinkCustomCPUBServiceImpl.log.Warn("文件备份已存在：" + backupFilepath);

                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        DataLinkCustomCPUBServiceImpl.log.Error(ex, "无法删除文件：" + filepath);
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
                        DataLinkCustomCPUBServiceImpl.log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }

            DataLinkCustomCPUBServiceImpl.log.Debug("删除完成");
        }
    }

    /// <summary>
    /// Reports whether a controller name is taken by testing for &lt;name&gt;.xml, the file name
    /// DataLinkCustomCPUAServiceImpl writes from the definition's Name.
    /// </summary>
    [AppService(Name = "DataLinkCustomCPUCheckService", Type = typeof(IDataLinkCustomCPUCheckService))]
    public class DataLinkCustomCPUCheckServiceImpl : IDataLinkCustomCPUCheckService
    {
        ///<summary>
        /// (自定义的控制器设备文件保存路径)
        ///</summary>
        [AppResource("CustomCPUPath")]
        public string CustomCPUPath;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private bool IsUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(CustomCPUPath) ? "." : CustomCPUPath);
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
            DataLinkCustomCPUCheckServiceImpl.log.Debug("检查控制器设备名称是否重复...");
            bool flag = false;

            // Creates the directory when it is missing. A failure is only logged, and File.Exists
            // then reports false.
            if (!Directory.Exists(CustomCPUPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCPUPath);
                }
                catch (Exception ex)
                {
                    DataLinkCustomCPUCheckServiceImpl.log.Error(ex, "无法创建目录：" + CustomCPUPath);
                }
            }

            string fileName = param + ".xml";
            string filepath = Path.Combine(CustomCPUPath, fileName);
            // Names that resolve outside the base directory return false, which is the same result
            // as an unused name.
            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCPUCheckServiceImpl.log.Error("文件路径无效：" + filepath);
                return false;
            }
            flag = File.Exists(filepath);

            DataLinkCustomCPUCheckServiceImpl.log.Debug("检查完成");

            return flag;

        }
    }

    /// <summary>
    /// Saves a controller definition as &lt;Name&gt;.xml. The file is keyed on Name here, whereas
    /// the slave-controller writer keys it on DeviceTypeName.
    /// </summary>
    [AppService(Name = "DataLinkCustomCPUAService", Type = typeof(IDataLinkCustomCPUAService))]
    public class DataLinkCustomCPUAServiceImpl : IDataLinkCustomCPUAService
    {
        ///<summary>
        /// (自定义的控制器设备文件保存路径)
        ///</summary>
        [AppResource("CustomCPUPath")]
        public string CustomCPUPath;

        [AppResource("CPUXmlWriter")]
        public ICPUXmlWriter CPUXmlWriter;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private bool IsUnderBasePath(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(CustomCPUPath) ? "." : CustomCPUPath);
                basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void AddCPU(JToken param)
        {
            DataLinkCustomCPUAServiceImpl.log.Debug("添加自定义控制器设备...");

            // Name chooses the file, so saving the same Name again replaces the earlier file after
            // moving it aside.
            string name = param.Value<string>("Name");

            if (!Directory.Exists(CustomCPUPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCPUPath);
                }
                catch (Exception ex)
                {
                    DataLinkCustomCPUAServiceImpl.log.Error(ex, "无法创建目录：" + CustomCPUPath);
                }
            }

            string fileName = name + ".xml";
            string filepath = Path.Combine(CustomCPUPath, fileName);

            if (!IsUnderBasePath(filepath))
            {
                DataLinkCustomCPUAServiceImpl.log.Error("文件路径无效：" + filepath);
                return;
            }

            // The backup name adds an underscore, a 14-digit local timestamp and ".backup". If
            // that backup already exists, the current file stays in place and the save below
            // writes over it.
            if (File.Exists(filepath))
            {
                DateTime now = System.DateTime.Now;
                StringBuilder sb = new StringBuilder(name);
                sb.Append("_");
                sb.Append(now.ToString("yyyyMMddHHmmss"));
                sb.Append(".backup");
                string backupFileName = sb.ToString();
                string backupFilepath = Path.Combine(CustomCPUPath, backupFileName);

                if (!IsUnderBasePath(backupFilepath))
                {
                    DataLinkCustomCPUAServiceImpl.log.Error("文件路径无效：" + backupFilepath);
                    return;
                }

                if (File.Exists(backupFilepath))
                {
                    DataLinkCustomCPUAServiceImpl.log.Warn("文件备份已存在：" + backupFilepath);
                }
                else
                {
                    try
                    {
                        File.Move(filepath, backupFilepath);
                    }
                    catch (Exception ex)
                    {
                        DataLinkCustomCPUAServiceImpl.log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }

            // The writer's node becomes the document root directly, with no Root_Node wrapper like
            // the one used for slave-controller files. A null node leaves the document without any
            // element.
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode xmlCINode = CPUXmlWriter.ToNode(doc, null, param);

            if (xmlCINode != null)
            {
                doc.AppendChild(xmlCINode);
            }

            // Save failures are logged and not rethrown, so the method returns normally.
            try
            {
                doc.Save(filepath);
            }
            catch (Exception ex)
            {
                DataLinkCustomCPUAServiceImpl.log.Error(ex, "无法保存文件：" + filepath);
            }

            DataLinkCustomCPUAServiceImpl.log.Debug("添加完成");
        }
    }
}
