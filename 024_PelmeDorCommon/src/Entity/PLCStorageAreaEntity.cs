/*
 * Maps plc_storage_areas, which holds named areas per parent. Groups and variables refer to an
 * area by its name.
 */
namespace PelmeDor.Common.Entity
{
    [System.Data.Linq.Mapping.Table(Name = "plc_storage_areas")]
    public class PLCStorageAreaEntity
    {
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// The first sort key for the group and variable lists. A missing area sorts ahead of every
        /// numbered area.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
