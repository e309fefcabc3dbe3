using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// GSDDCImpl sets Name on the token before calling this; the call returns the new id.
    /// </summary>
    public interface IDataLinkGSDFileBAService
    {
        /// <summary>
        /// 添加一个GSD文件, 返回id
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        String AddFile(JToken param);
    }
}
