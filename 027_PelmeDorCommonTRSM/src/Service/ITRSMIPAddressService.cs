/*
 * TRSMIPAddressController forwards both members here; the address travels as a plain string.
 */
namespace PelmeDor.Common.TRSM.Service {
    public interface ITRSMIPAddressService {
        string GetIPAddress();

        void UpdateIPAddress(string param);
    }
}
