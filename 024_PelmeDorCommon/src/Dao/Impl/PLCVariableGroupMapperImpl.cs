/*
 * Reads the variable groups of one parent, sorted first by the position of their storage area and
 * then by address offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "PLCVariableGroupMapper", Type = typeof(IPLCVariableGroupMapper))]
    public class PLCVariableGroupMapperImpl : BaseDao, IPLCVariableGroupMapper
    {
        public List<PelmeDor.Common.Entity.PLCVariableGroupEntity> SelectGroupList(string param)
        {
            // The storage area must match on both parent_id and name. Because the join is a LEFT
            // JOIN, a group whose storage_area names no area is still returned, and SQLite sorts
            // its null order_number ahead of every numbered area. A null param concatenates as an
            // empty string, giving parent_id = ''.
            ISqlBuilder builder = new QuerySqlBuilder().Select(typeof(PelmeDor.Common.Entity.PLCVariableGroupEntity), "g")
                .Join("LEFT JOIN plc_storage_areas s ON s.parent_id = g.parent_id AND s.name = g.storage_area ")
                .Where("g.parent_id = '" + EscapeSql(param) + "' ")
                .OrderBy("s.order_number, g.addr_offset ");
            string sql = builder.Build();
            return Mimevan.Tools.Convert.ToList<PLCVariableGroupEntity>(SqlRunner.Query(sql));
        }

        /// <summary>
        /// The same quote-doubling helper as in the other mappers.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
