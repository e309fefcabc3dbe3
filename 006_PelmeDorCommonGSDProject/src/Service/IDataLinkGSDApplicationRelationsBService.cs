using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes every relation that belongs to the given parent id.
    /// </summary>
    public interface IDataLinkGSDApplicationRelationsBService
    {
        /// <summary>
        /// 根据父对象id, 删除应用关系参数(Applications of parameters/Modules in modules)
        /// </summary>
        /// <param name="param"></param>
        void DeleteRelationsByParentId(String param);
    }
}
