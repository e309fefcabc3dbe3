using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// The register list links a function code to an IO direction, R or W, for the lookup below.
    /// </summary>
    public interface IModBusFunctionCodeConfigNewService
    {
        /// <summary>
        /// 查询功能码列表
        /// </summary>
        /// <returns>JArray[{Text:"Read Coil Status (0x01)",Value:1},..]</returns>
        JArray GetCodeList();

        /// <summary>
        /// 查询寄存器类型列表
        /// </summary>
        /// <returns>JArray[{Code:1,Name:"读线圈",IO:"R",Comp:"丨"}]</returns>
        JArray GetRegisterList();

        /// <summary>
        /// 查询寄存器类型
        /// </summary>
        /// <param name="param">寄存器类型 读线圈use param=1, iot+寄存器类型use param= "RM",use param= "RF",use param= "WM"</param>
        /// <returns>{Code:1,Name:"读线圈",IO:"R",Comp:"丨"}</returns>
        JToken GetCodeByRegisterTypeAndIOType(JToken param);
    }
}
