/*
 * Declares a LOC repeat check, giving a boolean for a string parameter.
 */
namespace PelmeDor.P500.Service
{
    public interface ICustomLOCCheckService
    {
        bool CheckRepeat(string param);
    }
}
