using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Stores an input and returns the new id for child records.
    /// </summary>
    public interface IDataLinkGSDInputAService
    {
        /// <summary>
        /// 使用对象参数添加IO输入, 返回id
        /// </summary>
        /// <param name="addInputParam"></param>
        /// <param name="inputJToken"></param>
        /// <returns></returns>
        String AddInput(JToken addInputParam, JToken inputJToken);
    }
}
