/*
 * Contract for deleting a GSD file given just its name as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileBCService
    {

        /// <summary>
        /// 根据名字，删除一个GSD文件
        /// </summary>
        /// <param name="param"></param>
        void DeleteFileByName(String param);
    }
}
