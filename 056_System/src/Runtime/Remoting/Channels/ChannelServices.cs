using System.Runtime.Remoting.Channels;

namespace System.Runtime.Remoting.Channels
{
    /// <summary>
    /// This class holds the global table of channels and provides static methods
    /// to manipulate the table.
    /// </summary>
    internal sealed class ChannelServices
    {
        /// <summary>
        /// Registers a channel to enable applications to publish or consume remote objects.
        /// </summary>
        /// <param name="channel">
        /// The channel to register. The value of this parameter can be retrieved from the 
        /// <see cref="IChannel"/> interface.
        /// </param>
        /// <param name="ensureSecurity">
        /// true to require that the remote objects that are exposed through the given channel
        /// implement the <see cref="ISecurableChannel"/> interface and that security be enabled
        /// on it; otherwise, false if security is not required.
        /// </param>
        internal static void RegisterChannel(IChannel channel, bool ensureSecurity)
        {
        }

        /// <summary>
        /// Unregisters a channel and stops listening for incoming calls on that channel.
        /// </summary>
        /// <param name="channel">
        /// The channel to unregister. The value of this parameter can be retrieved from the 
        /// <see cref="IChannel"/> interface.
        /// </param>
        internal static void UnregisterChannel(IChannel channel)
        {
        }
    }
}
