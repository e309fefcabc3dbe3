using System;
using Mimevan.Tools.Db.Local;

namespace ValriNia
{
    /// <summary>
    /// TSqlSessionFactory
    /// </summary>
    public interface ITSqlSessionFactory : ISqlSessionFactory, IDisposable
    {
        /// <summary>
        /// 資料來源
        /// </summary>
        string DataSource { get; set; }
    }
}
