/*
 * Edits dp_template_configs rows through text UPDATE statements run by SqlRunner.Update, returning
 * its int result. UpdateConfig rewrites the name and description of one row chosen by id.
 * UpdateOrderNumber shifts sibling rows that share a parent_id down by one position.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepositoryAttribute(Names = new[] { "DPTemplateConfigMapper" }, Types = new[] { typeof(IDPTemplateConfigMapper) })]
    public class DPTemplateConfigMapperImpl : BaseDao,IDPTemplateConfigMapper
    {
        /// <summary>
        /// 修改CONFIG 名称
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public int UpdateConfig(string configId, string name, string description)
        {
            StringBuilder _sb = new StringBuilder("UPDATE dp_template_configs SET name = '");
            _sb.Append(EscapeSql(name));
            _sb.Append("', description = ");
            // A null or empty description is stored as NULL rather than as an empty quoted string.
            if(description != null && description.Length > 0)
            {
                _sb.Append("'");
                _sb.Append(EscapeSql(description));
                _sb.Append("'");
            }
            else
            {
                _sb.Append("NULL");
            }
            _sb.Append(" WHERE id = '");
            _sb.Append(EscapeSql(configId));
            _sb.Append("'");
            return SqlRunner.Update(_sb.ToString());
        }
        /// <summary>
        /// 修改配置顺序
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="beforeOrderNumber"></param>
        /// <returns></returns>
        public int UpdateOrderNumber(string parentId, int beforeOrderNumber)
        {
            // Every sibling whose order_number exceeds beforeOrderNumber moves down by one. If the
            // row holding 2 has already been removed, orders 1,3,4 with beforeOrderNumber 2 become
            // 1,2,3. If that row is still present, two rows end up sharing 2.
            StringBuilder _sb = new StringBuilder("UPDATE dp_template_configs SET order_number = order_number - 1 WHERE parent_id = '");
            _sb.Append(EscapeSql(parentId));
            _sb.Append("' AND order_number > ");
            // The int is appended as a bare number and needs no quoting or escaping.
            _sb.Append(beforeOrderNumber);
            return SqlRunner.Update(_sb.ToString());
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
