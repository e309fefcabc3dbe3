/*
 * Exposes single and batch add, update and delete endpoints for Siemens PLC variables, forwarding
 * every request unchanged to one variable service. This class shares its route prefix with the
 * Siemens device controller, and the endpoint names of the two classes are distinct. Batch update
 * and delete take a JSON array, while the single delete takes just the key string.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/PLC/Siemens")]
    public class SiemensPLCVariableBusinessController
    {

        #region 定义

        /// <summary>
        /// Nothing here assigns this field. It must be set before any request, since all six
        /// endpoints call through it with no null check.
        /// </summary>
        [AppResource("SiemensPLCVariableBusinessService")]
        public ISiemensPLCVariableBusinessService VariableService;


        #endregion

        #region 批量变量

        /// <summary>
        /// 批量添加对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] JToken param)
        {
            // This accepts any JToken, unlike the JArray taken by the other batch calls. How the
            // input is read, and what the returned array holds, is up to the service.
            return VariableService.AddVariableList(param);
        }

        /// <summary>
        /// 批量更新对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            VariableService.UpdateVariableList(param);
        }

        /// <summary>
        /// 批量删除对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
        #endregion


        #region 变量

        /// <summary>
        ///  添加对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("AddVariable")]
        public String AddVariable([AppParameter] JToken param)
        {
            return VariableService.AddVariable(param);
        }

        /// <summary>
        ///  更新对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] String param)
        {
            VariableService.DeleteVariable(param);
        }
        #endregion
    }

}
