/*
 * Declares one void operation that deletes a reference list given a string argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDSubModuleReferenceBService
    {
        void DeleteReferenceList(string param);
    }
}
