/*
 * Declares deletion of an Ethernet port list identified by a single string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkETHPortBService
    {
        void DeletePortList(string param);
    }
}
