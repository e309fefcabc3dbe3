/*
 * Two class attributes, NetVarDriver and NetVarGroup, each storing a name passed at construction
 * in a private field with no public accessor.
 */
namespace Eclr.Pcos
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class NetVarDriver : Attribute
    {
        private String name;

        public NetVarDriver(String name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetVarGroup : Attribute
    {
        private String name;

        public NetVarGroup(String name)
        {
            this.name = name;
        }
    }
}
