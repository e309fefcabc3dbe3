/*
 * Declares a CI delete call, taking a string and returning nothing.
 */
namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCIBService
    {
        void DeleteCI(string param);
    }
}
