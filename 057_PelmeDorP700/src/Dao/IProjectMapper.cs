/*
 * Data-access contract for storing the splitter distance value.
 */
using Mimevan.Tools.App.Local;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IProjectMapper
    {
        int UpdateSplitterDistance(int param);
    }
}
