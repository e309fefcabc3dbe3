/*
 * Declares a CI repeat check, giving a boolean for a string parameter.
 */
namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCICheckService
    {
        bool CheckRepeat(string param);
    }
}
