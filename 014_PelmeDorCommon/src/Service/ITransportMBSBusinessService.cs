/*
 * Declares a pair of operations that enable or disable an MBS identified by a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportMBSBusinessService
    {
        void EnableMBS(string param);

        void DisableMBS(string param);
    }
}
