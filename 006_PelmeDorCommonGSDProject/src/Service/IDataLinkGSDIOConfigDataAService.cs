using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Stores IO config data and returns no id.
    /// </summary>
    public interface IDataLinkGSDIOConfigDataAService
    {
        /// <summary>
        /// 使用对象参数添加IO配置数据
        /// </summary>
        /// <param name="addDataParam"></param>
        /// <param name="dataJToken"></param>
        void AddData(JToken addDataParam, JToken dataJToken);
    }
}
