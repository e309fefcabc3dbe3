/*
 * Defines the SQLite row mappings and repository contexts for the GSD data source, plus a read
 * query that joins device access point items to their files. It also supplies configuration values
 * for the GSD language, root folder and lock name. Table and Column attributes map entity
 * properties to gsd_* tables, and each DbContext subclass is registered by name against the "GSD"
 * data source without adding anything to its base. The view mapper fills a plain class through
 * column aliases rather than a table mapping, and the configuration class computes its root folder
 * in its constructor.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Db.Local;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.IO;
using System.Text;

namespace PelmeDor.Common.GSD.Entity
{
    /// <summary>
    /// Each row is one text entry. ParentId, GSDId and GSDValue are NOT NULL, and OrderNumber
    /// defaults to 0 when the column is not set.
    /// </summary>
    [Table(Name = "gsd_texts")]
    public class GSDTextEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "gsd_value", DbType = "VARCHAR(500) NOT NULL")]
        public string GSDValue { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}

namespace PelmeDor.Common.GSD.Entity
{
    /// <summary>
    /// Links a parent row to a value by id and also carries a file_id. Every column except the key
    /// is declared NOT NULL.
    /// </summary>
    [Table(Name = "gsd_value_references")]
    public class GSDValueReferenceEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "file_id", DbType = "VARCHAR(50) NOT NULL")]
        public string FileId { get; set; }

        [Column(Name = "value_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ValueId { get; set; }
    }
}

namespace PelmeDor.Common.GSD.Entity
{
    [Table(Name = "gsd_values")]
    public class GSDValueEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        /// <summary>
        /// This column is marked CanBeNull, unlike the other non-key columns here, so a value row
        /// may have no help text.
        /// </summary>
        [Column(Name = "help_text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string HelpTextId { get; set; }
    }
}

namespace PelmeDor.Common.GSD.Entity
{
    /// <summary>
    /// This class has no Table attribute and is filled only from the aliased result columns of
    /// SelectDeviceList. Its property names must therefore match the AS aliases in that query.
    /// </summary>
    public class GSDDeviceAccessPointItemViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string GSDId { get; set; }
        public string DNSCompatibleName { get; set; }
        public string FileName { get; set; }
    }
}

namespace PelmeDor.Common.GSD.Dao
{
    /// <summary>
    /// Each of these contexts is an empty subclass whose attribute registers it under its class
    /// name for the "GSD" data source. All of their behaviour comes from the generic SQLite base.
    /// </summary>
    [AppRepository(Name = "GSDCategoryReferenceDbContext", Type = typeof(GSDCategoryReferenceDbContext), DataSource = "GSD")]
    public class GSDCategoryReferenceDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDCategoryReferenceEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDCategoryDbContext", Type = typeof(GSDCategoryDbContext), DataSource = "GSD")]
    public class GSDCategoryDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDCategoryEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDDeviceAccessPointItemDbContext", Type = typeof(GSDDeviceAccessPointItemDbContext), DataSource = "GSD")]
    public class GSDDeviceAccessPointItemDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDDeviceAccessPointItemEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDDeviceIdentityDbContext", Type = typeof(GSDDeviceIdentityDbContext), DataSource = "GSD")]
    public class GSDDeviceIdentityDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDDeviceIdentityEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDFamilyDbContext", Type = typeof(GSDFamilyDbContext), DataSource = "GSD")]
    public class GSDFamilyDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDFamilyEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDFileDbContext", Type = typeof(GSDFileDbContext), DataSource = "GSD")]
    public class GSDFileDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDFileEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDLanguageDbContext", Type = typeof(GSDLanguageDbContext), DataSource = "GSD")]
    public class GSDLanguageDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDLanguageEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDModuleInfoDbContext", Type = typeof(GSDModuleInfoDbContext), DataSource = "GSD")]
    public class GSDModuleInfoDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDModuleInfoEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDProjectDbContext", Type = typeof(GSDProjectDbContext), DataSource = "GSD")]
    public class GSDProjectDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDProjectEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDTextDbContext", Type = typeof(GSDTextDbContext), DataSource = "GSD")]
    public class GSDTextDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDTextEntity> { }
}

namespace PelmeDor.Common.GSD.Dao
{
    [AppRepository(Name = "GSDTextReferenceDbContext", Type = typeof(GSDTextReferenceDbContext), DataSource = "GSD")]
    public class GSDTextReferenceDbContext : Mimevan.Tools.DataBase.SQLite.BaseSQLiteDbContext<Entity.GSDTextReferenceEntity> { }
}

namespace PelmeDor.Common.GSD.Dao.Impl
{
    [AppRepository(Name = "GSDDeviceAccessPointItemViewMapper", Type = typeof(IGSDDeviceAccessPointItemViewMapper), DataSource = "GSD")]
    public class GSDDeviceAccessPointItemViewMapperImpl : Mimevan.Tools.DataBase.Dao.BaseDao, IGSDDeviceAccessPointItemViewMapper
    {
        /// <summary>
        /// Returns every device access point item with its file name, ordered by file name and then
        /// by the item's order_number within that file.
        /// </summary>
        public List<Entity.GSDDeviceAccessPointItemViewEntity> SelectDeviceList()
        {
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append("d.id AS Id, ");
            sql.Append("d.parent_id AS ParentId, ");
            sql.Append("d.gsd_id AS GSDId, ");
            sql.Append("d.dns_compatible_name AS DNSCompatibleName, ");
            sql.Append("f.name AS FileName ");
            sql.Append("FROM gsd_device_access_point_items d ");
            // The LEFT JOIN keeps items whose parent_id matches no file. Those rows come back with
            // FileName null and sort first, since SQLite orders nulls before other values in
            // ascending order.
            sql.Append("LEFT JOIN gsd_files f ON f.id = d.parent_id ");
            sql.Append("ORDER BY f.name, d.order_number");
            var list = Mimevan.Tools.Convert.ToList<Entity.GSDDeviceAccessPointItemViewEntity>(this.SqlRunner.Query(sql.ToString()));
            // A null or empty result is turned into null rather than an empty list, so callers
            // must check for null before iterating.
            if (list != null && list.Count > 0)
            {
                return list;
            }

            return null;
        }
    }
}

namespace PelmeDor.Common.GSD.Impl
{
    [AppConfig]
    public class GSDCofigurationImpl : IGSDCofiguration
    {
        NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This is the injected culture name, and it drives GSDLanguage below.
        /// </summary>
        [AppResource("Language")]
        public string Language;

        [AppConfig(Name = "GSDLanguage")]
        public string GSDLanguage
        {
            // Maps the application culture to a GSD text language: "zh-CN" gives "zh", and any
            // other value, including null or "zh-TW", gives "en".
            get
            {
                var result = "en";
                if (this.Language == "zh-CN")
                {
                    result = "zh";
                }

                return result;
            }
        }

        /// <summary>
        /// A plain backing field. The property adds no checks, so a null or relative path assigned
        /// through the setter is kept as is.
        /// </summary>
        private string __GSDRootPath;

        [AppConfig(Name = "GSDRootPath")]
        public string GSDRootPath
        {
            get
            {
                return this.__GSDRootPath;
            }

            set
            {
                this.__GSDRootPath = value;
            }
        }

        [AppConfig(Name = "GSDLockName")]
        public string GSDLockName
        {
            // Returns a fixed name regardless of configuration, so every instance reports the same
            // lock name.
            get
            {
                return "SytavikSystemGSDFileManager";
            }
        }

        /// <summary>
        /// Builds the default root as CommonDocuments\Sytavik\PelmeDor\GSD; a configured
        /// GSDRootPath can replace it through the setter.
        /// </summary>
        public GSDCofigurationImpl()
        {
            var myDocument = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            var sytavik = Path.Combine(myDocument, "Sytavik");
            var pelmeDor = Path.Combine(sytavik, "PelmeDor");
            var appDirectory = Path.Combine(pelmeDor, "GSD");
            // The XML subfolder is only checked for existence here; this constructor does not
            // create it.
            var dataDirectory = Path.Combine(appDirectory, "XML");

            if (!Directory.Exists(dataDirectory))
            {
                try
                {
                    // CreateDirectory also creates any missing parent folders along the path. If
                    // it fails, the error is only logged and the constructor still completes.
                    Directory.CreateDirectory(appDirectory);
                }
                catch (Exception e)
                {
                    this.log.Error(e, "无法创建GSD根目录");
                }
            }

            // The root path is assigned whether or not the folder exists or could be created, so
            // it may point at a missing directory.
            this.__GSDRootPath = appDirectory;
        }
    }
}
