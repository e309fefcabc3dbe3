/*
 * Declares the LOC repeat check, giving a boolean for a string parameter.
 */
namespace PelmeDor.P500.Service
{
    public interface ICustomLOCCheckBusinessService
    {
        bool CheckRepeat(string param);
    }
}
