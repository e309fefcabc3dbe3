using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;


namespace System.Runtime.Remoting
{
    /// <summary>
    /// This class provides helpers for toggling remoting configuration information at runtime.
    /// </summary>
    internal static class RemotingConfiguration
    {
        /// <summary>
        /// Adds a configured SAO or Singleton server-activated-type to the list of
        /// registered well known types.
        /// </summary>
        /// <param name="type">
        /// The type object to be registered as a well-known type
        /// </param>
        /// <param name="objectUri">
        /// The object Uri to be registered for the remote objects of this type
        /// </param>
        /// <param name="mode">
        /// The WellKnownObjectMode: either Singleton or SingleCall
        /// </param>
        internal static void RegisterWellKnownServiceType(
                                                         Type type,
                                                         String objectUri,
                                                         WellKnownObjectMode mode)
        {
        }
    }

}
