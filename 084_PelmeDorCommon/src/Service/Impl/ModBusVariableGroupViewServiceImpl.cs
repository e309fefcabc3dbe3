/*
 * Reads the variable-group view through one mapper call and converts the rows to a JSON array. The
 * parameter is handed to the mapper unchanged, so filtering and ordering are decided there.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus变量组视图服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusVariableGroupViewService" }, Types = new Type[] { typeof(IModBusVariableGroupViewService) })]
    public class ModBusVariableGroupViewServiceImpl : IModBusVariableGroupViewService
    {
        /// <summary>
        /// ModBus变量组视图映射器
        /// </summary>
        [AppResource("ModBusVariableGroupViewMapper")]
        public IModBusVariableGroupViewMapper ViewMapper;
        
        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回组列表</returns>
        public JArray GetGroupList(string param)
        {
            JArray groupArray = null;
            // The raw parameter, including null, goes straight to the mapper with no quoting
            // applied.
            List<ModBusVariableGroupViewEntity> groupList = this.ViewMapper.SelectGroupList(param);
            // Both a null list and an empty list produce a null return value.
            if (groupList != null && groupList.Count > 0)
            {
                groupArray = JArray.FromObject(groupList);
            }
            return groupArray;
        }
    }
}
