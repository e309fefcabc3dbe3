using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Creates a controller under the given parent.
    /// </summary>
    public interface IDataLinkLOCService
    {
        /// <summary>
        /// 添加IOC
        /// </summary>
        /// <param name="param">PLCID</param>
        /// <param name="iocJToken">LOCJSON</param>
        /// <returns>IOC的Id</returns>
        string AddIOC(JToken param, JToken iocJToken);
    }
}
