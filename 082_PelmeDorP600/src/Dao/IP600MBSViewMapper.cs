using PelmeDor.Common.Dao;

namespace PelmeDor.P600.Dao
{
    /// <summary>
    /// P600 MBS视图数据访问: the P600 bean of the MBS view mapper.
    /// </summary>
    public interface IP600MBSViewMapper : IMBSViewMapper
    {
    }
}
