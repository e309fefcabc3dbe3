using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Storage area names can be looked up within a project, so a name is only meaningful together
    /// with its ProjectId.
    /// </summary>
    public interface IModBusStorageAreaService
    {
        /// <summary>
        /// 添加存储区
        /// </summary>
        /// <param name="param">项目编号ProjectId</param>
        string AddArea(JToken param);

        /// <summary>
        /// 查询存储区
        /// </summary>
        /// <param name="param">存储区编号</param>
        JToken GetArea(string param);

        /// <summary>
        /// 根据存储区名称查询存储区
        /// </summary>
        /// <param name="param">{ProjectId:"", Name:""}</param>
        JToken GetAreaByName(JToken param);

        /// <summary>
        /// 查询存储区列表
        /// </summary>
        JArray GetAreaList(string param);
    }
}
