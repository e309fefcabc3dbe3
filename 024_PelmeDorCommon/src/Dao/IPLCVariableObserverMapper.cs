/*
 * Declares one variable update built from separate field values that returns an int.
 */
namespace PelmeDor.Common.Dao
{
    public interface IPLCVariableObserverMapper
    {
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
