/*
 * Declares a data-access contract with one int-returning update that takes a variable id, an OPC
 * flag and a string; the insert, delete and select regions hold nothing.
 */
namespace PelmeDor.Common.Dao
{
    public interface ISystemVariableObserverMapper
    {
        #region Insert

        #endregion

        #region Delete

        #endregion

        #region Update
        int UpdateVariable(string variableId,bool opc, string desription);

        #endregion

        #region Select

        #endregion
    }
}
