/*
 * Installs a GSD file into the project's GSD root, looked up by file name. AddFileByName puts
 * FileName into a context object and passes it through four stages in a fixed order.
 * GetInstallTarget fills "Template" from a server lookup and "Project" from GSDRootPath, and adds
 * "Install" only when the project copy is missing and the template file exists.
 * FileService.GetBackUpTarget and BackUp then read that "Install" entry. Finally Install copies
 * the template into place. Each stage reads keys that earlier stages wrote and quietly skips when
 * they are absent, so reordering the calls changes the outcome.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileABService", Type = typeof(IDataLinkGSDFileABService))]
    public class DataLinkGSDFileABServiceImpl : IDataLinkGSDFileABService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Root folder for project GSD files. It is combined with the file name to build the
        /// project file path and is used as the install folder to create.
        /// </summary>
        [AppResource("Project.GSDRootPath")]
        public string GSDRootPath;

        [AppResource("Project.DataLinkGSDFileAAService")]
        public IDataLinkGSDFileAAService FileService;

        #region IDataLinkGSDFileABService 成员实现

        /// <summary>
        /// param is the GSD file name, such as "dev.xml". It serves both as the server lookup key
        /// for the template and as the file name under GSDRootPath.
        /// </summary>
        public void AddFileByName(string param)
        {
            log.Debug("添加GSD文件...");

            var addGSDFileContextJToken = new JObject();
            addGSDFileContextJToken["FileName"] = param;
            //获取需要添加的GSD文件的安装目标路径和备份目标路径
            GetInstallTarget(addGSDFileContextJToken);
            // The backup stages read the "Install" entry, so they must come after GetInstallTarget
            // and before Install.
            FileService.GetBackUpTarget(addGSDFileContextJToken);
            FileService.BackUp(addGSDFileContextJToken);

            //安装GSD文件
            Install(addGSDFileContextJToken);

            log.Debug("添加完成");
        }
        #endregion

        #region AddFileByName 子方法

        /// <summary>
        /// On success, writes context["Template"] = { Path: null, File: { Path: &lt;server path&gt;
        /// } }. The template's own Path stays null and is never read by GetInstallTarget.
        /// </summary>
        private void GetTemplateFile(JToken contextJToken)
        {
            log.Debug("获取模板GSD文件...");

            var gsdFileName = contextJToken.Value<string>("FileName");
            if (!string.IsNullOrEmpty(gsdFileName))
            {
                log.Debug("调用硬件配置模块获取GSD文件路径");
                var filePath = default(string);
                ServerClient
                    .CreateRequest("/Hardware/GSD/Installed/GetFilePath", gsdFileName)
                    .Success(filePathObject =>
                    {
                        log.Debug("硬件配置模块成功获取GSD文件路径");
                        // A result that is not a string leaves filePath null and leads to the
                        // error branch, so no "Template" entry is written.
                        filePath = filePathObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取GSD文件路径");
                    })
                    .Request();

                if (string.IsNullOrEmpty(filePath))
                {
                    log.Error("无法获取需要添加的GSD文件路径");
                }
                else
                {
                    var templateJToken = new JObject();
                    templateJToken["Path"] = null;

                    var templateFileJObject = new JObject();
                    templateFileJObject["Path"] = filePath;

                    templateJToken["File"] = templateFileJObject;

                    contextJToken["Template"] = templateJToken;
                }
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// Builds the project paths locally, with no server call. For example, root "D:\proj\GSD"
        /// and name "dev.xml" give Project.Path "D:\proj\GSD" and Project.File.Path
        /// "D:\proj\GSD\dev.xml".
        /// </summary>
        private void GetProjectFile(JToken contextJToken)
        {
            log.Debug("获取项目GSD文件...");

            var gsdFileName = contextJToken.Value<string>("FileName");
            if (!string.IsNullOrEmpty(gsdFileName))
            {
                var filePath = Path.Combine(GSDRootPath, gsdFileName);

                var projectJToken = new JObject();
                projectJToken["Path"] = GSDRootPath;

                var projectFileJObject = new JObject();
                projectFileJObject["Path"] = filePath;

                projectJToken["File"] = projectFileJObject;

                contextJToken["Project"] = projectJToken;
            }

            log.Debug("获取完成");
        }

        /// <summary>
        /// "Install" is written only when all of these hold: the template path and the project root
        /// and path are all non-empty, the project file does not exist yet, and the template file
        /// does exist. An existing project file therefore means no "Install" entry, which leaves
        /// the existing copy untouched by the later stages.
        /// </summary>
        private void GetInstallTarget(JToken contextJToken)
        {
            log.Debug("获取GSD文件安装目标...");

            //获取模板GSD文件
            //获取项目GSD文件
            GetTemplateFile(contextJToken);
            GetProjectFile(contextJToken);

            var templateJToken = contextJToken["Template"];
            if (templateJToken != null)
            {
                var templateFileJToken = templateJToken["File"];
                if (templateFileJToken != null)
                {
                    //获取模板GSD文件路径
                    var templateFilePath = templateFileJToken.Value<string>("Path");
                    if (!string.IsNullOrEmpty(templateFilePath))
                    {
                        var projectJToken = contextJToken["Project"];
                        if (projectJToken != null)
                        {
                            //获取项目的GSD文件根目录
                            var projectPath = projectJToken.Value<string>("Path");
                            if (!string.IsNullOrEmpty(projectPath))
                            {
                                var projectFileJToken = projectJToken["File"];
                                if (projectFileJToken != null)
                                {
                                    //获取项目的GSD文件路径
                                    var projectFilePath = projectFileJToken.Value<string>("Path");
                                    if (!string.IsNullOrEmpty(projectFilePath))
                                    {
                                        //检查项目GSD文件的路径是否已存在
                                        if (!File.Exists(projectFilePath))
                                        {
                                            //检查模板GSD文件是否存在
                                            if (File.Exists(templateFilePath))
                                            {
                                                //创建安装目标
                                                var gsdInstallTargetJToken = new JObject();
                                                gsdInstallTargetJToken["Path"] = projectPath;
                                                gsdInstallTargetJToken["Source"] = templateFilePath;
                                                gsdInstallTargetJToken["To"] = projectFilePath;

                                                // "Install" has the same Path/Source/To shape as the
                                                // "BackUp" entry, which lets FileService read "Path"
                                                // and "To" from it.
                                                contextJToken["Install"] = gsdInstallTargetJToken;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            log.Debug("获取完成");
        }

        private void Install(JToken contextJToken)
        {
            log.Debug("安装GSD文件...");

            //获取安装目标
            var gsdInstallJToken = contextJToken["Install"];
            // Without an "Install" entry nothing is created or copied.
            if (gsdInstallJToken != null)
            {
                var gsdRootPathReady = true;
                //获取安装目标路径
                var gsdRootPath = gsdInstallJToken.Value<string>("Path");
                //检查项目GSD文件根目录是否存在
                if (!Directory.Exists(gsdRootPath))
                {
                    try
                    {
                        // A failure to create the root folder is logged and stops the copy.
                        Directory.CreateDirectory(gsdRootPath);
                    }
                    catch (Exception ex)
                    {
                        // The {0}-style placeholders are filled by NLog from the arguments that
                        // follow.
                        log.Error(ex, "无法创建项目的GSD文件根目录: Path: {0}", gsdRootPath);
                        gsdRootPathReady = false;
                    }
                }

                if (gsdRootPathReady)
                {
                    //获取源文件路径
                    var gsdSourcePath = gsdInstallJToken.Value<string>("Source");
                    //获取安装（目标）路径
                    var gsdTargetPath = gsdInstallJToken.Value<string>("To");
                    //检查安装（目标）文件是否已存在
                    if (!File.Exists(gsdTargetPath))
                    {
                        //检查源文件是否存在
                        if (File.Exists(gsdSourcePath))
                        {
                            //安装文件
                            try
                            {
                                // Copies rather than moves, so the template stays in place. The
                                // target was found absent just above, and the overwrite flag
                                // covers a file that appears in between.
                                File.Copy(gsdSourcePath, gsdTargetPath, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法安装GSD文件: Source: {0} To: {1}", gsdSourcePath, gsdTargetPath);
                            }
                        }
                    }
                }
            }

            log.Debug("安装完成");
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
