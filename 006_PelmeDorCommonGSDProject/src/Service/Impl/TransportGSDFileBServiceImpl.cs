/*
 * Builds the list of GSD files that nothing references. It asks the event server for all files,
 * then asks for each file's reference count by its Id. It keeps copies of the files whose count is
 * below one, each tagged with a Count field. An empty outcome, or a failed file list request,
 * returns null.
 */
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输GSD文件服务B
    /// </summary>
    [AppService(Name = "Project.TransportGSDFileBService", Type = typeof(ITransportGSDFileBService))]
    public class TransportGSDFileBServiceImpl : ITransportGSDFileBService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务链接器对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取未使用的GSD文件列表
        /// </summary>
        public JArray GetUnusedFileList()
        {
            log.Debug("获取未使用的GSD文件列表...");

            JArray unusedFileList = null;

            log.Debug("调用数据库模块获取GSD文件列表");
            JArray fileJArray = null;
            ServerClient.CreateRequest("/Project/GSD/GetFileList")
                .Success(fileListObject =>
                {
                    log.Debug("数据库模块成功获取GSD文件列表");
                    fileJArray = fileListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取GSD文件列表");
                })
                .Request();

            // A failed or empty file list skips the loop, leaving unusedFileList null.
            if (fileJArray != null && fileJArray.Count > 0)
            {
                unusedFileList = new JArray();
                foreach (JToken fileJToken in fileJArray)
                {
                    string id = fileJToken.Value<string>("Id");

                    log.Debug("调用数据库模块获取GSD文件引用的数量");
                    // If the count request fails, the file is not listed as unused.
                    int count = 0;
                    bool countFailed = false;
                    ServerClient.CreateRequest("/Project/GSD/File/GetReferenceCount", id)
                        .Success(countObject =>
                        {
                            log.Debug("数据库模块成功获取GSD文件引用的数量");
                            // The (int) cast unboxes the reply, which must be a boxed int for the
                            // cast to succeed.
                            count = (int)countObject;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取GSD文件引用项的数量");
                            countFailed = true;
                        })
                        .Request();

                    if (!countFailed && count < 1)
                    {
                        // DeepClone keeps the fetched list unchanged when Count is added to the
                        // copy.
                        JToken unusedFile = fileJToken.DeepClone();
                        unusedFile["Count"] = count;
                        unusedFileList.Add(unusedFile);
                    }
                }
            }

            log.Debug("获取完成");
            return unusedFileList != null && unusedFileList.Count > 0 ? unusedFileList : null;
        }
    }
}
