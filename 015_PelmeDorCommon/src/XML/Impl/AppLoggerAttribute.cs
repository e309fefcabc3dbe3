using System;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// Marks the class's logger field; the logger itself comes from NLog's LogManager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AppLoggerAttribute : Attribute
    {
    }
}
