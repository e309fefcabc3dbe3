using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "ProjectMapper", Type = typeof(IProjectMapper))]
    public class ProjectMapperImpl : BaseDao, IProjectMapper
    {
        public int UpdateSplitterDistance(int param)
        {
            return SqlRunner.Update("UPDATE project SET splitter_distance = " + param);
        }
    }
}
