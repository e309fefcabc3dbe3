/*
 * Stores a data length reference from one JSON token, unlike the paired-token Add methods of other
 * DataLink services.
 */
using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDDataLengthReferenceAService
    {
        /// <summary>
        /// 添加数据长度参考信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns>新添加参考信息的id值</returns>
        String AddReference(JToken param);
    }
}
