/*
 * Declares a boolean Check over a string, with the same shape as the float checker.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetIntegerValueChecker
    {
        bool Check(string param);
    }
}
