using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Stores one list given as a token and returns no id.
    /// </summary>
    public interface IDataLinkGSDMAUTypeListAService
    {
        /// <summary>
        /// 添加位模块类型记录列表
        /// </summary>
        /// <param name="addListParam"></param>
        /// <param name="listJToken"></param>
        void AddList(JToken addListParam, JToken listJToken);
    }
}
