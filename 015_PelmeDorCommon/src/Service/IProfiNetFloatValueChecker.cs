/*
 * Declares a Check method that takes a string and returns a boolean result.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetFloatValueChecker
    {
        bool Check(string param);
    }
}
