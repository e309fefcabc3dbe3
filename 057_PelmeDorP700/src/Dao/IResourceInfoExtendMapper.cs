/*
 * Data-access contract that sets the hardware version of one resource by its id.
 */
using Mimevan.Tools.App.Local;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IResourceInfoExtendMapper
    {
        void UpdateHardwareVersion(string resourceId, string hardwareVersion);
    }
}
