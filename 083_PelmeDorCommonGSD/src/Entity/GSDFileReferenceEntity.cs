/*
 * Maps the gsd_file_references table for LINQ to SQL, pairing a required file id with a required
 * data id. The row has no parent column.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd 文件数据表
    [Table(Name = "gsd_file_references")]
    public class GSDFileReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "data_id", DbType = "VARCHAR(50) NOT NULL")]
        public string DataId { get; set; }
    }
}
