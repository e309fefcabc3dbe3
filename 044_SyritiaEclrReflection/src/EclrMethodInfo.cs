/*
 * Adapts one unmanaged method to System.Reflection.MethodInfo, reporting its name, flags,
 * declaring and return types, parameters and locals, and adds code size, handle, debug and offset
 * data. Each type-valued result is a new EclrType or EclrParameterInfo wrapper that shares this
 * object's metadata, so the metadata passes unchanged from type to member. Debug data comes from
 * GetDebugInfo, whose items call back into this method's unmanaged object for every property.
 * Invocation, method bodies, base definitions and custom attributes throw.
 */
using System;
using System.Globalization;
using System.Reflection;
using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
    public class EclrMethodInfo : MethodInfo
    {
        private MetaData metaData;
        private eCLRMethod @unmanaged;

        internal EclrMethodInfo(MetaData metaData, eCLRMethod unmanaged)
        {
            this.metaData = metaData;
            this.@unmanaged = unmanaged;
        }

        public bool IsConstructor
        {
            get { return @unmanaged.IsConstructor(); }
        }

        public override MethodAttributes Attributes
        {
            get
            {
                // Public is set on every method because no visibility is queried, and the other
                // flags are OR-ed in; for example a static constructor reads Public |
                // RTSpecialName | Static.
                MethodAttributes result = MethodAttributes.Public;
                if (@unmanaged.IsVirtual())
                {
                    result |= MethodAttributes.Virtual;
                }
                if (@unmanaged.IsConstructor())
                {
                    // Constructors are marked RTSpecialName, the flag reflection uses for
                    // runtime-named members such as .ctor.
                    result |= MethodAttributes.RTSpecialName;
                }
                if (@unmanaged.IsStatic())
                {
                    result |= MethodAttributes.Static;
                }
                if (@unmanaged.IsAbstract())
                {
                    result |= MethodAttributes.Abstract;
                }
                return result;
            }
        }

        public override Type DeclaringType
        {
            get
            {
                Type result = null;
                var unmanagedType = @unmanaged.GetDeclaringType();
                if (unmanagedType != null)
                {
                    result = new EclrType(metaData, unmanagedType);
                }
                return result;
            }
        }

        public virtual bool IsInterfaceImpl
        {
            get { return @unmanaged.IsInterfaceImpl(); }
        }

        public virtual bool IsTypeInitializer
        {
            get { return @unmanaged.IsTypeInitializer(); }
        }

        public virtual bool IsUnused
        {
            get { return @unmanaged.IsUnused(); }
        }

        public virtual bool IsEntryMethod
        {
            get { return @unmanaged.IsEntryMethod(); }
        }

        public override RuntimeMethodHandle MethodHandle
        {
            get
            {
                @unmanaged.GetRuntimeHandle();
                throw new NotImplementedException("");
            }
        }

        public override string Name
        {
            get { return @unmanaged.GetName(); }
        }

        public override Type ReflectedType
        {
            get { return this.DeclaringType; }
        }

        public override ParameterInfo ReturnParameter
        {
            get
            {
                EclrParameterInfo result = null;
                var unmanagedType = @unmanaged.GetReturnType();
                if (unmanagedType != null)
                {
                    // The return value is represented as a parameter that is flagged as
                    // register-mapped and sits at frame offset 0.
                    result = new EclrParameterInfo(metaData, unmanagedType, true, 0);
                }
                return result;
            }
        }

        public override Type ReturnType
        {
            get
            {
                Type result = null;
                var unmanagedType = @unmanaged.GetReturnType();
                if (unmanagedType != null)
                {
                    result = new EclrType(metaData, unmanagedType);
                }
                return result;
            }
        }

        public override ICustomAttributeProvider ReturnTypeCustomAttributes
        {
            get { throw new NotSupportedException("EclrMethodInfo.ReturnTypeCustomAttributes not supported"); }
        }

        public override MethodInfo GetBaseDefinition()
        {
            throw new NotImplementedException("EclrMethodInfo.GetBaseDefinition not implemented");
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            throw new NotImplementedException("EclrMethodInfo.GetCustomAttributes not implemented");
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            throw new NotImplementedException("EclrMethodInfo.GetCustomAttributes not implemented");
        }

        public override MethodBody GetMethodBody()
        {
            throw new NotImplementedException("EclrMethodInfo.GetMethodBody not implemented");
        }

        public override MethodImplAttributes GetMethodImplementationFlags()
        {
            // IL is the zero value; for a native method it is replaced by Native rather than
            // combined with it.
            MethodImplAttributes result = MethodImplAttributes.IL;
            if (@unmanaged.IsNative())
            {
                result = MethodImplAttributes.Native;
            }
            return result;
        }

        public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, CultureInfo culture)
        {
            throw new NotSupportedException("EclrMethodInfo.Invoke not implemented");
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            throw new NotImplementedException("EclrMethodInfo.IsDefined not implemented");
        }

        public EclrLocalVariableInfo[] GetLocalVariables()
        {
            // The array is sized by the reported count, and entries with no type stay null, so
            // array positions still match the unmanaged local indexes; each entry also records its
            // position as LocalIndex.
            var result = new EclrLocalVariableInfo[@unmanaged.GetLocalsAmount()];
            for (uint index = 0; index < result.Length; index++)
            {
                var unmanagedType = @unmanaged.GetLocal(index);
                if (unmanagedType != null)
                {
                    var i = (int)index;
                    var offset = @unmanaged.GetLocalOffset(index);
                    result[index] = new EclrLocalVariableInfo(new EclrType(metaData, unmanagedType), i, offset);
                }
            }
            return result;
        }

        public override ParameterInfo[] GetParameters()
        {
            // Unlike the locals, no entry is skipped here: a missing argument type still yields an
            // EclrParameterInfo, whose ParameterType then returns null.
            var result = new ParameterInfo[@unmanaged.GetArgumentsAmount()];
            for (uint index = 0; index < result.Length; index++)
            {
                var unmanagedType = @unmanaged.GetArgument(index);
                var isRegisterMapped = @unmanaged.IsArgRegisterMapped(index);
                var argOffset = @unmanaged.GetArgOffset(index);
                result[index] = new EclrParameterInfo(metaData, unmanagedType, isRegisterMapped, argOffset);
            }
            return result;
        }

        /// <summary>
        /// Exposes the raw unmanaged method to code inside this assembly.
        /// </summary>
        internal eCLRMethod Unmanaged { get { return @unmanaged; } }

        #region Method info extensions

        public uint CodeSize
        {
            get { return @unmanaged.GetCodeSize(); }
        }

        /// <summary>
        /// The raw uint handle from the unmanaged side; MethodHandle cannot express it as a
        /// RuntimeMethodHandle and throws.
        /// </summary>
        public uint EclrMethodHandle
        {
            get { return @unmanaged.GetRuntimeHandle(); }
        }

        public bool IsDebug
        {
            get { return @unmanaged.IsDebug(); }
        }

        public bool MBSSupported
        {
            // A zero offset is read as unsupported, so MBSSupported and MBSOffset always agree.
            get { return @unmanaged.GetMBSOffset() != 0; }
        }

        public int MBSOffset
        {
            get { return @unmanaged.GetMBSOffset(); }
        }

        public EclrDebugInfoItem[] GetDebugInfo()
        {
            var infoItems = new EclrDebugInfoItem[@unmanaged.GetDebugItemAmount()];

            if (infoItems.Length > 0)
            {         
                // A single missing item aborts the whole call with NotSupportedException, so a
                // caller gets either every item or none; a method with no items returns an empty
                // array.
                for (uint index = 0; index < infoItems.Length; index++)
                {
                    var debugInfo = @unmanaged.GetDebugInfoItem(index);
                    if (debugInfo == null)
                    {
                        throw new NotSupportedException("Debug info not available.");
                    }
                    // Each item keeps this method's unmanaged object, because its properties are
                    // answered by the method and not by the item handle alone.
                    infoItems[index] = new Reflection.EclrDebugInfoItem(metaData, @unmanaged, debugInfo);
                }
            }

            return infoItems;
        }

        #endregion
    }
}
