/*
 * Declares resolving a file name string from one string argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDFileCService
    {
        string GetFileName(string param);
    }
}
