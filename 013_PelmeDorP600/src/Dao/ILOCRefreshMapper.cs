/*
 * Declares LOC updates keyed either by its own id or by parent id.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface ILOCRefreshMapper
    {
        int UpdateLOC(string locId, string name, string desc);

        int UpdateLOCByParentId(string parentId, string name, string desc);
    }
}
