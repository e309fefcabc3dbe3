/*
 * Maps a dp_template_configs row holding an id, a parent id, a name, optional source and target
 * file paths, a target file name, a device count, an order number and an optional description.
 */
using Mimevan.Tools.DataBase.SQLite;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "dp_template_configs")]
    public class DPTemplateConfigEntity
    {
        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
        public string Id { get; set; }
        [Column(Name = "parent_id",DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
        /// <summary>
        /// Name is VARCHAR(50) NOT NULL, the column UpdateConfig rewrites together with
        /// description.
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }
        /// <summary>
        /// The three file columns may be NULL, so code reading a config must handle one that has no
        /// paths.
        /// </summary>
        [Column(Name = "source_file_path", DbType = "VARCHAR(500)", CanBeNull = true)]
        public string SourceFilePath { get; set; }
        [Column(Name = "targe_file_path", DbType = "VARCHAR(500)", CanBeNull = true)]
        public string TargeFilePath { get; set; }
        [Column(Name = "targe_file_name",DbType = "VARCHAR(50)", CanBeNull = true)]
        public string TargeFileName { get; set; }
        [Column(Name = "device_count", DbType = "INTEGER DEFAULT 0")]
        public int DeviceCount { get; set; }
        /// <summary>
        /// order_number is the value UpdateOrderNumber shifts down among rows that share the same
        /// parent_id.
        /// </summary>
        [Column(Name = "order_number",DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        [Column(Name = "description",DbType ="VARCHAR(200)",CanBeNull = true)]
        public string Description { get; set; }
    }
}
