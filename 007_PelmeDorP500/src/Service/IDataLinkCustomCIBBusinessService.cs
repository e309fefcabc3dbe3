/*
 * Declares the CI delete call, taking a string and returning nothing.
 */
namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCIBBusinessService
    {
        void DeleteCI(string param);
    }
}
