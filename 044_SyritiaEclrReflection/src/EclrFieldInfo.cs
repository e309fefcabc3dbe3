/*
 * Adapts one unmanaged field to System.Reflection.FieldInfo, so reflection-style callers can read
 * its name, type, declaring type and attribute flags. It also adds layout data such as offset,
 * size and literal value. Each type-valued property builds a new EclrType over the same metadata
 * on every access, and returns null where the unmanaged side has no type. Value access, custom
 * attributes and the runtime handle throw.
 */
using System;
using System.Globalization;
using System.Reflection;
using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
    public class EclrFieldInfo : FieldInfo 
    {
        private MetaData metaData;
        private eCLRField @unmanaged;

        internal EclrFieldInfo(MetaData metaData, eCLRField unmanaged)
        {
            this.metaData = metaData;
            this.@unmanaged = unmanaged;
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            throw new NotImplementedException("FieldInfo.GetCustomAttributes currently not implemented");
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            throw new NotImplementedException("FieldInfo.GetCustomAttributes currently not implemented");
        }

        public override object GetValue(object obj)
        {
            throw new NotSupportedException("FieldInfo.GetValue currently not supported");
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            throw new NotImplementedException("FieldInfo.IsDefined currently not implemented");
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, CultureInfo culture)
        {
            throw new NotSupportedException("FieldInfo.SetValue currently not supported");
        }

        public override FieldAttributes Attributes
        {
            get
            {
                // PrivateScope is zero, so the result holds only the flags added below; for
                // example a static read-only field reports Static | InitOnly, and a field with
                // none of the three states reports no flags.
                FieldAttributes result = FieldAttributes.PrivateScope;
                if (@unmanaged.IsLiteral()) { result |= FieldAttributes.Literal; }
                if (@unmanaged.IsStatic()) { result |= FieldAttributes.Static; }
                // The unmanaged read-only state is reported as InitOnly, the reflection flag for
                // fields that can be assigned only during initialization; IsReadOnly below returns
                // the same unmanaged value directly.
                if (@unmanaged.IsReadOnly()) { result |= FieldAttributes.InitOnly; }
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

        public override RuntimeFieldHandle FieldHandle
        {
            get { throw new NotImplementedException("FieldInfo.RuntimeFieldHandle currently not implemented"); }
        }

        public override Type FieldType
        {
            get
            {
                Type result = null;
                // This calls the unmanaged field's own type query, and the result is the field's
                // declared type, wrapped as an EclrType.
                var unmanagedType = @unmanaged.GetType();
                if (unmanagedType != null)
                {
                    result = new EclrType(metaData, unmanagedType);
                }
                return result;
            }
        }

        public bool IsOPC
        {
            get { return @unmanaged.IsOPC(); }
        }

        public bool IsReadOnly
        {
            get { return @unmanaged.IsReadOnly(); }
        }

        public bool IsRetain
        {
            get { return @unmanaged.IsRetain(); }
        }

        public uint Literal
        {
            get { return @unmanaged.GetLiteral(); }
        }

        public override string Name
        {
            get { return @unmanaged.GetName(); }
        }

        public uint Offset
        {
            get { return @unmanaged.GetOffset(); }
        }        

        public override Type ReflectedType
        {
            // No separate inheritance view is kept, so the reflected type is the declaring type;
            // each call builds a new wrapper, which still compares equal to the others through
            // EclrType's handle-based equality.
            get { return this.DeclaringType; }
        }

        public uint Size
        {
            get { return @unmanaged.GetSize(); }
        }

    }
}
