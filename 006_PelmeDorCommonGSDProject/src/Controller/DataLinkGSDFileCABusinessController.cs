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
    public class DataLinkGSDFileCABusinessController
    {
        /// <summary>
        /// GSD数据链路内部引用的硬件配置模块一端的网络灯服务业务层接口
        /// </summary>
        [AppResource("Project.DataLinkGSDFileCABusinessService")]
        public Service.IDataLinkGSDFileCABusinessService FileService;

        /// <summary>
        /// 添加GSD文件的方法
        /// </summary>
        [AppUri("AddFileByName")]
        public string AddFileByName([AppParameter]string param)
        {
            // There is no null check, so FileService must be injected before the first call.
            return FileService.AddFileByName(param);
        }
    }
}
