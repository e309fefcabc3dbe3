/*
 * Holds one local variable of a method as filled in by EclrMethodInfo.GetLocalVariables: its
 * wrapped type, its position in the locals list and its reported offset.
 */
using System;

namespace Syritia.Eclr.Reflection
{
    public class EclrLocalVariableInfo
    {
        public EclrLocalVariableInfo(Type type, int index, int offset)
        {
            this.LocalType = type;
            this.LocalIndex = index;
            this.LocalOffset = offset;
        }

        public int LocalIndex { get; private set; }

        public int LocalOffset { get; private set; }

        public Type LocalType { get; private set; }
    }
}
