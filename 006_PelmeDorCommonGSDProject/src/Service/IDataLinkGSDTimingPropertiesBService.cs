/*
 * Declares one void operation deleting properties selected by a string parent argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTimingPropertiesBService
    {
        void DeletePropertiesByParentId(string param);
    }
}
