/*
 * Declares a data-access contract with one int-returning update that sets a boolean OPC flag for a
 * variable id; the other regions are empty.
 */
namespace PelmeDor.Common.Dao
{
    public interface ISystemVariableMapper
    {
        #region Insert

        #endregion

        #region Delete

        #endregion

        #region Update
        int UpdateOPC(string variableId, bool opc);

        #endregion

        #region Select

        #endregion
    }
}
