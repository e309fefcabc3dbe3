/*
 * Declares the single update that binds or clears a pointer's data id.
 */
namespace PelmeDor.Common.TMMM.Dao
{
    public interface IMemoryBlockPointerMapper
    {
        int UpdateDataId(string pointerId, string dataId);
    }
}
