/*
 * Supplies SQLite connections to the base connection pool: the constructors pass the connection
 * string and optional capacity up unchanged, and CreateConnection is the only override, building
 * the connection the pool asks for from DataSource.
 */
using System.Data;
using System.Data.SQLite;
using Mimevan.Tools.Db.Local;

namespace Mimevan.Tools.DataBase.SQLite
{
    /// <inheritdoc cref="BaseConnectionPool" />
    /// <summary>
    ///     实现一个执行SQLite数据库访问的连接池
    /// </summary>
    public class SQLiteConnectionPool : BaseConnectionPool, IConnectionPool
    {
        /// <inheritdoc />
        /// <param name="dataSource">
        ///     用于连接数据库的连接语句
        /// </param>
        public SQLiteConnectionPool(string dataSource) : base(dataSource)
        {
        }

        /// <inheritdoc />
        /// <param name="dataSource">
        ///     用于连接数据库的连接语句
        /// </param>
        /// <param name="maxConNum">
        ///     连接池最大容量
        /// </param>
        public SQLiteConnectionPool(string dataSource, int maxConNum) : base(dataSource, maxConNum)
        {
        }

        /// <inheritdoc />
        /// <summary>
        ///     创建一个使用<see cref="DataSource" />的数据库连接
        /// </summary>
        /// <returns>
        ///     数据库连接
        /// </returns>
        protected override IDbConnection CreateConnection()
        {
            // Each call returns a new SQLiteConnection object, which its constructor does not
            // open.
            return new SQLiteConnection(DataSource);
        }
    }
}
