/*
 * Adapts one unmanaged type to System.Type, so reflection-style code can inspect names, base type,
 * element type, interfaces, fields and methods; it also adds layout sizes, alignment and the
 * runtime handle. Every related type, field, method or assembly is returned as a new wrapper over
 * the same metadata, so object identity is not preserved. For that reason Equals, GetHashCode and
 * the == and != operators compare EclrTypeHandle. Name lookups walk the unmanaged member lists in
 * order and return the first match. Properties, events, constructors, nested types, module and
 * custom attributes throw.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;

using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
    public class EclrType : Type
    {
        private MetaData metaData;
        private eCLRType @unmanaged;

        internal EclrType(MetaData metaData, eCLRType unmanaged)
        {
            this.metaData = metaData;
            this.@unmanaged = unmanaged;
        }

        // Returns true if this type is a generic type 
        public override bool IsGenericType
        {
            get { return @unmanaged.IsGenericType(); }
        }

        // Returns true if this type is a generic type definition 
        public override bool IsGenericTypeDefinition
        {
            // Fixed at false whatever IsGenericType returns, so no type here is treated as an open
            // generic definition.
            get { return false; }
        }

        public override string Name
        {
            get
            {
                return @unmanaged.GetName();
            }
        }

        public override string Namespace
        {
            get
            {
                return @unmanaged.GetNameSpace();
            }
        }

        public uint ObjectSize
        {
            get { return @unmanaged.GetObjectSize(); }
        }

        public uint BoxedOffset
        {
            get { return @unmanaged.GetBoxedOffset(); }
        }

        public uint Size
        {
            get { return @unmanaged.GetSize(); }
        }

        public uint StaticSize
        {
            get { return @unmanaged.GetStaticSize(); }
        }

        public override Type UnderlyingSystemType
        {
            // Returning the wrapper itself means base Type members that defer to
            // UnderlyingSystemType operate on this object.
            get { return this; }
        }

        public uint EclrTypeHandle
        {
            get { return @unmanaged.GetRuntimeHandle(); }
        }

        public override string FullName
        {
            // Built by joining the two parts with a dot; for example namespace "App.Io" and name
            // "Port" give "App.Io.Port".
            get { return this.Namespace + "." + this.Name;  }
        }

        public override Guid GUID
        {
            get { return Guid.Empty; }
        }

        public uint MetaSize
        {
            get { return @unmanaged.GetMetaSize();  }
        }

        public override Module Module
        {
            get { throw new NotSupportedException("EclrType.Module not supported"); }
        }

        public uint Align
        {
            get { return @unmanaged.GetAlign(); }
        }

        public override Assembly Assembly
        {
            get { throw new NotSupportedException("EclrType.Assembly not supported"); }
        }

        public override string AssemblyQualifiedName
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, Version={2}, Culture=neutral, PublicKeyToken=null", FullName, EclrAssembly.Name, EclrAssembly.Version); }
        }

        public override Type BaseType
        {
            get
            {
                Type result = null;
                var unmanagedType = @unmanaged.GetBase();
                if (unmanagedType != null)
                {
                    result = new EclrType(metaData, unmanagedType);
                }
                return result;
            }
        }

        public EclrAssembly EclrAssembly
        {
            get
            {
                EclrAssembly result = null;
                var unmanagedAssembly = @unmanaged.GetAssembly();
                if (unmanagedAssembly != null)
                {
                    // A new wrapper is created on each call, and it releases the unmanaged
                    // assembly it receives when it is disposed.
                    result = new EclrAssembly(metaData, unmanagedAssembly);
                }
                return result;
            }
        }

        public override bool Equals(object o)
        {
            // The same reference is always equal; otherwise only another EclrType with the same
            // EclrTypeHandle counts as equal, so two wrappers built separately for one type, such
            // as two reads of BaseType, are equal.
            bool result = true;
            if (!ReferenceEquals(this, o))
            {                
                result = false;
                var t = o as EclrType;
                if (t != null && this.EclrTypeHandle == t.EclrTypeHandle)
                {
                    result = true;
                }
            }
            return result;
        }

        public override int GetHashCode()
        {
            // The handle is cast to int so that types that are equal under Equals share a hash
            // code.
            return (int)this.EclrTypeHandle;
        }

        protected override ConstructorInfo GetConstructorImpl(BindingFlags bindingAttr, Binder binder, CallingConventions callConvention, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotImplementedException("EclrType.GetConstructorImpl not implemented");
        }

        public override ConstructorInfo[] GetConstructors(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("EclrType.GetConstructors not implemented");
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            throw new NotImplementedException("EclrType.GetCustomAttributes not implemented");
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            throw new NotImplementedException("EclrType.GetCustomAttributes not implemented");
        }

        public EclrFieldInfo[] GetEclrFields()
        {
            // The array is sized by the reported field count; positions with no field stay null
            // rather than being removed, so indexes line up with the unmanaged field order.
            var result = new EclrFieldInfo[@unmanaged.GetFieldAmount()];
            for (uint index = 0; index < result.Length; index++)
            {
                var unmanagedField = @unmanaged.GetField(index);
                if (unmanagedField != null)
                {
                    result[index] = new EclrFieldInfo(metaData, unmanagedField);
                }
            }
            return result;
        }

        public override Type GetElementType()
        {
            Type result = null;

            if (@unmanaged.IsArray() || @unmanaged.IsPointer())
            {
                var unmanagedType = @unmanaged.GetElementType();
                if (unmanagedType != null)
                {
                    result = new EclrType(metaData, unmanagedType);
                }
            }
            return result;
        }

        public override EventInfo GetEvent(string name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException("EclrType.GetEvents not supported");
        }

        public override EventInfo[] GetEvents(BindingFlags bindingAttr)
        {
            throw new NotSupportedException("EclrType.GetEvents not supported");
        }

        public override FieldInfo GetField(string name, BindingFlags bindingAttr)
        {
            FieldInfo result = null;
            // The count is read again on each pass, and the first field whose name matches exactly
            // under String.Compare's culture-sensitive, case-sensitive comparison is returned;
            // bindingAttr is not consulted, and null means no match.
            for (uint field = 0; field < @unmanaged.GetFieldAmount(); field++)
            {
                var unmanagedField = @unmanaged.GetField(field);
                // A null field entry is skipped, as in GetEclrFields.
                if (unmanagedField != null && String.Compare(unmanagedField.GetName(), name) == 0)
                {
                    result = new EclrFieldInfo(metaData, unmanagedField);
                    break;
                }
            }
            return result;
        }

        public override FieldInfo[] GetFields(BindingFlags binding)
        {
            // The binding flags do not filter the result; the fields from GetEclrFields, including
            // any null entries, are copied one by one into an array typed as FieldInfo.
            var nativeFields = this.GetEclrFields();
            var fields = new FieldInfo[nativeFields.Length];
            for (int i = 0; i < nativeFields.Length; i++)
            {
                fields[i] = nativeFields[i];
            }
            return fields;
        }

        protected override bool HasElementTypeImpl()
        {
            // Kept in step with GetElementType, which asks for an element type only when the type
            // is an array or a pointer.
            return @unmanaged.IsArray() || @unmanaged.IsPointer();
        }

        // eCLR can't do dynamic loading, so there will be just ONE type instance per name.
        public override bool IsSubclassOf(Type c)
        {
            Type t = this;
            bool result = false;

            // A type is not its own subclass, so an equal full name returns false at once;
            // otherwise the walk starts at this type and follows BaseType, so for C deriving from
            // B deriving from A, C.IsSubclassOf(A) visits C, then B, and matches at A.
            if (String.Compare(t.FullName, c.FullName) != 0)
            {
                while (t != null)
                {
                    if (String.Compare(t.FullName, c.FullName) == 0)
                    {
                        result = true;
                        break;
                    }

                    t = t.BaseType;
                }
            }
            return result;
        }

        public override Type GetInterface(string name, bool ignoreCase)
        {
            var types = this.GetInterfaces();
            // The comparison uses the current culture; ignoreCase only switches it to the
            // case-insensitive variant.
            var comparasion = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            Type result = null;

            foreach (var type in types)
            {
                // Matches on the short Name, not FullName, so when two interfaces in different
                // namespaces share a name, whichever is listed first is returned.
                if (String.Equals(type.Name, name, comparasion))
                {
                    result = type;
                    break;
                }
            }

            return result;
        }

        public override Type[] GetInterfaces()
        {
            var interfaces = new Type[@unmanaged.GetInterfaceAmount()];
            for (uint index = 0; index < interfaces.Length; index++)
            {
                var unmanagedType = @unmanaged.GetInterface(index);
                // Every position is wrapped without a null check, so the array always has the
                // reported length.
                interfaces[index] = new EclrType(metaData, unmanagedType);
            }
            return interfaces;
        }

        public override MemberInfo[] GetMembers(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("EclrType.GetMembers not implemented");
        }

        public override MethodInfo[] GetMethods(BindingFlags bindingAttr)
        {
            var result = new List<EclrMethodInfo>();
            // Unlike GetEclrFields, missing methods are dropped, so the result can be shorter than
            // the unmanaged count and its positions do not map to unmanaged indexes; bindingAttr
            // does not filter.
            for (uint index = 0; index < @unmanaged.GetMethodAmount(); index++)
            {
                var unmanagedMethod = @unmanaged.GetMethod(index);
                if (unmanagedMethod != null)
                {
                    result.Add(new EclrMethodInfo(this.metaData, unmanagedMethod));
                }
            }
            return result.ToArray();
        }

        protected override MethodInfo GetMethodImpl(string name, BindingFlags bindingAttr, Binder binder, CallingConventions callConvention, Type[] types, ParameterModifier[] modifiers)
        {
            MethodInfo result = null;

            // Only the name is compared, ordinal and case-sensitive; parameter types, binder and
            // calling convention are ignored, so among overloads the first one listed is returned.
            foreach (var method in GetMethods(bindingAttr))
            {
                if (string.Equals(method.Name, name))
                {
                    result = method;
                    break;
                }
            }

            return result;
        }

        public override Type GetNestedType(string name, BindingFlags bindingAttr)
        {
            throw new NotImplementedException("EclrType.GetNestedTypes not implemented");
        }

        public override Type[] GetNestedTypes(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("EclrType.GetNestedTypes not implemented");
        }

        public override PropertyInfo[] GetProperties(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("EclrType.GetPropertyImpl not implemented");
        }

        protected override PropertyInfo GetPropertyImpl(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotImplementedException("EclrType.GetPropertyImpl not implemented");
        }

        public override object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
        {
            throw new NotSupportedException("EclrType.InvokeMember not supported");
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            throw new NotSupportedException("EclrType.IsDefined not supported");
        }

        #region Is stuff

        protected override bool IsArrayImpl()
        {
            return @unmanaged.IsArray();
        }        

        protected override bool IsByRefImpl()
        {
            return false;
        }

        protected override bool IsCOMObjectImpl()
        {
            return false;
        }

        protected override bool IsPointerImpl()
        {
            return @unmanaged.IsPointer();
        }

        protected override bool IsPrimitiveImpl()
        {
            // Primitive status comes from the unmanaged elementary flag.
            return @unmanaged.IsElementary();
        }

        #endregion

        protected override TypeAttributes GetAttributeFlagsImpl()
        {
            TypeAttributes result = TypeAttributes.NotPublic;
            if (@unmanaged.IsInterface()) 
            {
                // ClassSemanticsMask is the same bit as TypeAttributes.Interface, so setting it
                // makes Type.IsInterface return true; every other type reports NotPublic, which is
                // zero.
                result |= TypeAttributes.ClassSemanticsMask;
            }

            return result;
        }

        public static bool operator ==(EclrType type1, EclrType type2)
        {
            bool result = true;
            // Two nulls or the same instance are equal and exactly one null is unequal; otherwise
            // the handles decide, which gives the same answer as Equals.
            if (!ReferenceEquals(type1, type2))
            {
                result = false;
                if(!ReferenceEquals(type1, null) && !ReferenceEquals(type2, null))
                { 
                    if(type1.EclrTypeHandle == type2.EclrTypeHandle)
                        result = true;
                }
            }
            return result;
        }

        public static bool operator !=(EclrType type1, EclrType type2)
        {
            // Defined as the negation of ==, so the two operators always agree.
            return !(type1 == type2);
        }
        
    }

}
