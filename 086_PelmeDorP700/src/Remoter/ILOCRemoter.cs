using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ILOCRemoter
    {
        /// <summary>
        /// 获取模块列表
        /// </summary>
        /// <param name="param">模块列表</param>
        void GetModuleList(JToken param);

    }
}
