/*
 * Maps default_mqtt_variables through LINQ to SQL attributes. Both variable mappers rewrite its
 * name, opc and description by hand-built SQL, and DefaultMQTTVariableMapperImpl also rewrites
 * data_type and io_type.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity {
    [Table(Name = "default_mqtt_variables")]
    public class DefaultMQTTVariableEntity {

        [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(20) NOT NULL")]
        public string DataType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(20) NOT NULL")]
        public string IOType { get; set; }

        /// <summary>
        /// opc is a BOOLEAN defaulting to FALSE; the mappers write it as a TRUE or FALSE literal.
        /// </summary>
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }

        /// <summary>
        /// createtime is kept as text, and neither mapper's UPDATE changes it.
        /// </summary>
        [Column(Name = "createtime", DbType = "VARCHAR(50) NOT NULL")]
        public string CreateTime { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Nullable; the mappers store a null or empty description as NULL here.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
