/*
 * Maps one row of the binary_resources table, a metadata record whose id also names the .bin file
 * that holds the bytes. The parent id is required; category and description are optional.
 */
using Mimevan.Tools.DataBase;
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.TRSM.Entity {
    [Table(Name = "binary_resources")]
    public class BinaryResourceEntity {
        [Column(DbType = "VARCHAR(50)", IsPrimaryKey = true, Name = "id")]
        public String Id { get; set; }
        [Column(DbType = "VARCHAR(50) NOT NULL", Name = "parent_id")]
        public String ParentId { get; set; }
        [Column(DbType = "VARCHAR(50)", Name = "category", CanBeNull = true)]
        public String Category { get; set; }
        [Column(DbType = "VARCHAR(200)", Name = "description", CanBeNull = true)]
        public String Description { get; set; }
    }
}
