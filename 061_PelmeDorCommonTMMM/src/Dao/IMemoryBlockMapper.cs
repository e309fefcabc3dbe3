/*
 * Declares single-field updates on a block, keyed by block id. Each returns an int, which no shown
 * code interprets.
 */
namespace PelmeDor.Common.TMMM.Dao
{
	public interface IMemoryBlockMapper
	{
		int UpdateStartIndex(string blockId, int startIndex);
		int UpdateSize(string blockId, int size);
		int UpdateUsedSize(string blockId, int usedSize);
		int UpdatePrevId(string blockId, string prevId);
		int UpdateNextId(string blockId, string nextId);
		int UpdateFirstId(string blockId, string firstId);
		int UpdateLastId(string blockId, string lastId);
	}
}
