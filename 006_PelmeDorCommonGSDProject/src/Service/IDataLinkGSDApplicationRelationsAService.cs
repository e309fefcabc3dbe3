using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The first argument holds the call parameters and the second holds the relation data to
    /// store.
    /// </summary>
    public interface IDataLinkGSDApplicationRelationsAService
    {
        /// <summary>
        /// 新增应用关系参数(Applications of parameters/Modules in modules)
        /// </summary>
        /// <param name="addRelationsParam"></param>
        /// <param name="relationsJToken"></param>
        void AddRelations(JToken addRelationsParam, JToken relationsJToken);
    }
}
