/*
 * Reads rows of the com_ports table for one parent id and maps them onto
 * CI510SlaveDeviceCOMPortViewEntity objects. Each query is built as SQL text and run through
 * SqlRunner.Query, and the result is converted with Convert.ToList. String values pass through
 * SqlText.Escape, so embedded single quotes are doubled. All three methods use one column list,
 * aliased to property-style names such as ParentId and OrderNumber that match the entity.
 */
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Collections.Generic;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "CI510SlaveDeviceCOMPortViewMapper", Type = typeof(ICI510SlaveDeviceCOMPortViewMapper))]
    public class CI510SlaveDeviceCOMPortViewMapperImpl : BaseDao, ICI510SlaveDeviceCOMPortViewMapper
    {

        /// <summary>
        /// Returns the ports whose parent_id equals param, ordered by order_number. The list comes
        /// back exactly as Convert.ToList produces it, with no null or empty check here.
        /// </summary>
        public List<CI510SlaveDeviceCOMPortViewEntity> SelectPortList(string param)
        {

            StringBuilder builder = new StringBuilder("SELECT id AS Id, ");
            builder.Append("parent_id AS ParentId, ");
            builder.Append("name AS Name, ");
            builder.Append("port_type_name AS PortTypeName, ");
            builder.Append("path AS Path, ");
            builder.Append("order_number AS OrderNumber ");
            builder.Append("FROM com_ports WHERE parent_id = '");
            // A null param appends nothing, so the filter becomes parent_id = '' rather than IS
            // NULL.
            builder.Append(SqlText.Escape(param));
            builder.Append("' ORDER BY order_number");

            return Convert.ToList<CI510SlaveDeviceCOMPortViewEntity>
                                (SqlRunner.Query(builder.ToString()));

        }

        public List<CI510SlaveDeviceCOMPortViewEntity> SelectPortListByPortTypeName(string parentId, List<string> portTypeNameList)
        {

            StringBuilder builder = new StringBuilder("SELECT id AS Id, ");
            builder.Append("parent_id AS ParentId, ");
            builder.Append("name AS Name, ");
            builder.Append("port_type_name AS PortTypeName, ");
            builder.Append("path AS Path, ");
            builder.Append("order_number AS OrderNumber ");
            builder.Append("FROM com_ports WHERE parent_id = '");
            builder.Append(SqlText.Escape(parentId));
            builder.Append("' ");
            // A null or empty type list adds no filter, so the call then returns every port of the
            // parent, like SelectPortList.
            if (portTypeNameList != null && portTypeNameList.Count > 0)
            {

                builder.Append("AND port_type_name in (");
                StringBuilder inBuilder = new StringBuilder();
                foreach (string portTypeName in portTypeNameList)
                {

                    // A comma goes before every value but the first. For the list x and o'k, the
                    // clause becomes port_type_name in ('x', 'o''k').
                    if (inBuilder.Length > 0)
                    {
                        inBuilder.Append(", ");
                    }

                    inBuilder.Append("'");
                    inBuilder.Append(SqlText.Escape(portTypeName));
                    inBuilder.Append("'");

                }

                builder.Append(inBuilder.ToString());
                builder.Append(") ");

            }

            builder.Append("ORDER BY order_number");

            return Convert.ToList<CI510SlaveDeviceCOMPortViewEntity>
                                (SqlRunner.Query(builder.ToString()));

        }

        public CI510SlaveDeviceCOMPortViewEntity SelectPortByPath(string parentId, string path)
        {

            CI510SlaveDeviceCOMPortViewEntity ret = null;

            StringBuilder builder = new StringBuilder("SELECT id AS Id, ");
            builder.Append("parent_id AS ParentId, ");
            builder.Append("name AS Name, ");
            builder.Append("port_type_name AS PortTypeName, ");
            builder.Append("path AS Path, ");
            builder.Append("order_number AS OrderNumber ");
            builder.Append("FROM com_ports WHERE parent_id = '");
            builder.Append(SqlText.Escape(parentId));
            builder.Append("' AND path = '");
            builder.Append(SqlText.Escape(path));
            builder.Append("'");

            // Only the first matching row is kept; null is returned when the query yields no rows.
            List<CI510SlaveDeviceCOMPortViewEntity> list = Convert.ToList<CI510SlaveDeviceCOMPortViewEntity>
                                (SqlRunner.Query(builder.ToString()));
            if (list != null && list.Count > 0)
            {
                ret = list[0];
            }

            return ret;

        }

    }
}
