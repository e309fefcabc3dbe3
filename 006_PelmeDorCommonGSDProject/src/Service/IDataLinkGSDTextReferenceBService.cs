/*
 * Declares one void operation deleting references selected by a string parent argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTextReferenceBService
    {
        void DeleteReferenceByParentId(string param);
    }
}
