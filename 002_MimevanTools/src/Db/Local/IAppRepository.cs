/*
 * Contract for a repository that holds a settable ISqlSession.
 */
using Mimevan.Tools.DataBase;

namespace Mimevan.Tools.Db.Local
{
    public interface IAppRepository
    {
        ISqlSession SqlSession { get; set; }
    }
}
