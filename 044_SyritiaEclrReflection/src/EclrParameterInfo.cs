/*
 * Describes one method argument or return value for reflection, holding its unmanaged type plus a
 * register-mapped flag and a frame offset supplied by EclrMethodInfo. The type is wrapped again on
 * each read, and Name throws because no names are available.
 */
using System;
using System.Reflection;
using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
    public class EclrParameterInfo : ParameterInfo
    {
        private MetaData metaData;
        private eCLRType @unmanaged;
        private bool isRegisterMapped;
        private int frameOffset;

        internal EclrParameterInfo(MetaData metaData, eCLRType unmanaged, bool isRegisterMapped, int frameOffset)
        {
            this.metaData = metaData;
            this.@unmanaged = unmanaged;
            this.isRegisterMapped = isRegisterMapped;
            this.frameOffset = frameOffset;
        }

        public override string Name
        {
            get { throw new NotSupportedException("This property is not supported by Eclr"); }
        }

        public override Type ParameterType
        {
            get
            {
                Type result = null;
                // GetParameters passes argument types through without checking them, so a missing
                // type shows up here as a null ParameterType rather than as an exception.
                if (@unmanaged != null)
                {
                    result = new EclrType(metaData, @unmanaged);
                }
                return result;
            }
        }

        public int FrameOffset
        {
            get { return frameOffset; }
        }

        public bool RegisterMapped
        {
            get { return isRegisterMapped; }
        }
    }
}
