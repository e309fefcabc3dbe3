/*
 * Declares deletion of a COM port list identified by a single string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCOMPortBService
    {
        void DeletePortList(string param);
    }
}
