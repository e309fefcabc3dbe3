using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// PLC变量受控对象的配置信息服务的接口
    /// </summary>
    public interface IDataLinkPLCVariableObserverService
    {

        /// <summary>
        /// 修改Variable
        /// </summary>
        /// <param name="param">修改的Variable信息</param>
        void UpdateVariable(JToken param);

    }
 
}
