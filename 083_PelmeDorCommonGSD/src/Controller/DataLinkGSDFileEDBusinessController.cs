/*
 * Forwards the JToken sent to DeleteFileList under /Business/GSD unchanged to the
 * DataLinkGSDFileEDBusinessService resource and returns that service's JToken as it is, with no
 * checks or conversion in between.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 这个Controller用于从BusFramework中删除库文件
    /// </summary>
    [AppController("/Business/GSD")]
    public class DataLinkGSDFileEDBusinessController
    {
        [AppResource("DataLinkGSDFileEDBusinessService")]
        public Service.IDataLinkGSDFileEDBusinessService FileService;

        /// <summary>
        /// 从DataLink中删除指定的一堆文件
        /// </summary>
        [AppUri("DeleteFileList")]
        public JToken DeleteFileList([AppParameter] JToken param)
        {
            return FileService.DeleteFileList(param);
        }
    }
}
