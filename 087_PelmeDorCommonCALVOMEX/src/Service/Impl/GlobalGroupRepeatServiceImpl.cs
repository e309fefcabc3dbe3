/*
 * Reports whether a group already uses a given name. It builds SQL WHERE text and counts matching
 * rows through the group DB context. Single quotes in the inputs are doubled before they go inside
 * the quoted literals.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalGroupRepeatService", Type = typeof(IGlobalGroupRepeatService))]
    public class GlobalGroupRepeatServiceImpl: IGlobalGroupRepeatService
    {
        [AppResource("GlobalGroupDbContext")]
        public GlobalGroupDbContext GroupDbContext;

        public bool Check(JToken param)
        {
            string name = param.Value<string>("Name");
            string dataId = param.Value<string>("DataId");
            StringBuilder sbWhere = new StringBuilder("name = '");
            sbWhere.Append(EscapeSql(name));
            sbWhere.Append("'");
            // A non-empty DataId excludes that record from the count, so keeping a group's current
            // name is not a duplicate. For example, Name A and DataId d1 give name = 'A' AND
            // data_id != 'd1'.
            if (!String.IsNullOrEmpty(dataId))
            {
                sbWhere.Append(" AND data_id != '");
                sbWhere.Append(EscapeSql(dataId));
                sbWhere.Append("'");
            }
            int amount = 0;
            amount = GroupDbContext.CountByWhere(sbWhere.ToString());
            return amount > 0;
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b. Null passes through, and appending null
        /// adds nothing, which leaves the filter as name = ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
