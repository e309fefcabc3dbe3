/*
 * Stores and reads system variables. Adds, and deletes and reads by primary key, use the variable
 * data context. Deletes and reads by parent build quoted SQL conditions with single quotes
 * doubled. The OPC flag is changed through the variable mapper. Reads turn entities into JSON, and
 * no match is returned as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 系统变量服务实现
    /// </summary>
    [AppService(Name = "SystemVariableService", Type = typeof(ISystemVariableService))]
    public class SystemVariableServiceImpl : ISystemVariableService
    {
        #region 定义数据库访问资源

        /// <summary>
        /// 系统变量数据上下文
        /// </summary>
        [AppResource("SystemVariableDbContext")]
        public SystemVariableDbContext VariableDbContext;

        /// <summary>
        /// 系统变量访问组件
        /// </summary>
        [AppResource("SystemVariableMapper")]
        public ISystemVariableMapper VariableMapper;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        public string AddVariable(JToken param)
        {
            string id = null;

            //解析参数
            var model = param.ToObject<SystemVariableEntity>();

            //生成Id
            id = Guid.NewGuid().ToString();
            // The new GUID replaces any Id present in the JSON, so repeated adds of the same input
            // get distinct Ids; the Id is returned to the caller.
            model.Id = id;

            //使用数据库模块执行业务逻辑
            VariableDbContext.Add(model);

            return id;
        }

        /// <summary>
        /// 更新OPC
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateOPC(JToken param)
        {
            //解析参数
            var variableId = param.Value<string>("VariableId");
            // A missing OPC property yields false, which is then passed to the mapper.
            var opc = param.Value<bool>("OPC");

            //调用业务组件执行业务逻辑
            VariableMapper.UpdateOPC(variableId, opc);
        }

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteVariable(string param)
        {
            //使用数据库模块执行业务逻辑
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteVariableList(string param)
        {
            //使用数据库模块执行业务逻辑
            VariableDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// 获取变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量</returns>
        public JToken GetVariable(string param)
        {
            JToken variableJToken = null;

            //使用数据库模块执行业务逻辑
            var model = VariableDbContext.SelectByPrimaryKey(param);

            //判断数据存在并处理数据
            if (model != null)
            {
                // JObject.FromObject serialises the entity's public members into JSON properties.
                variableJToken = JObject.FromObject(model);
            }

            return variableJToken;
        }

        /// <summary>
        /// 根据名称获取变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量</returns>
        public JToken GetVariableByName(JToken param)
        {
            //解析参数
            var parentId = param.Value<string>("ParentId");
            var name = param.Value<string>("Name");

            JToken variableJToken = null;

            //使用字符串生成器拼接字符串，提高运行效率（尽量使用此种方式拼接复杂的字符串，少使用加号拼接字符串，因为加号拼接的字符串都会产生新的对象，付出更多的运行成本）
            var sb = new StringBuilder("parent_id = '");
            // Example: ParentId g1 and Name a'b give parent_id = 'g1' AND name = 'a''b'. A null
            // value appends nothing, leaving an empty literal for that column.
            sb.Append(parentId?.Replace("'", "''"));
            sb.Append("' AND name = '");
            sb.Append(name?.Replace("'", "''"));
            sb.Append("'");

            //使用数据库模块执行业务逻辑
            var model = VariableDbContext.SelectOneByWhere(sb.ToString());

            //判断数据存在并处理数据
            if (model != null)
            {
                variableJToken = JObject.FromObject(model);
            }

            return variableJToken;
        }

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量列表</returns>
        public JArray GetVariableList(string param)
        {
            // The condition string also carries ORDER BY createtime, order_number, requesting rows
            // by creation time and then order number within the parent. Because the array is built
            // only from a non-empty result, no rows gives null.
            JArray variableJArray = null;

            //使用数据库模块执行业务逻辑
            var models = VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY createtime, order_number");

            //判断数据存在并处理数据
            if (models != null && models.Count > 0)
            {
                variableJArray = JArray.FromObject(models);
            }

            return variableJArray;
        }

        #endregion
    }
}
