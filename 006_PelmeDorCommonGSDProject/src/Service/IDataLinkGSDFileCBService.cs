/*
 * Contract for deleting a GSDML file, taking the file name as a plain string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileCBService
    {
        /// <summary>
        /// 根据文件名删除一个GSDML文件
        /// </summary>
        /// <param name="param"></param>
        void DeleteFile(String param);
    }
}
