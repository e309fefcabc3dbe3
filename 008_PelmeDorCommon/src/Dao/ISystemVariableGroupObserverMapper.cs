/*
 * Declares a data-access contract with one int-returning update that takes a group id and a name;
 * the insert, delete and select regions are empty.
 */
namespace PelmeDor.Common.Dao
{
    public interface ISystemVariableGroupObserverMapper
    {
        #region Insert

        #endregion

        #region Delete

        #endregion

        #region Update
        int UpdateName(string groupId, string name);

        #endregion

        #region Select

        #endregion
    }
}
