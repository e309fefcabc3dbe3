/*
 * Data-access contract that ProjectServiceImpl uses to write the splitter distance.
 */
using Mimevan.Tools.DataBase;

namespace PelmeDor.P500.Dao {
    public interface IProjectMapper { 
        int UpdateSplitterDistance(int param);
    }
}
