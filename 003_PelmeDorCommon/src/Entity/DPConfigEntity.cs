/*
 * Maps one DP configuration row of dp_configs for LINQ to SQL. The row links both to a parent row
 * and, through the required config_template_id column, to a template id. Every column besides the
 * key is NOT NULL or has a default.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP配置实例表
    /// </summary>
    [Table(Name = "dp_configs")]
    public class DPConfigEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        [Column(Name = "config_template_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ConfigTemplateId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }

        [Column(Name = "device_count", DbType = "INTEGER DEFAULT 0")]
        public String DeviceCount { get; set; }

        public DPConfigEntity() { }
    }
}
