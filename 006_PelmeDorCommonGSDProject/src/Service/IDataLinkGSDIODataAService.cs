using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Unlike the config data add, this returns the new id.
    /// </summary>
    public interface IDataLinkGSDIODataAService
    {
        /// <summary>
        /// 使用对象参数添加IO配置数据
        /// </summary>
        /// <param name="addDataParam"></param>
        /// <param name="dataJToken"></param>
        /// <returns></returns>
        String AddData(JToken addDataParam, JToken dataJToken);
    }
}
