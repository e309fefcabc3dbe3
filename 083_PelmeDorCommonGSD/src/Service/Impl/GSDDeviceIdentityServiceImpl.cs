/*
 * Keeps the device identity record that belongs to a Global parent in GSDDeviceIdentityDbContext.
 * AddIdentity stores the JSON-mapped entity under a new GUID and returns that id, while the read
 * and the delete go by parent_id rather than by that id. The read converts the entity to a
 * JObject, or gives null when no row matches.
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
    [AppService(Name = "GSDDeviceIdentityService", Type = typeof(IGSDDeviceIdentityService))]
    public class GSDDeviceIdentityServiceImpl : IGSDDeviceIdentityService
    {
        /// <summary>
        /// 设备固有标识对象操作类
        /// </summary>
        [AppResource("GSDDeviceIdentityDbContext")]
        public GSDDeviceIdentityDbContext IdentityDbContext;

        /// <summary>
        /// 新增Global子项接口
        /// </summary>
        /// <param name="param">新增的子项 IsRepeat UnitId Label Model OrderType ...</param>
        /// <returns>新增的子项编号</returns>
        public string AddIdentity(JToken param)
        {
            string result = null;

            // Any Id in the token is replaced by the GUID generated below, and that string is
            // returned.
            GSDDeviceIdentityEntity sub = param.ToObject<GSDDeviceIdentityEntity>();
            //由于编号非自增，设置一个uuid
            result = Guid.NewGuid().ToString();
            sub.Id = result;
            IdentityDbContext.Add(sub);

            return result;
        }

        /// <summary>
        /// 获取Global子项接口
        /// </summary>
        /// <param name="param">Global编号</param>
        /// <returns>子项 SubId IsRepeat UnitId Label Model OrderType ...</returns>
        public JToken GetIdentityByParentId(string param)
        {
            JToken result = null;
            // Only a single entity is read for the parent, so the result is one JObject or null,
            // never a list.
            GSDDeviceIdentityEntity sub = IdentityDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (sub != null)
            {
                result = JObject.FromObject(sub);
            }

            return result;
        }

        /// <summary>
        /// 根据Global删除设备固有标识接口
        /// </summary>
        /// <param name="param">Global编号</param>
        public void DeleteIdentityByParentId(string param)
        {
            // Removes every identity row under the parent, not only the one GetIdentityByParentId
            // returns.
            IdentityDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value such as G'1 is written G''1 in the literal; null
            // passes through.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
