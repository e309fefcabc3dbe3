/*
 * Keeps the device family record that belongs to a Global parent in GSDFamilyDbContext. AddFamily
 * stores the JSON-mapped entity under a new GUID and returns that id, while reading and deleting
 * go by parent_id. A found entity is returned as a JObject, or null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFamilyService", Type = typeof(IGSDFamilyService))]
    public class GSDFamilyServiceImpl : IGSDFamilyService
    {
        /// <summary>
        /// 设备家族对象操作类
        /// </summary>
        [AppResource("GSDFamilyDbContext")]
        public GSDFamilyDbContext FamilyDbContext;

        /// <summary>
        /// 新增Global设备家族接口
        /// </summary>
        /// <param name="param">新增的子项 FamilyMaxNumber Order FamilyName FamilyDisplayTextId...</param>
        /// <returns>新增的子项编号</returns>
        public string AddFamily(JToken param)
        {
            string result = null;

            // Any Id in the token is overwritten with the generated GUID.
            GSDFamilyEntity sub = param.ToObject<GSDFamilyEntity>();
            //由于编号非自增，设置一个uuid
            result = Guid.NewGuid().ToString();
            sub.Id = result;
            FamilyDbContext.Add(sub);

            return result;
        }

        /// <summary>
        /// 获取Global设备家族接口
        /// </summary>
        /// <param name="param">Global编号</param>
        /// <returns>设备家族 UnitId GlobalId FamilyMaxNumber Order FamilyName ...</returns>
        public JToken GetFamilyByParentId(string param)
        {
            JToken result = null;
            // A single entity is read for the parent; a null param becomes parent_id = ''.
            GSDFamilyEntity sub = FamilyDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (sub != null)
            {
                result = JObject.FromObject(sub);
            }

            return result;
        }

        /// <summary>
        /// 根据Global删除设备家族接口
        /// </summary>
        /// <param name="param">Global编号</param>
        public void DeleteFamilyByParentId(string param)
        {
            // Deletes every family row under the parent, however many exist.
            FamilyDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes, so F'2 becomes F''2; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
