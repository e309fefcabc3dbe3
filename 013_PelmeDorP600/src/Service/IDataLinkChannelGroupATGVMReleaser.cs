/*
 * Declares a group deletion keyed by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupATGVMReleaser
    {
        void DeleteGroup(string param);
    }
}
