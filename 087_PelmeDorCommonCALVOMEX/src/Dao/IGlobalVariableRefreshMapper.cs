/*
 * Declares a variable update limited to name and description, keyed by data id.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalVariableRefreshMapper
    {
        int UpdateVariable(string dataId, string name, string desc);
    }
}
