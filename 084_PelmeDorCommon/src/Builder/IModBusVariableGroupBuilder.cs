using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// ModBus变量分组建造器
    /// </summary>
    public interface IModBusVariableGroupBuilder
    {
        #region Method

        /// <summary>
        /// 获取变量分组列表
        /// </summary>
        JArray GetGroupList(string param);

        /// <summary>
        /// 获取变量分组
        /// </summary>
        JToken GetGroup(JToken param);

        #endregion    //Method
    }
}
