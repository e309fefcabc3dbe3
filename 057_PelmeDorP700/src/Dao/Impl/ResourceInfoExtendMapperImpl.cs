/*
 * Sets hardware_version for one row of resource_info_extends by building an UPDATE statement as
 * text, with string values quoted inline, and running it through the inherited SqlRunner.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Linq;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// 资源信息扩展数据库访问接口实现类
    /// </summary>
    [AppRepositoryAttribute(Names = new string [] { "ResourceInfoExtendMapper" }, Types = new Type[] { typeof(IResourceInfoExtendMapper) })]
    public class ResourceInfoExtendMapperImpl : BaseDao, IResourceInfoExtendMapper
    {
        #region IResourceInfoExtendMapper

        /// <summary>
        /// 更新硬件版本
        /// </summary>
        /// <param name="resourceId">资源ID</param>
        /// <param name="hardwareVersion">硬件版本</param>
        public void UpdateHardwareVersion(string resourceId, string hardwareVersion)
        {
            StringBuilder sql = new StringBuilder("UPDATE resource_info_extends SET hardware_version = ");
            // A null or empty version is written as SQL NULL rather than as an empty string
            // literal.
            if (hardwareVersion != null && hardwareVersion.Length > 0)
            {
                sql.Append("'");
                // Each single quote is doubled so the value stays inside its literal; for example
                // v1'a becomes 'v1''a'.
                sql.Append(hardwareVersion.Replace("'", "''"));
                sql.Append("'");
            }
            else
            {
                sql.Append("NULL");
            }
            sql.Append(" WHERE id = '");
            // A null resourceId appends nothing, which leaves the condition id = '' in the
            // statement.
            sql.Append(resourceId == null ? null : resourceId.Replace("'", "''"));
            sql.Append("'");
            this.SqlRunner.Update(sql.ToString());
        }
        #endregion
    }
}
