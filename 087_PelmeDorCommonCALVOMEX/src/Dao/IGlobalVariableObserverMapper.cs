/*
 * Declares a variable update that, unlike the other mappers, also writes a default value.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalVariableObserverMapper
    {
        int UpdateVariable(string dataId, string name, string dataType, bool opc, string defaultValue, string desc);
    }
}
