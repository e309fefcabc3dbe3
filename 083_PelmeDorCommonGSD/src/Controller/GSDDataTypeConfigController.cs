/*
 * Offers read-only lookups of data-type configuration entries under /Config/GSD, and each lookup
 * is delegated to the GSDDataTypeConfigService resource. It returns either the full list as a
 * JArray or one entry found by a string name or by a JToken value. No method here adds or changes
 * entries.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 这是一份列表，通过该配置项来判断ModuleInfo、Access_Point、Module是否有自己的数据
    /// 因为ModuleInfo、Access_Point、Module是ModuleAToModuleD的扩展，而AToD的数据在这里可以得知
    /// </summary>
    [AppController("/Config/GSD")]
    public class GSDDataTypeConfigController
    {
        [AppResource("GSDDataTypeConfigService")]
        public Service.IGSDDataTypeConfigService DataTypeService;

        /// <summary>
        /// 获取配置列表
        /// </summary>
        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            return DataTypeService.GetDataTypeList();
        }

        /// <summary>
        /// 通过名称获取配置
        /// </summary>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter] String param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }

        /// <summary>
        /// 通过值获取配置
        /// </summary>
        [AppUri("GetDataTypeByValue")]
        public JToken GetDataTypeByValue([AppParameter] JToken param)
        {
            // The value arrives as a JToken, not a string, so how it is matched is left entirely
            // to the service.
            return DataTypeService.GetDataTypeByValue(param);
        }
    }
}
