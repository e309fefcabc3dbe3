/*
 * Holds one row of the joined group and position query. Its property names are the aliases that
 * ChannelGroupViewMapperImpl gives its columns.
 */
using System.Xml.Serialization;

namespace PelmeDor.P600.Entity
{
    public class ChannelGroupViewEntity
    {
        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string ModuleType { get; set; }

        public string ModuleTypeName { get; set; }

        /// <summary>
        /// These are null when the group has no joined position resource of category ChannelGroup.
        /// </summary>
        public string PositionId { get; set; }

        public string PositionName { get; set; }

        public int DOCount { get; set; }

        public int DICount { get; set; }

        public int AOCount { get; set; }

        public int AICount { get; set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }
    }
}
