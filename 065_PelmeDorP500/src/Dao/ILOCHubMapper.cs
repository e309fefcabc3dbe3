/*
 * Updates a hub's name and description by hub id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface ILOCHubMapper
    {
        int UpdateHub(string hubId, string name, string desc);
    }
}
