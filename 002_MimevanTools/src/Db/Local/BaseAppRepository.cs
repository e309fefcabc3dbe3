/*
 * Base repository that only holds an SQL session, which is assigned from outside and dropped on
 * Dispose.
 */
#pragma warning disable
namespace Mimevan.Tools.Db.Local
{
    /// <summary>
    /// 持久层接口的基础实现，需要关联数据源
    /// </summary>
    public class BaseAppRepository : IAppRepository
    {
        private ISqlSession __SqlSession;
        public ISqlSession SqlSession
        {
            set
            {
                __SqlSession = value;
            }
            get { return __SqlSession; }
        }

        public virtual void Dispose()
        {
            // Only the reference is cleared; the session object itself is not disposed here.
            SqlSession = null;
        }
    }
}
