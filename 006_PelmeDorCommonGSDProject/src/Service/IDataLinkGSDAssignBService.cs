using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Removes assignments either for a whole parent id or for one assignment matched by content.
    /// </summary>
    public interface IDataLinkGSDAssignBService
    {

        /// <summary>
        /// 删除来自父对象id作用关系列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteAssignList(String param);

        /// <summary>
        /// 删除来自父对象作用关系(根据内容)
        /// </summary>
        /// <param name="param"></param>
        void DeleteAssign(JToken param);
    }
}
