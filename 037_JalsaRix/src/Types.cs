/*
 * Defines native, byte-packed configuration structures: Config_Parameter nests a Publisher_Para
 * followed by a Subscriber_Para, and each of these holds a timeout, a STRING address and rate
 * settings.
 */
using System;
using System.Runtime.InteropServices;
using System.Iec61131Lib;

namespace JalsaRix {

[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Config_Parameter {
    /// <summary>
    /// Nested structs are stored inline in declaration order, so all publisher fields come before
    /// the subscriber fields in memory.
    /// </summary>
    public Publisher_Para PublisherParameter;                 // Type: Publisher_Para
    public Subscriber_Para SubscriberParameter;               // Type: Subscriber_Para
}

[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Publisher_Para {
    public uint Timeout_Publisher;                            // Type: UDINT
    public IecString80 Multicast_Address_Publisher;           // Type: STRING
    public ushort Publisher_Send_Rate;                        // Type: UINT
}

[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Subscriber_Para {
    public uint Timeout_Subscriber;                           // Type: UDINT
    public IecString80 Multicats_Address_Subscriber;          // Type: STRING
    /// <summary>
    /// Time_To_Live is the only signed field in these structures, so as a short it ranges from
    /// -32768 to 32767.
    /// </summary>
    public short Time_To_Live;                                // Type: INT
    public ushort Request_Rate;                               // Type: UINT
}

}
