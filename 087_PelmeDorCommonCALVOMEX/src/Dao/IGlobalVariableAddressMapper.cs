/*
 * Declares an update that stores the address and bit offsets for a variable's data id.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalVariableAddressMapper
    {
        int UpdateAddress(string dataId, int addrOffset, int bitOffset);
    }
}
