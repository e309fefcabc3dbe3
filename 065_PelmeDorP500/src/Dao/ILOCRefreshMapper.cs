/*
 * Updates a LOC's name, order number and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface ILOCRefreshMapper
    {
        int UpdateLOC(string locId, string name, int orderNumber, string desc);
    }
}
