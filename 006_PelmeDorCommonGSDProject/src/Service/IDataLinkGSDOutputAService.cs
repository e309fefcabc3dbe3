using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Stores an output and returns its new id.
    /// </summary>
    public interface IDataLinkGSDOutputAService
    {
        /// <summary>
        /// 使用对象参数添加IO输出, 返回id
        /// </summary>
        /// <param name="addOutputParam"></param>
        /// <param name="inputJToken"></param>
        /// <returns></returns>
        String AddOutput(JToken addOutputParam, JToken inputJToken);
    }
}
