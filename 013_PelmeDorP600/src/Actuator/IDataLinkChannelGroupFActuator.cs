/*
 * Contract for deleting a channel group identified by a string parameter.
 */
namespace PelmeDor.P600.Actuator
{
    public interface IDataLinkChannelGroupFActuator
    {
        void DeleteGroup(string param);
    }
}
