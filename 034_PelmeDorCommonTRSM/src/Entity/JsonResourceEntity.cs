/*
 * Maps one row of json_resources: a string id as primary key, a required parent id, and an
 * optional category and description. The JSON content itself is kept in a file named after the id.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.TRSM.Entity {
	[Table(Name = "json_resources")]
	public class JsonResourceEntity {
		[Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
		public string Id {get; set;}
		[Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
		public string ParentId { get; set; }
		[Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
		public string Category { get; set; }
		[Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
		public string Description { get; set; }
	}
}
