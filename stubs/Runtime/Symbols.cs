// Stand-in for the controller runtime's process data directory (PDD): the symbolic reads and
// writes behind Eclr.Pcos.PcosDomain.PddRead and PddWrite, on the variables of the running
// program's blocks, named INSTANCE.VARIABLE (the instance names of the command line).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Iec61131Lib;

namespace Runtime
{
    static unsafe class Symbols
    {
        const ushort StringType = 0x100;
        const short Done = 0, Failed = 1;

        /// <summary>The blocks of the running program by instance name.</summary>
        public static readonly Dictionary<string, Block> Blocks = new Dictionary<string, Block>();

        public static void Install()
        {
            Type domain = typeof(Eclr.Pcos.PcosDomain);
            foreach (string name in new[] { "PddRead", "PddWrite" })
                Services.Patch(domain.GetMethod(name), typeof(Symbols), name);
        }

        /// <summary>The block and variable a symbol names, if the variable has the type code asked for.</summary>
        static bool Find(byte* pSym, ushort type, out Block block, out string variable, out Type variableType)
        {
            string symbol = Strings.Text(pSym);
            int dot = symbol.IndexOf('.');
            variable = symbol.Substring(dot + 1);
            variableType = null;
            if (dot < 0 || !Blocks.TryGetValue(symbol.Substring(0, dot), out block)) { block = null; return false; }
            try { variableType = block.Get(variable).GetType(); }
            catch (ArgumentException) { return false; }
            return type == StringType ? Values.IsStringType(variableType) : Services.TypeCodeOf(variableType) == type;
        }

        // Eclr.Pcos.PcosDomain.PddRead(Byte* pSym, void* pVal, Int32 len, UInt16 type): 0, or 1 when
        // no variable of that type has the name
        static bool PddRead(ref short __result, byte* pSym, void* pVal, int len, ushort type)
        {
            Block block;
            string variable;
            Type variableType;
            __result = Failed;
            if (!Find(pSym, type, out block, out variable, out variableType)) return false;
            object value = block.Get(variable);
            if (type == StringType)
            {
                GCHandle pinned = GCHandle.Alloc(value, GCHandleType.Pinned);
                try { value = Values.ReadString(pinned.AddrOfPinnedObject()); }
                finally { pinned.Free(); }
                Values.WriteString((IntPtr)pVal, ((IecStringEx*)pVal)->maximumLength, (string)value);
            }
            else Values.WriteSlot((IntPtr)pVal, value);
            __result = Done;
            return false;
        }

        // Eclr.Pcos.PcosDomain.PddWrite(Byte* pSym, void* pVal, Int32 len, UInt16 type): 0, or 1
        // when no variable of that type has the name
        static bool PddWrite(ref short __result, byte* pSym, void* pVal, int len, ushort type)
        {
            Block block;
            string variable;
            Type variableType;
            __result = Failed;
            if (!Find(pSym, type, out block, out variable, out variableType)) return false;
            if (type == StringType) block.Set(variable, "'" + Values.ReadString((IntPtr)pVal) + "'");
            else block.Put(variable, Values.ReadSlot((IntPtr)pVal, variableType));
            __result = Done;
            return false;
        }
    }
}
