/*
 * Works out the GSD directory under the configured resource path and lists the GSDML files in it.
 * Both methods derive the same directory from ResourcePath, IsSimulation and ProductFamily.
 * GetFileList only reads that directory and returns bare file names, while GetGSDRootPath returns
 * the path and creates the directory if it is missing. With no ResourcePath, both return null.
 */
using Mimevan.Tools.App.Local;
using System.Collections.Generic;
using System.IO;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD文件配置服务
    /// </summary>
    [AppService(Name = "Project.GSDFileConfigService", Type = typeof(IGSDFileConfigService))]
    public class GSDFileConfigServiceImpl : IGSDFileConfigService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源文件路径
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;

        /// <summary>
        /// 离线模式
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        /// <summary>
        /// 产品系列
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        /// <summary>
        /// 获取文件列表
        /// </summary>
        public JArray GetFileList()
        {
            log.Debug("获取需要添加的GSD文件列表...");

            JArray fileJArray = null;

            // The do/while(false) block runs once, and each break jumps straight to the final log
            // and return.
            do
            {
                if (string.IsNullOrEmpty(ResourcePath))
                {
                    break;
                }

                // The path built here must stay the same as the one in GetGSDRootPath. For
                // example, with simulation on and family "X", it is
                // ResourcePath\Sytavik\Simulation\X\GSD.
                string sytavikDirectory = Path.Combine(ResourcePath, "Sytavik");
                string simulationDirectory = sytavikDirectory;

                if (IsSimulation)
                {
                    simulationDirectory = Path.Combine(sytavikDirectory, "Simulation");
                }

                string gsdItemsDirectory = simulationDirectory;

                // With no ProductFamily the family folder is named GSD, so the files sit under
                // ...\GSD\GSD.
                if (string.IsNullOrEmpty(ProductFamily))
                {
                    gsdItemsDirectory = Path.Combine(simulationDirectory, "GSD");
                }
                else
                {
                    gsdItemsDirectory = Path.Combine(simulationDirectory, ProductFamily);
                }

                string gsdDirectory = Path.Combine(gsdItemsDirectory, "GSD");

                // A missing directory is not created here, and the method returns null, unlike
                // GetGSDRootPath.
                if (Directory.Exists(gsdDirectory))
                {
                    // Only files matching GSDML-*.xml directly in this directory are listed, not
                    // those in subdirectories.
                    string[] filePaths = Directory.GetFiles(gsdDirectory, "GSDML-*.xml");

                    if (filePaths == null || filePaths.Length < 1)
                    {
                        break;
                    }

                    List<string> fileList = new List<string>();

                    foreach (var filePath in filePaths)
                    {
                        // Only the file name goes into the array, so a caller needs GetGSDRootPath
                        // to rebuild the full path.
                        string fileName = Path.GetFileName(filePath);
                        fileList.Add(fileName);
                    }

                    if (fileList.Count > 0)
                    {
                        fileJArray = JArray.FromObject(fileList);
                    }
                }
            } while (false);

            log.Debug("获取完成");
            // Returns null rather than an empty array when no file is found.
            return fileJArray != null && fileJArray.Count > 0 ? fileJArray : null;
        }

        /// <summary>
        /// 获取项目的GSD根目录
        /// </summary>
        public string GetGSDRootPath()
        {
            log.Debug("获取项目的GSD根目录路径...");

            string gsdRootPath = null;

            do
            {
                // Without ResourcePath the result stays null and no directory is created.
                if (string.IsNullOrEmpty(ResourcePath))
                {
                    break;
                }

                string sytavikDirectory = Path.Combine(ResourcePath, "Sytavik");
                string simulationDirectory = sytavikDirectory;

                if (IsSimulation)
                {
                    simulationDirectory = Path.Combine(sytavikDirectory, "Simulation");
                }

                string gsdItemsDirectory = simulationDirectory;

                if (string.IsNullOrEmpty(ProductFamily))
                {
                    gsdItemsDirectory = Path.Combine(simulationDirectory, "GSD");
                }
                else
                {
                    gsdItemsDirectory = Path.Combine(simulationDirectory, ProductFamily);
                }

                // Assigned before the existence check, so the path is returned even when creating
                // the directory fails.
                gsdRootPath = Path.Combine(gsdItemsDirectory, "GSD");

                if (!Directory.Exists(gsdRootPath))
                {
                    try
                    {
                        Directory.CreateDirectory(gsdRootPath);
                    }
                    catch (System.Exception ex)
                    {
                        // The error is only logged. The caller still gets the path and must cope
                        // with the directory not existing.
                        log.Error(ex, "无法创建项目的GSD根目录");
                    }
                }
            } while (false);

            log.Debug("获取完成");

            return gsdRootPath;
        }
    }
}
