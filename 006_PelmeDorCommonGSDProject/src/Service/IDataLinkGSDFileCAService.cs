/*
 * Contract for adding a GSDML file by name; it also returns a string result.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileCAService
    {
        /// <summary>
        /// 根据文件名添加一个GSDML文件
        /// </summary>
        /// <param name="param"></param>
        String AddFileByName(String param);
    }
}
