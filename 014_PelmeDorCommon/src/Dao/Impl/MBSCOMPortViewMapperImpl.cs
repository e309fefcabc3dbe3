/*
 * Reads com_ports rows belonging to one parent as MBSCOMPortViewEntity objects. Each query selects
 * the same six columns, aliased to the entity's property names. Caller strings are embedded as
 * quoted literals after SqlText.Escape doubles their single quotes, and the text is passed to
 * SqlRunner.Query. The result goes through Mimevan.Tools.Convert.ToList. The two list queries sort
 * by order_number, while the path lookup keeps one row.
 */
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "MBSCOMPortViewMapper", Type = typeof(IMBSCOMPortViewMapper))]
    public class MBSCOMPortViewMapperImpl : BaseDao, IMBSCOMPortViewMapper
    {
        //Select
        //同一设备下的通訊端口列表
        public List<MBSCOMPortViewEntity> SelectPortList(string param)
        {
            // The AS aliases must stay equal to the MBSCOMPortViewEntity property names, because
            // the rows are converted into that type; renaming one side alone breaks the mapping.
            StringBuilder sql = new StringBuilder("SELECT id AS Id, ");
            sql.Append("parent_id AS ParentId, ");
            sql.Append("name AS Name, ");
            sql.Append("port_type_name AS PortTypeName, ");
            sql.Append("path AS Path, ");
            sql.Append("order_number AS OrderNumber ");
            sql.Append("FROM com_ports WHERE parent_id = '");
            // A null param appends nothing, so the filter becomes parent_id = '' rather than a
            // NULL test.
            sql.Append(SqlText.Escape(param));
            sql.Append("' ORDER BY order_number");
            return Mimevan.Tools.Convert.ToList<MBSCOMPortViewEntity>(SqlRunner.Query(sql.ToString()));
        }
        //通訊端口列表（依照端口类型筛选）
        public List<MBSCOMPortViewEntity> SelectPortListByPortTypeName(string parentId, List<string> portTypeNameList)
        {
            StringBuilder sql = new StringBuilder("SELECT id AS Id, ");
            sql.Append("parent_id AS ParentId, ");
            sql.Append("name AS Name, ");
            sql.Append("port_type_name AS PortTypeName, ");
            sql.Append("path AS Path, ");
            sql.Append("order_number AS OrderNumber ");
            sql.Append("FROM com_ports WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("' ");
            // A null or empty list adds no type filter, so every port of the parent comes back; a
            // list of "A" and "B" adds AND port_type_name in ('A', 'B') .
            if (portTypeNameList != null && portTypeNameList.Count > 0)
            {
                sql.Append("AND port_type_name in (");
                StringBuilder typeName = new StringBuilder();
                foreach(var port in portTypeNameList)
                {
                    // The separator goes only before the second and later items, which is why
                    // typeName's length is checked before each opening quote is written.
                    if( typeName.Length > 0 )
                    {
                        typeName.Append(", ");
                    }
                    typeName.Append("'");
                    typeName.Append(SqlText.Escape(port));
                    typeName.Append("'");
                }
                sql.Append(typeName.ToString());
                sql.Append(") ");
            }
            sql.Append("ORDER BY order_number");
            return Mimevan.Tools.Convert.ToList<MBSCOMPortViewEntity>(SqlRunner.Query(sql.ToString()));
        }
        //通过通訊端口名称，取得通訊端口数据
        public MBSCOMPortViewEntity SelectPortByPath(string parentId, string path)
        {
            MBSCOMPortViewEntity result = null;
            StringBuilder sql = new StringBuilder("SELECT id AS Id, ");
            sql.Append("parent_id AS ParentId, ");
            sql.Append("name AS Name, ");
            sql.Append("port_type_name AS PortTypeName, ");
            sql.Append("path AS Path, ");
            sql.Append("order_number AS OrderNumber ");
            sql.Append("FROM com_ports WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("' AND path = '");
            sql.Append(SqlText.Escape(path));
            sql.Append("'");
            List<MBSCOMPortViewEntity> cncClientList = Mimevan.Tools.Convert.ToList<MBSCOMPortViewEntity>(SqlRunner.Query(sql.ToString()));
            // No match, or a null list from the conversion, gives null; if several ports share the
            // path, the first row the database returns is taken, since the query has no ORDER BY.
            if (cncClientList != null)
            {
                if (cncClientList.Count > 0)
                {
                    result = cncClientList[0];
                }
            }
            return result;
        }
    }
}
