/*
 * Declares one void operation deleting references selected by a string parent argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDValueReferenceBService
    {
        void DeleteReferenceByParentId(string param);
    }
}
