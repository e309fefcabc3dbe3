/*
 * Sets the boolean OPC flag on the variable keyed by variableId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET变量映射器
    /// </summary>
    public interface IProfiNetVariableMapper
    {
        int UpdateOPC(string variableId, bool opc);
    }
}
