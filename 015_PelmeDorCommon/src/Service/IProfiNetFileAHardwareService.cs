/*
 * Declares a lookup that maps a file name string to a file id string.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetFileAHardwareService
    {
        string GetFileIdByName(string param);
    }
}
