using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUC服务。
    /// </summary>
    public interface IDataLinkCPUCService
    {
        /// <summary>
        /// 根据名称添加CPU。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddCPUByName(string param);
    }
}
