/*
 * Declares an update that sets the OPC flag on the variable with a given data id.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalVariableOPCMapper
    {
        int UpdateOPC(string dataId, bool opc);
    }
}
