using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Returns the new id, which child records can use as their parent key.
    /// </summary>
    public interface IDataLinkGSDModuleInfoAService
    {
        /// <summary>
        /// 添加模块项信息， 返回ID值
        /// </summary>
        /// <param name="addInfoParam"></param>
        /// <param name="infoJToken"></param>
        /// <returns></returns>
        String AddInfo(JToken addInfoParam, JToken infoJToken);
    }
}
