/*
 * Keeps custom CI slave device definitions as XML files, one per device type, in a folder under
 * the user's documents directory, and converts between those files and JSON using the injected
 * reader and writer. The constructor fixes two paths: the custom device folder, and a template
 * file under the application base directory. Each method that builds a file name from caller input
 * appends ".xml" and checks the path with IsInsideFolder before it touches the disk. Adding,
 * updating and deleting all rename an existing file to a timestamped ".backup" name rather than
 * overwrite it in place. File errors caught inside the try blocks are logged and not rethrown.
 */
namespace PelmeDor.P500.Service.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Xml;
    using PelmeDor.P500.XML;

    [AppService(
        Name = "CustomCIDeviceHardwareService",
        Type = typeof(ICustomCIDeviceHardwareService))]
    public class CustomCIDeviceHardwareServiceImpl : ICustomCIDeviceHardwareService
    {
        /// <summary>
        /// One logger is shared by all instances; every method writes start and end debug lines to
        /// it, so a missing "完成" entry marks a call that threw.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 自定义CI从站设备静态文件所在目录
        /// </summary>
        private String CustomDevicePath;

        /// <summary>
        /// 自定义CI从站设备硬件配置模板文件路径
        /// </summary>
        private String CustomDeviceTemplateFilePath;

        /// <summary>
        /// Turns a loaded XML root node into the JSON view; GetDeviceByName and GetDeviceTemplate
        /// use it.
        /// </summary>
        [AppResource("CI510SlaveDeviceXmlReader")]
        public ICI510SlaveDeviceXmlReader DeviceXmlReader;

        /// <summary>
        /// Builds the XML root node from request JSON; AddDevice and UpdateDevice use it.
        /// </summary>
        [AppResource("CI510SlaveDeviceXmlWriter")]
        public ICI510SlaveDeviceXmlWriter DeviceXmlWriter;

        /// <summary>
        /// Both paths are set once here and never reassigned. The relative parts are written with
        /// backslashes, so they name nested folders on Windows.
        /// </summary>
        public CustomCIDeviceHardwareServiceImpl()
        {
            // 获取当前用户(Windows)的文档目录
            String directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // 拼接出存储目录
            CustomDevicePath = Path.Combine(directoryPath, "Sytavik\\PelmeDor\\P500\\Hardware\\CI\\Custom");

            log.Debug("自定义CI从站设备硬件配置文件目录：" + CustomDevicePath);

            // 获取当前应用程序所在的目录
            String rootPath = AppDomain.CurrentDomain.BaseDirectory;

            // 拼接出模板文件路径
            CustomDeviceTemplateFilePath = Path.Combine(rootPath, "Sytavik\\Data\\P500\\Hardware\\CI\\Custom\\CustomCPUTemplate.xml");

            log.Debug("自定义CI从站设备硬件配置模板文件：" + CustomDeviceTemplateFilePath);
        }

        /// <summary>
        /// Returns the file name, without extension, of each "*.xml" file in the custom folder.
        /// Backups end in ".backup", so the pattern leaves them out. The result is null, never an
        /// empty array, when the folder is missing or holds no XML files.
        /// </summary>
        public JArray GetDeviceList()
        {
            log.Debug("获取CI从站设备名称列表...");

            JArray arrElement = null;

            // 判断目录是否存在
            if (Directory.Exists(CustomDevicePath))
            {
                // 获取目录下的所有硬件配置文件

                string[] filePathArray = Directory.GetFiles(CustomDevicePath, "*.xml");

                // An existing folder with no XML files takes the else branch and only logs a
                // warning.
                if (filePathArray != null
                    && filePathArray.Length != 0)
                {
                    List<String> listDevice = new List<String>();

                    foreach (string filePath in filePathArray)
                    {
                        // 获取文件名
                        string fileName = Path.GetFileNameWithoutExtension(filePath);

                        if (fileName != null
                            && fileName.Length > 0)
                        {
                            listDevice.Add(fileName);
                        }
                    }

                    // Names that come out empty are skipped, so the list can end up empty even
                    // when files exist.
                    if (listDevice.Count > 0)
                    {
                        arrElement = JArray.FromObject(listDevice);
                    }
                }
                else
                {
                    log.Warn("无法获取任何CI从站设备名称");
                }
            }
            else
            {
                log.Warn("CI从站设备存储目录不存在：" + CustomDevicePath);
            }

            log.Debug("获取完成");

            // Callers must handle null instead of an empty array.
            if (arrElement != null && arrElement.Count > 0)
            {
                return arrElement;
            }

            return null;
        }

        /// <summary>
        /// Loads "&lt;param&gt;.xml" from the custom folder and returns the reader's JSON view of
        /// its root. It returns null when the name resolves outside the folder, when the file is
        /// absent, or when parsing fails.
        /// </summary>
        public JToken GetDeviceByName(String param)
        {
            log.Debug("根据名称获取CI从站设备...");

            JToken elemement = null;

            // 拼出文件名
            String fileName = param + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // 判断文件是否存在
            if (IsInsideFolder(CustomDevicePath, filePath) && File.Exists(filePath))
            {
                // 创建XML文档
                XmlDocument document = new XmlDocument();

                // Malformed XML or a failure in the reader is caught here, so the caller only sees
                // null.
                try
                {
                    // 加载硬件配置文件
                    document.Load(filePath);

                    // 获取根节点
                    XmlNode nodeRoot = document.DocumentElement;

                    // The reader is called only when a root element exists.
                    if (nodeRoot != null)
                    {
                        // 将XML节点解析成JSON
                        elemement = DeviceXmlReader.ToView(nodeRoot);
                    }
                }
                catch (Exception e)
                {
                    log.Error(e, "CI从站设备硬件配置文件不合法：" + filePath);
                }
            }
            else
            {
                log.Error("CI从站设备不存在：" + param);
            }

            log.Debug("获取完成");

            return elemement;
        }

        /// <summary>
        /// The file name comes from the "DeviceType" field, not from "Name", so a device type maps
        /// to exactly one file. An existing file of that type is renamed to a backup before the new
        /// one is written. param must not be null, because Value is called on it directly.
        /// </summary>
        public void AddDevice(JToken param)
        {
            log.Debug("添加CI从站设备...");

            String deviceType = param.Value<string>("DeviceType");

            // 判断目录是否存在
            if (!Directory.Exists(CustomDevicePath))
            {
                // 自动创建目录

                try
                {
                    // If creation fails, the error is only logged; the save further down then
                    // fails as well and logs its own error.
                    Directory.CreateDirectory(CustomDevicePath);
                }
                catch (Exception e)
                {
                    log.Error(e, "无法创建目录：" + CustomDevicePath);
                }
            }

            // 拼出文件名
            String fileName = deviceType + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // Rejects a DeviceType whose resolved path leaves the custom folder, such as one that
            // starts with "..\", before any rename or write.
            if (!IsInsideFolder(CustomDevicePath, filePath))
            {
                log.Error("CI从站设备名称不合法：" + deviceType);
                return;
            }

            // 判断文件是否存在
            if (File.Exists(filePath))
            {
                // 将当前的文件进行备份

                DateTime dateTime = DateTime.Now;

                // The backup name is "<DeviceType>_<yyyyMMddHHmmss>.backup". For example, "CI_A"
                // becomes "CI_A_" followed by 14 digits of local time. Because the stamp only has
                // one-second precision, two saves within the same second produce the same backup
                // name.
                StringBuilder stringBuilder = new StringBuilder(deviceType);
                stringBuilder.Append("_");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");

                // 拼出备份文件名
                String backupFileName = stringBuilder.ToString();

                // 拼出备份文件路径
                String backupFilePath = Path.Combine(CustomDevicePath, backupFileName);

                // 判断备份文件是否已存在

                if (File.Exists(backupFilePath))
                {
                    // When the backup name is already taken, the current file is not moved and is
                    // overwritten by the save below.
                    log.Warn("文件备份已存在：" + backupFilePath);
                }
                else
                {
                    try
                    {
                        // 将原文件改名，进行备份
                        File.Move(filePath, backupFilePath);
                    }
                    catch (Exception e)
                    {
                        // A failed rename is only logged; the save below still writes to the
                        // original path.
                        log.Error(e, "无法备份文件：" + filePath);
                    }
                }
            }

            // 将JSON渲染成XML配置文件，并覆盖原文件
            XmlDocument document = new XmlDocument();

            XmlDeclaration decl = document.CreateXmlDeclaration("1.0", "UTF-8", null);

            // A null parent tells the writer to build the root from param alone.
            XmlNode nodeRoot = DeviceXmlWriter.ToNode(document, null, param);

            // If the writer returns null, nothing is appended and the saved document has no root
            // element.
            if (nodeRoot != null)
            {
                _ = document.AppendChild(nodeRoot);
            }

            // A save failure is logged and the method still returns normally, so the caller cannot
            // tell whether the write happened.
            try
            {
                // 保存文件
                document.Save(filePath);
            }
            catch (Exception e)
            {
                log.Error(e, "无法保存文件：" + filePath);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// Follows the same steps as AddDevice. The path depends only on "DeviceType", so updating
        /// a type that has no file simply creates it.
        /// </summary>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改CI从站设备...");

            String deviceType = param.Value<string>("DeviceType");

            // 判断目录是否存在
            if (!Directory.Exists(CustomDevicePath))
            {
                // 自动创建目录

                try
                {
                    // Creating the folder here lets the save below succeed the first time a device
                    // is written.
                    Directory.CreateDirectory(CustomDevicePath);
                }
                catch (Exception e)
                {
                    log.Error(e, "无法创建目录：" + CustomDevicePath);
                }
            }

            // 拼出文件名
            String fileName = deviceType + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // The path is checked before the backup step, so a rejected name never renames or
            // writes anything.
            if (!IsInsideFolder(CustomDevicePath, filePath))
            {
                log.Error("CI从站设备名称不合法：" + deviceType);
                return;
            }

            // 判断文件是否已存在
            if (File.Exists(filePath))
            {
                // 将当前的文件进行备份

                DateTime dateTime = DateTime.Now;

                // Uses the same 14-digit second-resolution stamp as AddDevice, so an add followed
                // by an update in the same second collide on the backup name.
                StringBuilder stringBuilder = new StringBuilder(deviceType);
                stringBuilder.Append("_");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");

                // 拼出备份文件名
                String backupFileName = stringBuilder.ToString();

                // 拼出备份文件路径
                String backupFilePath = Path.Combine(CustomDevicePath, backupFileName);

                // 判断备份文件是否已存在

                if (File.Exists(backupFilePath))
                {
                    // The existing file stays in place and is overwritten by the save.
                    log.Warn("文件备份已存在：" + backupFilePath);
                }
                else
                {
                    try
                    {
                        // 将原文件改名，进行备份
                        File.Move(filePath, backupFilePath);
                    }
                    catch (Exception e)
                    {
                        // The save still runs after a failed backup.
                        log.Error(e, "无法备份文件：" + filePath);
                    }
                }
            }

            // 将JSON渲染成XML配置文件，并覆盖原文件
            XmlDocument document = new XmlDocument();

            XmlDeclaration decl = document.CreateXmlDeclaration("1.0", "UTF-8", null);

            // The writer receives the whole request token, including "DeviceType".
            XmlNode nodeRoot = DeviceXmlWriter.ToNode(document, null, param);

            if (nodeRoot != null)
            {
                _ = document.AppendChild(nodeRoot);
            }

            // Save errors are logged only.
            try
            {
                // 保存文件
                document.Save(filePath);
            }
            catch (Exception e)
            {
                log.Error(e, "无法保存文件：" + filePath);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// Deletes a device by renaming "&lt;param&gt;.xml" to a timestamped backup, so the file
        /// drops out of GetDeviceList but its contents stay on disk. A name outside the folder, or
        /// one with no file, does nothing beyond the debug logs.
        /// </summary>
        public void DeleteDevice(String param)
        {
            log.Debug("删除CI从站设备...");

            // 拼出文件名
            String fileName = param + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // 判断硬件配置文件是否存在
            if (IsInsideFolder(CustomDevicePath, filePath) && File.Exists(filePath))
            {
                // The stamp makes the backup name unique per second, so repeated deletes of the
                // same name usually keep separate copies.
                DateTime dateTime = DateTime.Now;

                StringBuilder stringBuilder = new StringBuilder(param);
                stringBuilder.Append("_");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");

                // 拼出备份文件名
                String backupFileName = stringBuilder.ToString();

                // 拼出备份文件路径
                String backupFilePath = Path.Combine(CustomDevicePath, backupFileName);
                // When the backup name is already taken, the file is removed outright instead of
                // being kept.
                if (File.Exists(backupFilePath))
                {
                    log.Warn("文件备份已存在：" + backupFilePath);

                    // A failed delete is logged, and the file stays listed.
                    try
                    {
                        // 将原文件进行删除
                        File.Delete(filePath);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法删除文件：" + filePath);
                    }
                }
                else
                {
                    // The usual path: the rename both removes the device and keeps its contents.
                    try
                    {
                        // 将原文件改名，进行备份
                        File.Move(filePath, backupFilePath);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法备份文件：" + filePath);
                    }
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// Reports whether a device file with this name already exists. As a side effect it creates
        /// the custom folder when missing.
        /// </summary>
        public Boolean CheckRepeat(String param)
        {
            log.Debug("检查CI从站设备名称是否重复...");

            Boolean hasRepeat = false;

            // 判断目录是否存在
            if (!Directory.Exists(CustomDevicePath))
            {
                // 自动创建目录

                try
                {
                    Directory.CreateDirectory(CustomDevicePath);
                }
                catch (Exception e)
                {
                    log.Error(e, "无法创建目录：" + CustomDevicePath);
                }
            }

            // 拼出文件名
            String fileName = param + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // A name that resolves outside the folder counts as not repeated, so false alone does
            // not mean the name is usable.
            hasRepeat = IsInsideFolder(CustomDevicePath, filePath) && File.Exists(filePath);

            log.Debug("检查完成");

            return hasRepeat;
        }

        /// <summary>
        /// Returns the JSON view of the template file's root. Load is not wrapped in try, so a
        /// malformed template throws to the caller, while a missing file yields null.
        /// </summary>
        public JToken GetDeviceTemplate()
        {
            log.Debug("获取CI从站设备模板...");

            JToken element = null;

            // 判断文件是否存在
            if (File.Exists(CustomDeviceTemplateFilePath))
            {
                // 创建XML文档
                XmlDocument document = new XmlDocument();

                // 加载未配置的模板文件
                document.Load(CustomDeviceTemplateFilePath);

                // 获取根节点
                XmlNode nodeRoot = document.DocumentElement;

                // The reader is called only when a root element exists; without one the result
                // stays null.
                if (nodeRoot != null)
                {
                    // 将XML节点解析成JSON
                    element = DeviceXmlReader.ToView(nodeRoot);
                }
                else
                {
                    // The result stays null and the error is logged.
                    log.Error("无法获取CI从站设备节点");
                }
            }
            else
            {
                log.Error("无法获取CI从站设备模板文件：" + CustomDeviceTemplateFilePath);
            }

            log.Debug("获取完成");

            return element;
        }

        /// <summary>
        /// Returns the "name" attribute of each child element under the root's LOC element,
        /// skipping ARG elements. For example, a LOC containing ARG, G name="A" and G name="B"
        /// gives ["A","B"]. The result is null when the file is missing or outside the folder, when
        /// nothing qualifies, or when parsing fails.
        /// </summary>
        public JArray GetModuleList(String param)
        {
            log.Debug("获取CI从站设备的本地通道控制器的通道分组列表...");

            JArray arrElement = null;

            // 拼出文件名
            String fileName = param + ".xml";

            // 拼出文件路径
            String filePath = Path.Combine(CustomDevicePath, fileName);

            // 判断文件是否存在
            if (IsInsideFolder(CustomDevicePath, filePath) && File.Exists(filePath))
            {
                // 创建XML文档
                XmlDocument document = new XmlDocument();

                try
                {
                    // 加载硬件配置文件
                    document.Load(filePath);

                    // 选取LOC节点下的所有节点
                    XmlNodeList nodeList = document.DocumentElement.SelectNodes("LOC/*");

                    if (nodeList != null && nodeList.Count > 0)
                    {
                        List<String> list = new List<String>();

                        foreach (XmlNode node in nodeList)
                        {
                            String nodeName = node.Name;

                            if (nodeName != null && nodeName.Length > 0)
                            {
                                // ARG holds parameters; every other element name is treated as a
                                // group.
                                if (nodeName != "ARG")
                                {
                                    // 不是参数节点，就是分组

                                    XmlAttribute xmlAttribute = node.Attributes["name"];

                                    if (xmlAttribute != null)
                                    {
                                        String groupName = xmlAttribute.Value;

                                        // Groups without a name attribute, or with an empty one,
                                        // are skipped. Duplicate names are kept in order.
                                        if (groupName != null && groupName.Length > 0)
                                        {
                                            list.Add(groupName);
                                        }
                                    }
                                }
                            }
                        }

                        // The result is null, not an empty array, when no group qualifies.
                        if (list.Count > 0)
                        {
                            arrElement = JArray.FromObject(list);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error(e, "CI从站设备的硬件配置文件不合法：" + filePath);
                }
            }
            else
            {
                log.Error("CI从站设备的不存在：" + param);
            }

            log.Debug("获取完成");

            return arrElement;
        }

        /// <summary>
        /// Returns true only when filePath resolves to a location under folder. Both paths are made
        /// absolute and compared as prefixes, ignoring case. For example, with folder
        /// "C:\D\Custom", the name "..\x" resolves to "C:\D\x.xml" and fails the test.
        /// </summary>
        private static Boolean IsInsideFolder(String folder, String filePath)
        {
            try
            {
                // Ends the folder path with exactly one separator, so that a sibling such as
                // "C:\D\Custom2\x.xml" does not match the prefix "C:\D\Custom".
                String folderPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The ordinal, case-insensitive comparison treats paths that differ only in letter
                // case as the same folder.
                return Path.GetFullPath(filePath).StartsWith(folderPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that GetFullPath cannot resolve, for example one with invalid characters,
                // counts as outside.
                return false;
            }
        }
    }
}
