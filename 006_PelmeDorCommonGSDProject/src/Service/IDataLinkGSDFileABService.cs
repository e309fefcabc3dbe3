using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Adds a stored file given its name as a string.
    /// </summary>
    public interface IDataLinkGSDFileABService
    {

        /// <summary>
        /// 添加一个GSD文件
        /// </summary>
        /// <param name="param"></param>
        void AddFileByName(String param);
    }
}
