/*
 * Declares one void operation that deletes an item list given a string argument.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDSubSlotItemBService
    {
        void DeleteItemList(string param);
    }
}
