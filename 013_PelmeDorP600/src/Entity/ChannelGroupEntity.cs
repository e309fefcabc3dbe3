/*
 * Maps a channel_groups row onto properties through System.Data.Linq.Mapping attributes. Each
 * DbType string also carries the column's constraints and defaults. The mapper classes write name
 * and description to these columns with raw SQL, and ChannelGroupViewMapperImpl reads the same
 * column names back, so column renames must be matched there.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    [Table(Name = "channel_groups")]
    public class ChannelGroupEntity
    {
        /// <summary>
        /// The text primary key, up to 50 characters, is matched by id in the UPDATE statements.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        /// <summary>
        /// This is the parent key that ChannelGroupViewMapperImpl filters on to list groups of one
        /// parent.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        [Column(Name = "module_type", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleType { get; set; }

        [Column(Name = "module_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string ModuleTypeName { get; set; }

        /// <summary>
        /// The four count columns each default to 0 in the column definition. The view query
        /// aliases them to DOCount, DICount, AOCount and AICount.
        /// </summary>
        [Column(Name = "do_count", DbType = "INTEGER DEFAULT 0")]
        public int DOCount { get; set; }
        
        [Column(Name = "di_count", DbType = "INTEGER DEFAULT 0")]
        public int DICount { get; set; }

        [Column(Name = "ao_count", DbType = "INTEGER DEFAULT 0")]
        public int AOCount { get; set; }

        [Column(Name = "ai_count", DbType = "INTEGER DEFAULT 0")]
        public int AICount { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }

        /// <summary>
        /// This is the only column here marked CanBeNull. The group mappers store NULL in it
        /// whenever the description passed in is null or empty.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }
    }
}
