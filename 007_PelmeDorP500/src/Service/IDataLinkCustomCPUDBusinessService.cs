using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU数据业务服务接口
    /// </summary>
    public interface IDataLinkCustomCPUDBusinessService
    {
        /// <summary>
        /// 根据CPU名称在数据库新增CPU
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddCustomCPUByName(string param);
    }
}
