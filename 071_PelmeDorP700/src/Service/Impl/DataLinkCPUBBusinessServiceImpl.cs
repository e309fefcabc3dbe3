using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 控制器<br/>
    /// </summary>
    [AppService(Name = "DataLinkCPUBBusinessService",
                  Type = typeof(IDataLinkCPUBBusinessService))]
    public class DataLinkCPUBBusinessServiceImpl : IDataLinkCPUBBusinessService
    {

        [AppResource("DataLinkCPUBService")]
        public IDataLinkCPUBService CPUService;

        /// <summary>
        /// Passes the delete straight on with no transaction and no error handling of its own.
        /// </summary>
        public void DeleteCPU(String param)
        {
            CPUService.DeleteCPU(param);
        }

    }
}
