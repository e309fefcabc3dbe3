/*
 * Declares one void operation that deletes a text list given a string argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTextBService
    {
        void DeleteTextList(string param);
    }
}
