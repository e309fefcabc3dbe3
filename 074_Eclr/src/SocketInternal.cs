/*
 * Socket operations on a SocketInfoInternal passed by reference, so a call can update its handle
 * and error code in place. Addresses travel as EndPointInternal, also by reference, and data
 * travels as a byte pointer with an Int32 length. SelectModeInternal numbers the select modes,
 * while Poll itself takes the mode as a plain Int32 along with a UInt32 wait.
 */
namespace Eclr
{
	using System;

    /// <summary>
    /// The values are explicit, so a member cast to Int32 keeps its number even if the members are
    /// reordered.
    /// </summary>
    public enum SelectModeInternal
    {
        SelectRead = 0,
        SelectWrite = 1,
        [Obsolete("Currently not in use")]
        SelectError = 2,
        SelectConnect = 3,
        SelectAccept = 4,
    }

    [Native]
    public static class SocketInternal
    {
        /// <summary>
        /// Returns nothing, so the only result is what lands in socketInfo's SocketHandle and
        /// ErrorCode.
        /// </summary>
        public static void Create(ref SocketInfoInternal socketInfo
                                                          , Int32 sockType
                                                          , Int32 protType)
        {
        }

        public static Boolean Close(ref SocketInfoInternal socketInfo)
        {
            return false;
        }

        unsafe public static Int32 SendTo(ref SocketInfoInternal socketInfo
                                         , ref EndPointInternal address
                                         , byte* buffer
                                         , Int32 length)
        {
            return -1;
        }

        /// <summary>
        /// The endpoint is passed by ref, so the call can write an address back into it.
        /// </summary>
        unsafe public static Int32 ReceiveFrom(ref SocketInfoInternal socketInfo
                                            , ref EndPointInternal address
                                            , byte* buffer
                                            , Int32 length)
        {
            return -1;
        }

        unsafe public static Int32 Send(ref SocketInfoInternal socketInfo
                                             , byte* buffer
                                             , Int32 length)
        {
            return -1;
        }

        unsafe public static Int32 Receive(ref SocketInfoInternal socketInfo, byte* buffer
                                              , Int32 length)
        {
            return -1;
        }

        /// <summary>
        /// Returns a raw void* handle instead of a SocketInfoInternal, and the endpoint is passed
        /// by ref so it can be written.
        /// </summary>
        unsafe public static void* Accept(ref SocketInfoInternal socketInfo
                                        , ref EndPointInternal address)
        {
            return null;
        }

        public static Boolean Bind(ref SocketInfoInternal socketInfo
                                 , ref EndPointInternal address)
        {
            return false;
        }

        public static Boolean Connect(ref SocketInfoInternal socketInfo
                                    , ref EndPointInternal address)
        {
            return false;
        }

        public static Boolean Listen(ref SocketInfoInternal socketInfo, Int32 backlog)
        {
            return false;
        }

        /// <summary>
        /// Takes the mode as an Int32 and the wait as a UInt32 named microsecs, and returns a
        /// Boolean.
        /// </summary>
        public static Boolean Poll(ref SocketInfoInternal socketInfo,
                                     Int32 mode,UInt32 microsecs)
        {
            return false;
        }

        public static void SetSocketOption(ref SocketInfoInternal socketInfo, 
                                           Int32 socketOptionName, 
                                           Int32 optionValue)
        {
        }

        public static int GetSocketOption(ref SocketInfoInternal socketInfo, 
                                          int socketOptionName)
        {
            return 0;
        }
    }
}
