/*
 * Maps a dp_template_devices row holding an id, a parent id, a name, a device type, a position, a
 * module count, an order number and an optional description.
 */
using Mimevan.Tools.DataBase.SQLite;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "dp_template_devices")]
    public class DPTemplateDeviceEntity
    {

        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }
        /// <summary>
        /// DeviceType is required text, while position, module_count and order_number fall back to
        /// 0 in the schema.
        /// </summary>
        [Column(Name = "device_type",  DbType = "VARCHAR(50) NOT NULL")]
        public string DeviceType { get; set; }
        [Column(Name = "position", DbType = "INTEGER DEFAULT 0")]
        public int Position { get; set; }
        [Column(Name = "module_count", DbType = "INTEGER DEFAULT 0")]
        public int ModuleCount { get; set; }
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// Description is the only column that accepts NULL.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
