/*
 * Saves an edited custom controller device as an XML file under CustomCPUPath, named after its
 * DeviceType. UpdateCPU rejects names whose path would leave the folder and renames any existing
 * file of that name to a timestamped .backup copy. It then builds the document from CPUXmlWriter's
 * node and writes it to the .xml path. Errors while creating the folder, backing up or saving are
 * caught and logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Xml;
using PelmeDor.P500.Service;
using PelmeDor.P500.XML;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义控制器设备业务服务数据传输服务
    /// </summary>
    [AppService(Name = "TransportCustomCPUAService", Type = typeof(ITransportCustomCPUAService))]

    public class TransportCustomCPUAServiceImpl : ITransportCustomCPUAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 自定义控制器设备存放路径
        /// </summary>

        [AppResource("CustomCPUPath")]
        public string CustomCPUPath;
        /// <summary>
        /// 控制器设备XML写入类
        /// </summary>

        [AppResource("CPUXmlWriter")]
        public ICPUXmlWriter CPUXmlWriter;
        /// <summary>
        /// 修改自定义的控制器设备
        /// </summary>
        /// <param name="param">修改控制器设备参数</param>
        public void UpdateCPU(JToken param)
        {
            log.Debug("修改自定义控制器设备...");
            // The file name is taken from DeviceType rather than Name.
            string deviceType = param.Value<string>("DeviceType");
            // Folder creation is best effort: a failure is logged, and the later save is caught
            // and logged if it fails too.
            if (!Directory.Exists(CustomCPUPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomCPUPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + CustomCPUPath);
                }
            }
            string filename = deviceType + ".xml";
            string filepath = Path.Combine(CustomCPUPath, filename);
            // A DeviceType such as "..\x", or an absolute path, resolves outside CustomCPUPath and
            // ends the call without writing.
            if (!IsInsideFolder(CustomCPUPath, filepath))
            {
                log.Error("无效的控制器设备名称：" + deviceType);
                return;
            }
            if (File.Exists(filepath))
            {
                DateTime now = DateTime.Now;
                StringBuilder newFileName = new StringBuilder(deviceType);
                newFileName.Append("_");
                newFileName.Append(now.ToString("yyyyMMddHHmmss"));
                // Backup names have second resolution: DeviceType D1 gives D1_ plus fourteen
                // digits of local time plus .backup.
                newFileName.Append(".backup");
                string newFileNameString = newFileName.ToString();
                string newFilePath = Path.Combine(CustomCPUPath, newFileNameString);
                if (!IsInsideFolder(CustomCPUPath, newFilePath))
                {
                    log.Error("无效的控制器设备名称：" + deviceType);
                    return;
                }
                // A backup from the same second already exists, so the current file is left in
                // place and then overwritten by the save.
                if (File.Exists(newFilePath))
                {
                    log.Warn("文件备份已存在：" + newFilePath);
                }
                else
                {
                    try
                    {
                        // Renaming frees the .xml path for a fresh file; if the move fails, the
                        // save overwrites the old file.
                        File.Move(filepath, newFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份文件：" + filepath);
                    }
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // Unlike the channel controller files, there is no Root_Node wrapper: the device node
            // becomes the document element.
            var cpuNode = CPUXmlWriter.ToNode(doc, null, param);
            if (cpuNode != null)
            {
                doc.AppendChild(cpuNode);
            }
            try
            {
                doc.Save(filepath);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法保存文件：" + filepath);
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // An empty folder means the current directory. The appended separator keeps a
                // sibling folder that shares the prefix from matching, and any exception counts as
                // outside.
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
