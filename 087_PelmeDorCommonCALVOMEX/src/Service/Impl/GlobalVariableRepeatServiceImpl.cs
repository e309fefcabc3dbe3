/*
 * Reports whether a variable already uses a given name. It builds SQL WHERE text and counts
 * matching rows through the variable DB context. Single quotes in the inputs are doubled before
 * they go inside the quoted literals.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableRepeatService", Type = typeof(IGlobalVariableRepeatService))]
    public class GlobalVariableRepeatServiceImpl: IGlobalVariableRepeatService
    {
        [AppResource("GlobalVariableDbContext")]
        public GlobalVariableDbContext VariableDbContext;

        public bool Check(JToken param)
        {
            string name = param.Value<string>("Name");
            string dataId = param.Value<string>("DataId");
            StringBuilder sbWhere = new StringBuilder("name = '");
            sbWhere.Append(EscapeSql(name));
            sbWhere.Append("'");
            // A non-empty DataId excludes that variable itself, so keeping its current name is not
            // a duplicate. For example, Name X and DataId d7 give name = 'X' AND data_id != 'd7'.
            if (!String.IsNullOrEmpty(dataId))
            {
                sbWhere.Append(" AND data_id != '");
                sbWhere.Append(EscapeSql(dataId));
                sbWhere.Append("'");
            }
            int amount = 0;
            amount = VariableDbContext.CountByWhere(sbWhere.ToString());
            return amount > 0;
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b. Null passes through, and appending null
        /// adds nothing, which leaves name = ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
