/*
 * Declares a data-access contract whose only member is an int-returning update that takes a group
 * id, a name and a description; the other regions are empty.
 */
namespace PelmeDor.Common.Dao
{
    public interface ISystemVariableGroupMapper
    {
        #region Insert

        #endregion

        #region Delete

        #endregion

        #region Update
        int UpdateGroup(string groupId,string name, string desc);

        #endregion

        #region Select

        #endregion
    }
}
