/*
 * Declares one lookup that takes a string and returns a string.
 */
namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBooleanService
    {
        string GetGroupByParentId(string param);
    }
}
