/*
 * Declares project persistence for the splitter distance and the hardware version string, each
 * returning an int.
 */
namespace PelmeDor.P600.Dao
{
    public interface IProjectMapper
    {
        int UpdateSplitterDistance(int param);

        int UpdateHardwareVersion(string param);
    }
}
