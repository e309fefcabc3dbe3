/*
 * Declares one query that returns a used size as an int.
 */
namespace PelmeDor.Common.TMMM.Dao
{
	public interface IMemoryGroupViewMapper
	{
		int SelectUsedSize(string param);
	}
}
