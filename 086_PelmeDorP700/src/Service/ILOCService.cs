using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CRUD for controller records.
    /// </summary>
    public interface ILOCService
    {
        /// <summary>
        /// 添加IOC
        /// </summary>
        /// <param name="param">IOC的JSON</param>
        /// <returns>IOC的Id</returns>
        string AddIOC(JToken param);

        /// <summary>
        /// 根据指定的ID，获取IOC
        /// </summary>
        /// <param name="param">REA的JSON</param>
        /// <returns>IOC</returns>
        JToken GetIOC(string param);

        /// <summary>
        /// 根据指定的父ID，获取IOC
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>IOC</returns>
        JToken GetIOCByParentId(string param);
    }
}
