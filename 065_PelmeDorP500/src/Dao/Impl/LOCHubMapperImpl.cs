/*
 * Renames and redescribes one loc_hubs row through a concatenated UPDATE and returns the
 * SqlRunner.Update result; string values are quoted after EscapeSql doubles their single quotes.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "LOCHubMapper", Type = typeof(ILOCHubMapper))]
    public class LOCHubMapperImpl : BaseDao, ILOCHubMapper {
        public int UpdateHub(string hubId, string name, string desc) {
            StringBuilder sql = new StringBuilder("UPDATE loc_hubs SET name = '");
            sql.Append(EscapeSql(name));  // 控制器汇名称
            sql.Append("', description = ");
            // A null or empty desc is written as NULL; a desc of a'b becomes 'a''b'.
            if (string.IsNullOrEmpty(desc)) {  // 控制器汇描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(hubId));  // 控制器汇标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
