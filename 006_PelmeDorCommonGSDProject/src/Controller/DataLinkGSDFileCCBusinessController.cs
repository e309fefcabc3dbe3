/*
 * Exposes a DeleteFileList endpoint under /Business/Project/GSD that forwards the JSON array
 * parameter to the injected file service. Nothing is returned, so callers get no count or status
 * back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD数据链路内部引用的硬件配置模块一端的网络灯服务控制器
    /// </summary>
    [AppController("/Business/Project/GSD")]
    public class DataLinkGSDFileCCBusinessController
    {
        /// <summary>
        /// GSD数据链路内部引用的硬件配置模块一端的网络灯服务业务层接口
        /// </summary>
        [AppResource("Project.DataLinkGSDFileCCBusinessService")]
        public Service.IDataLinkGSDFileCCBusinessService FileService;

        /// <summary>
        /// 删除多个GSD文件的方法
        /// </summary>
        [AppUri("DeleteFileList")]
        public void DeleteFileList([AppParameter] JArray param)
        {
            // The array is passed through exactly as received, including when it is empty.
            FileService.DeleteFileList(param);
        }
    }
}
