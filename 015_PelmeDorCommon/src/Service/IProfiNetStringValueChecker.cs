/*
 * Declares a boolean Check over a string, with the same shape as the numeric checkers.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetStringValueChecker
    {
        bool Check(string param);
    }
}
