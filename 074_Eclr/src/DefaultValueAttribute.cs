/*
 * Field-only marker attribute, allowed at most once per field, carrying no data.
 */
namespace Eclr
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
    [Managed]
    public class DefaultValueAttribute : Attribute
    {
    }
}
