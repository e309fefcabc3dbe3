using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Each parent object, a device or a variable, has one property record.
    /// </summary>
    public interface IModBusPropertyService
    {
        /// <summary>
        /// 添加属性
        /// </summary>
        string AddProperty(JToken param);

        /// <summary>
        /// 修改属性
        /// </summary>
        void UpdatePropertyByParentId(JToken param);

        /// <summary>
        /// 删除属性 根据父对象编号，多个级联
        /// </summary>
        /// <param name="param">父对象编号 设备编号 变量编号</param>
        void DeletePropertyByParentId(string param);

        /// <summary>
        /// 查询属性 根据父对象编号，单个
        /// </summary>
        /// <param name="param">父对象编号 设备编号 变量编号</param>
        JToken GetPropertyByParentId(string param);
    }
}
