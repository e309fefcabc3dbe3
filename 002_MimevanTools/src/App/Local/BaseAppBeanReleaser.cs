/*
 * Releases the members of an object that injection filled, walking its public fields and then its
 * public properties by reflection. Members marked AppInjectionAttribute are containers: Free
 * recurses into their current value. Members marked AppResourceAttribute are set to null when they
 * hold a reference-type value. Nothing is handed back to any bean or pool here; the object only
 * loses its references. Value-type arguments are left untouched.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{ 
    [DebuggerStepThrough]
    public class BaseAppBeanReleaser : IAppBeanReleaser
    {
        [DebuggerStepThrough]
        public void Free(object param)
        {
            // param must not be null, because GetType on null throws NullReferenceException before
            // anything is released.
            Type vTemp = param.GetType();

            // Value types are skipped entirely, so only class instances have their members
            // cleared.
            if (!vTemp.IsValueType)
            {
                // The parameterless GetFields returns only public fields, so non-public members
                // are never visited.
                FieldInfo[] vFieldInfoArray = vTemp.GetFields();

                if (vFieldInfoArray != null && vFieldInfoArray.Length > 0)
                {
                    foreach (FieldInfo vFieldInfo in vFieldInfoArray)
                    {
                        // Injection is checked before resource, so a member that carries both
                        // attributes is recursed into and never nulled.
                        Attribute vInjectionAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppInjectionAttribute));
                        if (vInjectionAny != null)
                        {
                            object vTempValue = vFieldInfo.GetValue(param);

                            if (vTempValue != null)
                            {
                                // Recursion follows injection-marked members down the object
                                // graph; a container that is null is simply skipped.
                                Free(vTempValue);
                            }
                        }
                        else
                        {
                            Attribute vResourceAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppResourceAttribute));
                            if (vResourceAny != null)
                            {
                                object vTempValue = vFieldInfo.GetValue(param);

                                if (vTempValue != null)
                                {
                                    Type vTempType = vTempValue.GetType();

                                    // The test uses the runtime type of the value, so a field
                                    // typed as object that holds a boxed number keeps it.
                                    if (!vTempType.IsValueType)
                                    {
                                        vFieldInfo.SetValue(param, null);
                                    }
                                }
                            }
                        }
                    }
                }
                // Properties follow the fields under the same rules, and again only public ones
                // are seen.
                PropertyInfo[] vPropertyInfoArray = vTemp.GetProperties();

                if (vPropertyInfoArray != null && vPropertyInfoArray.Length > 0)
                {
                    foreach (PropertyInfo vPropertyInfo in vPropertyInfoArray)
                    {
                        Attribute vInjectionAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppInjectionAttribute));
                        if (vInjectionAny != null)
                        {
                            object vTempValue = vPropertyInfo.GetValue(param, null);

                            if (vTempValue != null)
                            {
                                Free(vTempValue);
                            }
                        }
                        else
                        {
                            Attribute vResourceAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppResourceAttribute));
                            if (vResourceAny != null)
                            {
                                // A write-only property is skipped because its value cannot be
                                // read to test it.
                                if (vPropertyInfo.CanRead)
                                {
                                    object vTempValue = vPropertyInfo.GetValue(param, null);

                                    if (vTempValue != null)
                                    {
                                        Type vTempType = vTempValue.GetType();

                                        if (!vTempType.IsValueType)
                                        {
                                            vPropertyInfo.SetValue(param, null, null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The releaser holds no state, so there is nothing to release.
        /// </summary>
        [DebuggerStepThrough]
        public void Dispose()
        { 
        }
    }
}
