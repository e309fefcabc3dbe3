/*
 * Maps a channel_group_hubs row (id, parent, name, optional description) through LINQ to SQL
 * mapping attributes.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    [Table(Name = "channel_group_hubs")]
    public class ChannelGroupHubEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        /// <summary>
        /// ChannelGroupHubMapperImpl matches on this column when it renames hubs, so every hub
        /// sharing a parent is updated together.
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }
    }
}
