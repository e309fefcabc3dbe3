/*
 * Imports each GSDML-*.xml file in the configured root folder into the project store. For each
 * file it asks the hardware module, through the event server client, for the parsed file as JSON.
 * It then stamps the bare file name onto that JSON under "Name" and passes it to the file service.
 * A missing root folder is created first, and if that fails the run ends without importing
 * anything. A failure on one file is logged and skipped, so the remaining files still load.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.Common.GSD.Project.Service;
using System.IO;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Builder.Impl
{
    [AppService(Name = "Project.GSDDC", Type = typeof(IGSDDC))]
    public class GSDDCImpl : IGSDDC
    {
        #region 资源

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.GSDRootPath")]
        public String GSDRootPath;

        [AppResource("Project.DataLinkGSDFileBAService")]
        public IDataLinkGSDFileBAService FileService;

        #endregion



        #region 构建GSD数据库目录

        /// <summary>
        /// 为项目反编译GSD文件
        /// </summary>
        public void Decompile()
        {
            log.Debug("项目的GSD文件反编译...");
            if (!Directory.Exists(GSDRootPath))
            {
                try
                {
                    Directory.CreateDirectory(GSDRootPath);
                }
                catch (Exception ea)
                {
                    log.Error(ea, "无法创建项目的GSD文件存储根路径");
                    log.Debug("反编译完成");
                    return;
                }
            }

            // Matches only the top level of the root folder; an empty folder leaves the loop unrun
            // and nothing is added.
            String[] fileArray = Directory.GetFiles(GSDRootPath, "GSDML-*.xml");
            if (fileArray != null && fileArray.Length > 0)
            {
                foreach (var filePath in fileArray)
                {
                    log.Debug("调用硬件配置模块获取GSD文件");
                    JToken fileJToken = null;
                    ServerClient.CreateRequest("/Hardware/GSD/GetFile", filePath)
                    .Success(delegate (Object fileObject)
                    {
                        log.Debug("硬件配置模块成功获取GSD文件");
                        fileJToken = fileObject as JToken;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "硬件配置模块未能成功获取GSD文件");
                    })
                    .Request();
                    // This check only sees a result that the Success callback wrote before
                    // Request() returned. It stays null on error or when the reply is not a
                    // JToken, and that file is then skipped.
                    if (fileJToken == null)
                    {
                        continue;
                    }
                    // Example: a path ending in \GSDML-Example.xml yields Name =
                    // "GSDML-Example.xml", with the folder stripped.
                    String fileName = Path.GetFileName(filePath);
                    fileJToken["Name"] = fileName;
                    try
                    {
                        FileService.AddFile(fileJToken);
                    }
                    catch (Exception ea)
                    {
                        log.Error(ea, "项目的GSD文件添加失败");
                    }
                }
            }
            log.Debug("反编译完成");
        }

        #endregion



        #region 日志

        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
