/*
 * Maps one row of dp_template_channel_groups through System.Data.Linq.Mapping attributes, each
 * Column attribute giving the column name and SQL type. A row points to its parent by ParentId and
 * carries module, signal, I/O and data type text, per-kind channel counts, input and output
 * addresses, and an order_number among its siblings.
 */
using Mimevan.Tools.DataBase.SQLite;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "dp_template_channel_groups")]
    public class DPTemplateChannelGroupEntity
    {
        /// <summary>
        /// The primary key is a VARCHAR(50) string, so the caller must supply the id; no numeric
        /// autoincrement is declared.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id {  get; set; }
        [Column(Name = "parent_id",DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
        [Column(Name = "name", DbType = "VARCHAR(200) NOT NULL")]
        public string Name { get; set; }
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }
        [Column(Name = "module_type",DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleType { get;  set; }
        [Column(Name = "module_type_name", DbType = "VARCHAR(200) NOT NULL")]
        public string ModuleTypeName { get;  set; }
        /// <summary>
        /// Integer columns default to 0 in the schema, which matches the value of an unset C# int
        /// property.
        /// </summary>
        [Column(Name = "position", DbType = "INTEGER DEFAULT 0")]
        public int Position { get; set; }
        [Column(Name = "signal_type", DbType = "VARCHAR(10) NOT NULL")]
        public string SignalType { get; set; }
        [Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public string IOType { get; set; }
        [Column(Name = "data_type",DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }
        /// <summary>
        /// ChannelCount and the DO, DI, AO and AI counts are separate columns stored independently
        /// of one another.
        /// </summary>
        [Column(Name = "channel_count", DbType = "INTEGER DEFAULT 0")]
        public int ChannelCount { get; set; }
        [Column(Name = "do_count",DbType = "INTEGER DEFAULT 0")]
        public int DOCount { get; set; }
        [Column(Name = "di_count",DbType = "INTEGER DEFAULT 0")]
        public int DICount { get; set; }
        [Column(Name = "ao_count",DbType = "INTEGER DEFAULT 0")]
        public int AOCount { get; set; }
        [Column(Name = "ai_count",DbType = "INTEGER DEFAULT 0")]
        public int AICount { get; set; }
        /// <summary>
        /// The input and output addresses are plain integers with a default of 0.
        /// </summary>
        [Column(Name = "input_address",DbType = "INTEGER DEFAULT 0")]
        public int InputAddress { get; set; }
        [Column(Name = "output_address",DbType = "INTEGER DEFAULT 0")]
        public int OutputAddress { get; set; }
        [Column(Name = "order_number",DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// Description is the only column allowed to be NULL; every other text column is NOT NULL,
        /// and every int column has a default.
        /// </summary>
        [Column(Name = "description",DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
