/*
 * Gives each data access object one SQL runner, created on first use from its SqlSession and
 * disposed before the base repository's own disposal.
 */
using Mimevan.Tools.Db.Local;

namespace Mimevan.Tools.DataBase.Dao
{
    /// <inheritdoc />
    /// <summary>
    ///     基础的数据访问对象
    /// </summary>
    public abstract class BaseDao : BaseAppRepository, IAppRepository
    {
        private ISqlRunner __SqlRunner;

        /// <summary>
        ///     获取SQL执行器
        /// </summary>
        public ISqlRunner SqlRunner
        {
            get
            {
                if (__SqlRunner == null) __SqlRunner = new DaoSqlRunner(SqlSession);

                return __SqlRunner;
            }
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            if (__SqlRunner != null)
            {
                __SqlRunner.Dispose();
                // Cleared so a later read of SqlRunner builds a fresh runner instead of returning
                // the disposed one.
                __SqlRunner = null;
            }

            base.Dispose();
        }
    }
}
