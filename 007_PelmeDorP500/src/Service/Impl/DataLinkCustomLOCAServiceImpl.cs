/*
 * Writes a custom channel controller to an XML file inside CustomLOCPath, named after its
 * LOCTypeName. AddLOC rejects names that would resolve outside that folder and renames any
 * existing file of the same name to a timestamped .backup copy. It then has LOCXmlWriter turn the
 * JSON into a node under a Root_Node element and saves the document to the .xml path. Failures to
 * create the folder, back up or save are caught and logged.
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
    /// 自定义通道控制器业务服务数据链接服务
    /// </summary>
    [AppService(Name = "DataLinkCustomLOCAService", Type = typeof(IDataLinkCustomLOCAService))]

    public class DataLinkCustomLOCAServiceImpl : IDataLinkCustomLOCAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 自定义通道控制器存放路径
        /// </summary>

        [AppResource("CustomLOCPath")]
        public string CustomLOCPath;
        /// <summary>
        /// 通道控制器XML写入类
        /// </summary>

        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter;
        /// <summary>
        /// 添加自定义的通道控制器
        /// </summary>
        /// <param name="param">添加通道控制器参数</param>
        public void AddLOC(JToken param)
        {
            log.Debug("添加自定义通道控制器...");
            // LOCTypeName, not Name, gives the file name; DataLinkCustomLOCCServiceImpl sets this
            // key on its template before calling here.
            string locName = param.Value<string>("LOCTypeName");
            if (!Directory.Exists(CustomLOCPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomLOCPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + CustomLOCPath);
                }
            }
            string filename = locName + ".xml";
            string filepath = Path.Combine(CustomLOCPath, filename);
            if (!IsInsideFolder(CustomLOCPath, filepath))
            {
                log.Error("无效的通道控制器名称：" + locName);
                return;
            }
            if (File.Exists(filepath))
            {
                DateTime now = DateTime.Now;
                StringBuilder newFileName = new StringBuilder(locName);
                newFileName.Append("_");
                // The backup name has second resolution: LOC1 becomes LOC1_ followed by fourteen
                // digits of local time and .backup, which no longer ends in .xml.
                newFileName.Append(now.ToString("yyyyMMddHHmmss"));
                newFileName.Append(".backup");
                string newFileNameString = newFileName.ToString();
                string newFilePath = Path.Combine(CustomLOCPath, newFileNameString);
                if (!IsInsideFolder(CustomLOCPath, newFilePath))
                {
                    log.Error("无效的通道控制器名称：" + locName);
                    return;
                }
                // Two saves of one name within the same second reach this branch: the old file is
                // not moved and is overwritten by the save below.
                if (File.Exists(newFilePath))
                {
                    log.Warn("文件备份已存在：" + newFilePath);
                }
                else
                {
                    try
                    {
                        // Moving rather than copying clears the .xml path; if the move fails, the
                        // save below overwrites the old file.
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
            // The controller node is wrapped in Root_Node; if the writer returns null, an empty
            // Root_Node is saved.
            XmlNode root = doc.CreateElement("Root_Node");
            var locNode = LOCXmlWriter.ToNode(doc, null, param);
            if (locNode != null)
            {
                root.AppendChild(locNode);
            }
            doc.AppendChild(root);
            try
            {
                doc.Save(filepath);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法保存文件：" + filepath);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // An empty folder means the current directory. The separator is appended so that a
                // sibling folder sharing the prefix does not match, and any exception counts as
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
