using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU数据链接服务接口
    /// </summary>
    public interface IDataLinkCustomCPUDService
    {
        /// <summary>
        /// 根据CPU名称在数据库新增CPU
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddCustomCPUByName(string param );
    }
}
