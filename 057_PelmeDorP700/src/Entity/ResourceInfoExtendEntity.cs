/*
 * Maps resource_info_extends with LINQ to SQL attributes: a string primary key id and a
 * hardware_version column declared NOT NULL, which
 * ResourceInfoExtendMapperImpl.UpdateHardwareVersion rewrites by id.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 资源信息扩展实体类
    /// </summary>
    [Table(Name = "resource_info_extends")]
    public class ResourceInfoExtendEntity
    {
        #region 字段属性

        /// <summary>
        /// 资源ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// 硬件版本
        /// </summary>
        [Column(Name = "hardware_version", DbType = "VARCHAR(50) NOT NULL")]
        public string HardwareVersion
        {
            get;
            set;
        }

        #endregion
    }
}
