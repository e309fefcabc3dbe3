/*
 * Declares the CI repeat check, giving a boolean for a string parameter.
 */
namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCICheckBusinessService
    {
        bool CheckRepeat(string param);
    }
}
