/*
 * Manages references stored under a parent. It adds them with a generated GUID. It deletes and
 * reads them by primary key, by parent Id together with data Id, or by parent Id alone, and counts
 * them per parent. Each filter is a SQL condition string passed to the reference data context,
 * built with single quotes doubled inside quoted literals. Reads convert entities to JSON and
 * return null when nothing matches.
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
    /// 系统变量引用服务实现
    /// </summary>
    [AppService(Name = "SystemVariableReferenceService", Type = typeof(ISystemVariableReferenceService))]
    public class SystemVariableReferenceServiceImpl : ISystemVariableReferenceService
    {
        #region 定义数据库访问资源

        /// <summary>
        /// 系统变量数据上下文
        /// </summary>
        [AppResource("SystemVariableReferenceDbContext")]
        public SystemVariableReferenceDbContext ReferenceDbContext;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 添加引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        public string AddReference(JToken param)
        {
            string id = null;

            //解析参数
            var model = param.ToObject<SystemVariableReferenceEntity>();

            //生成Id
            id = Guid.NewGuid().ToString();
            // The generated GUID overwrites any Id in the input, and that same value is returned
            // to the caller.
            model.Id = id;

            //使用数据库模块执行业务逻辑
            ReferenceDbContext.Add(model);

            return id;
        }

        /// <summary>
        /// 删除引用
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteReference(string param)
        {
            //使用数据库模块执行业务逻辑
            ReferenceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 根据父级Id和数据Id删除引用
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteReferenceByDataId(JToken param)
        {
            //解析参数
            var parentId = param.Value<string>("ParentId");
            // Example: ParentId p1 and DataId d'1 give the condition parent_id = 'p1' AND data_id
            // = 'd''1'. A missing property leaves its literal empty, so that column is matched
            // against an empty string.
            var dataId = param.Value<string>("DataId");

            //使用字符串生成器拼接字符串，提高运行效率（尽量使用此种方式拼接复杂的字符串，少使用加号拼接字符串，因为加号拼接的字符串都会产生新的对象，付出更多的运行成本）
            var sb = new StringBuilder("parent_id = '");
            sb.Append(parentId?.Replace("'", "''"));
            sb.Append("' AND data_id = '");
            sb.Append(dataId?.Replace("'", "''"));
            sb.Append("'");

            //使用数据库模块执行业务逻辑
            ReferenceDbContext.DeleteByWhere(sb.ToString());
        }

        /// <summary>
        /// 删除引用列表
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteReferenceList(string param)
        {
            //使用数据库模块执行业务逻辑
            ReferenceDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// 获取引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用</returns>
        public JToken GetReference(string param)
        {
            JToken reference = null;

            //使用数据库模块执行业务逻辑
            var model = ReferenceDbContext.SelectByPrimaryKey(param);

            //判断数据存在并处理数据
            if (model != null)
            {
                // JObject.FromObject serialises the entity's public members into JSON properties.
                reference = JObject.FromObject(model);
            }

            return reference;
        }

        /// <summary>
        /// 根据父级Id和数据Id获取引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用</returns>
        public JToken GetReferenceByDataId(JToken param)
        {
            JToken reference = null;

            //解析参数
            var parentId = param.Value<string>("ParentId");
            // The condition is built the same way as in DeleteReferenceByDataId, so this lookup
            // and that delete address rows matching the same parent and data Id.
            var dataId = param.Value<string>("DataId");

            //使用字符串生成器拼接字符串，提高运行效率（尽量使用此种方式拼接复杂的字符串，少使用加号拼接字符串，因为加号拼接的字符串都会产生新的对象，付出更多的运行成本）
            var sb = new StringBuilder("parent_id = '");
            sb.Append(parentId?.Replace("'", "''"));
            sb.Append("' AND data_id = '");
            sb.Append(dataId?.Replace("'", "''"));
            sb.Append("'");

            //使用数据库模块执行业务逻辑
            var model = ReferenceDbContext.SelectOneByWhere(sb.ToString());

            //判断数据存在并处理数据
            if (model != null)
            {
                reference = JObject.FromObject(model);
            }

            return reference;
        }

        /// <summary>
        /// 获取引用列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用列表</returns>
        public JArray GetReferenceList(string param)
        {
            // The array is filled only when the query returns at least one row, so a parent with
            // no references gives null, not an empty array.
            JArray variableJArray = null;

            //使用数据库模块执行业务逻辑
            var models = ReferenceDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "'");

            //判断数据存在并处理数据
            if (models != null && models.Count > 0)
            {
                variableJArray = JArray.FromObject(models);
            }

            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取引用数量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用数量</returns>
        public int GetReferenceCount(string param)
        {
            // CountByWhere receives the same parent_id condition as GetReferenceList, so a count
            // of 0 goes with that method's null result for the same parent Id.
            var count = 0;

            //使用数据库模块执行业务逻辑
            count = ReferenceDbContext.CountByWhere("parent_id = '" + param?.Replace("'", "''") + "'");

            return count;
        }

        #endregion
    }
}
