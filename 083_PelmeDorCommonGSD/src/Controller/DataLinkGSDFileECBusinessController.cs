/*
 * Forwards the JToken sent to AddFileList under /Business/GSD unchanged to the
 * DataLinkGSDFileECBusinessService resource and returns that service's JToken as it is, with no
 * checks or conversion in between.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 这个Controller用于从BusFramework中添加库文件
    /// </summary>
    [AppController("/Business/GSD")]
    public class DataLinkGSDFileECBusinessController
    {
        [AppResource("DataLinkGSDFileECBusinessService")]
        public Service.IDataLinkGSDFileECBusinessService FileService;

        /// <summary>
        /// 添加一堆库文件
        /// </summary>
        [AppUri("AddFileList")]
        public JToken AddFileList([AppParameter] JToken param)
        {
            return FileService.AddFileList(param);
        }
    }
}
