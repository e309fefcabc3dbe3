/*
 * Maps the project table to a class through LINQ to SQL attributes, one property per column, each
 * with its default.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// The P500 project's one row (table project of the template P500.db).
    /// </summary>
    [Table(Name = "project")]
    public class ProjectEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'P500'")]
        public string Name { get; set; }

        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v1.0'")]
        public string Version { get; set; }

        /// <summary>
        /// Width of the explorer's left pane. P500TRExplorer reads it back and never applies less
        /// than 200, which is also the column default.
        /// </summary>
        [Column(Name = "splitter_distance", DbType = "INTEGER DEFAULT 200")]
        public int SplitterDistance { get; set; }

        /// <summary>
        /// Defaults to false when an insert leaves it out.
        /// </summary>
        [Column(Name = "is_simulation", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsSimulation { get; set; }

        /// <summary>
        /// The only nullable column, holding up to 200 characters.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
