/*
 * Answers /Business/GSD/File/IsInstalled with the bool that the TransportGSDFileABusinessService
 * resource returns for a string parameter; no checks happen here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/Business/GSD/File")]
    public class TransportGSDFileABusinessController
    {
        [AppResource("TransportGSDFileABusinessService")]
        public Service.ITransportGSDFileABusinessService FileService;

        /// <summary>
        /// 判断库文件是否已安装
        /// </summary>
        [AppUri("IsInstalled")]
        public bool IsInstalled([AppParameter] String param)
        {
            return FileService.IsInstalled(param);
        }
    }
}
