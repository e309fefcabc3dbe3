/*
 * Declares resolving a file path string from a string name argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDFileAHardwareService
    {
        string GetFilePathByName(string param);
    }
}
