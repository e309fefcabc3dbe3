/*
 * Presents one debug entry of a compiled method, pairing an IL address with a native address and
 * telling whether that point is a branch, call, return or switch. No property queries the item
 * handle on its own: each one passes the handle back to the owning method, which answers for it,
 * so the method object must stay usable for as long as the item is read.
 */
using System;
using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
    public class EclrDebugInfoItem
    {
        private MetaData metaData;
        private eCLRMethod method;
        private eCLRDebugInfoItem @unmanaged;

        internal EclrDebugInfoItem(MetaData metaData, eCLRMethod method, eCLRDebugInfoItem unmanaged)
        {
            this.metaData = metaData;
            this.method = method;
            this.@unmanaged = unmanaged;
        }

        public uint BranchDestination
        {
            get { return method.GetDebugInfoBranchDestination(@unmanaged); }
        }

        public uint IlAddr
        {
            get { return method.GetDebugInfoIlAddr(@unmanaged); }
        }

        public bool IsBranch
        {
            get { return method.GetDebugInfoIsBranch(@unmanaged); }
        }

        public bool IsCall
        {
            get { return method.GetDebugInfoIsCall(@unmanaged); }
        }

        public bool IsReturn
        {
            get { return method.GetDebugInfoIsReturn(@unmanaged); }
        }

        public bool IsSwitch
        {
            get { return method.GetDebugInfoIsSwitch(@unmanaged); }
        }

        public uint DestinationMethodHandle
        {
            get { return method.GetDebugInfoMethodHandle(@unmanaged); }
        }

        /// <summary>
        /// The Obsolete attribute has its error flag set to true, so any use fails to compile; the
        /// property returns the same value as DestinationMethodHandle.
        /// </summary>
        [Obsolete("Use EclrDebugInfoItem.DestinationMethodHandle instead because it's clearly named.", true)]
        public uint MethodHandle
        {
            get { return method.GetDebugInfoMethodHandle(@unmanaged); }
        }

        public uint NativeAddr
        {
            get { return method.GetDebugInfoNativeAddr(@unmanaged); }
        }

        public uint ReturnHelperDisplacement
        {
            get { return method.GetDebugInfoReturnHelperDisplacement(@unmanaged); }
        }

        public uint SwitchLabelAmount
        {
            get { return method.GetDebugInfoSwitchLabelAmount(@unmanaged); }
        }

        public override string ToString()
        {
            // Both addresses are printed as eight hex digits; for example IlAddr 0x1A and
            // NativeAddr 0x400 give "IL0000001A -> 0x00000400".
            return String.Format("IL{0:X8} -> 0x{1:X8}", IlAddr, NativeAddr);
        }
    }
}
