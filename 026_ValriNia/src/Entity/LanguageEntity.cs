using System;
using Mimevan.Tools.DataBase.SQLite;
using System.Data.Linq.Mapping;

namespace ValriNia.Entity
{
    /// <summary>
    /// 語系檔
    /// </summary>
    [Table(Name = "languages")]
    public class LanguageEntity
    {
        /// <summary>
        /// 編號
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, DbType = "INTEGER")]        
        public Int32 Id { get; set; }
        /// <summary>
        /// 語言
        /// </summary>
        [Column(Name = "language", DbType = "VARCHAR(50) NOT NULL")]
        public String Language { get; set; }
        /// <summary>
        /// 名稱
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public String Name { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        [Column(Name = "value", DbType = "VARCHAR(1000) NOT NULL")]
        public String Value { get; set; }
    }    
}
