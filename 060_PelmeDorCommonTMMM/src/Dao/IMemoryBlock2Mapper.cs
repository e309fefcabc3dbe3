/*
 * Declares two updates to a memory block keyed by its block id, each returning an int.
 */
namespace PelmeDor.Common.TMMM.Dao
{
    public interface IMemoryBlock2Mapper
    {
        int UpdateDataId(string blockId, string dataId);

        int UpdateBlock(string blockId, string storageArea, string category, string desc);
    }
}
