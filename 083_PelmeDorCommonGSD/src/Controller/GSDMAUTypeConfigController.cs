/*
 * Serves read-only MAUType configuration under /Config/GSD from the GSDMAUTypeConfigService
 * resource. It returns either the whole list as a JArray or a single entry found by its string
 * value. Neither method filters or caches anything here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 该控制器用于提供MAUType，该值用于AccessPointItem的MAUType属性
    /// 提供的方法有：
    /// 通过值返回整个对象
    /// 返回整个MAUType的对象列表
    /// </summary>
    [AppController("/Config/GSD")]
    public class GSDMAUTypeConfigController
    {
        [AppResource("GSDMAUTypeConfigService")]
        public Service.IGSDMAUTypeConfigService MAUTypeService;

        /// <summary>
        /// 返回MAUType列表
        /// </summary>
        [AppUri("GetMAUTypeList")]
        public JArray GetMAUTypeList()
        {
            return MAUTypeService.GetMAUTypeList();
        }

        /// <summary>
        /// 通过MAUType的值来返回MAUType的对象
        /// 我不希望获取MAUType这个数据还必须要获取一个List
        /// </summary>
        [AppUri("GetMAUTypeByValue")]
        public JToken GetMAUTypeByValue([AppParameter] String param)
        {
            return MAUTypeService.GetMAUTypeByValue(param);
        }
    }
}
