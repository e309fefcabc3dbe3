// Stand-in for the native services of the controller's embedded runtime (eCLR/PCOS kernel):
// the memory areas M0..M3 behind the [AT_Mx] classes' GetMemPtr(), the retain area behind
// Eclr.Pcos.Retain.Alloc and the [Retain] pointers of blocks, the system tick counter in M1, the type handles behind Eclr.Helper.GetType/IsEnum/GetEnumUnderlyingType
// and Eclr.Pcos.TypeInfo.IsIecString/IsIecArray/GetIecArrayProperty,
// the error log, abort, stop and restart behind Eclr.ErrorLog.SetError and Eclr.Pcos.PcosDomain.Abort,
// Stop and Restart, and an application's __DataAreas and ResGlobalVars set up at its start
// (files: Files.cs, C strings: Strings.cs, symbolic reads and writes: Symbols.cs).
// The libraries hold placeholder bodies for these; the stand-in replaces them at start (Harmony).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using HarmonyLib;

namespace Runtime
{
    /// <summary>Thrown by PcosDomain.Abort: the controller stops the program.</summary>
    public class AbortException : Exception
    {
        public readonly int Code;
        public AbortException(int code) : base("program aborted with code " + code) { Code = code; }
    }

    public static unsafe class Services
    {
        const int AreaSize = 64 * 1024;
        static readonly Harmony harmony = new Harmony("Runtime.Services");
        static readonly HashSet<MethodBase> patched = new HashSet<MethodBase>();
        static readonly Dictionary<int, IntPtr> areas = new Dictionary<int, IntPtr>();
        static readonly List<KeyValuePair<Type, int>> types = new List<KeyValuePair<Type, int>>();
        static IntPtr retain;
        static int retainUsed;

        /// <summary>Where SetError writes its entries.</summary>
        public static TextWriter Log = Console.Out;

        /// <summary>Puts the runtime's services behind the placeholders of Eclr, System.Iec61131Lib and the given library.</summary>
        public static void Install(Assembly library)
        {
            Patch(typeof(Eclr.Helper).GetMethod("GetType", new[] { typeof(UIntPtr) }), nameof(GetType));
            Patch(typeof(Eclr.Helper).GetMethod("IsEnum"), nameof(IsEnum));
            Patch(typeof(Eclr.Helper).GetMethod("GetEnumUnderlyingType"), nameof(GetEnumUnderlyingType));
            Patch(typeof(Eclr.Pcos.Retain).GetMethod("Alloc"), nameof(Alloc));
            Patch(typeof(Eclr.Pcos.TypeInfo).GetMethod("IsIecString"), nameof(IsIecString));
            Patch(typeof(Eclr.Pcos.TypeInfo).GetMethod("IsIecArray"), nameof(IsIecArray));
            Patch(typeof(Eclr.Pcos.TypeInfo).GetMethod("GetIecArrayProperty"), nameof(GetIecArrayProperty));
            Patch(typeof(Eclr.ErrorLog).GetMethod("SetError", new[] { typeof(ushort), typeof(ushort), typeof(ushort) }), nameof(SetError));
            Patch(typeof(Eclr.Pcos.PcosDomain).GetMethod("Abort2", BindingFlags.Static | BindingFlags.NonPublic), nameof(Abort2));
            Patch(typeof(Eclr.Pcos.PcosDomain).GetMethod("Stop"), nameof(Stop));
            Patch(typeof(Eclr.Pcos.PcosDomain).GetMethod("Restart"), nameof(Restart));
            Files.Install();
            Strings.Install();
            Symbols.Install();
            var libraries = new List<Assembly> { typeof(Eclr.Pcos.Retain).Assembly, library };
            foreach (AssemblyName name in library.GetReferencedAssemblies())
                if (!name.Name.StartsWith("System") && name.Name != "mscorlib" && name.Name != "Eclr") libraries.Add(Assembly.Load(name));
            foreach (Assembly a in libraries)
                foreach (Type t in a.GetTypes())
                    if (AreaOf(t) != null && t.GetMethod("GetMemPtr", Type.EmptyTypes) != null)
                        Patch(t.GetMethod("GetMemPtr", Type.EmptyTypes), nameof(GetMemPtr));
            // An application's data at its cold start: the pointers to its memory areas
            // (__DataAreas.ctor), then its global variables on them (ResGlobalVars).
            foreach (Assembly a in libraries)
            {
                Type areas = a.GetTypes().FirstOrDefault(t => t.Name == "__DataAreas");
                if (areas != null) areas.GetMethod("ctor").Invoke(null, null);
                foreach (Type t in a.GetTypes().Where(t => t.GetCustomAttributes(typeof(System.Iec61131Lib.ResGlobalVars), false).Length > 0))
                    foreach (string name in new[] { "ctor", "__RInit", "__Init" })
                        t.GetMethod(name, Type.EmptyTypes)?.Invoke(null, null);
            }
        }

        static void Patch(MethodBase original, string prefix)
        {
            Patch(original, typeof(Services), prefix);
        }

        /// <summary>Runs the owner's static method of that name in place of the placeholder body.</summary>
        public static void Patch(MethodBase original, Type owner, string prefix)
        {
            lock (patched)
            {
                if (!patched.Add(original)) return;
                harmony.Patch(original, new HarmonyMethod(owner.GetMethod(prefix, BindingFlags.Static | BindingFlags.NonPublic)));
            }
        }

        /// <summary>The [AT_Mx(start, size)] attribute of a class: area number, start and size.</summary>
        static int[] AreaOf(Type t)
        {
            foreach (object a in t.GetCustomAttributes(false))
            {
                string name = a.GetType().Name;
                if (a.GetType().Namespace == "System.Iec61131Lib" && name.StartsWith("AT_M") && name.Length == 5)
                    return new[] { name[4] - '0', (int)a.GetType().GetProperty("StartAddress").GetValue(a), (int)a.GetType().GetProperty("Size").GetValue(a) };
            }
            return null;
        }

        /// <summary>The address of a memory area Mx at a byte offset; each area is zeroed at first use.</summary>
        public static IntPtr Area(int area, int start, int size)
        {
            lock (areas)
            {
                IntPtr p;
                if (!areas.TryGetValue(area, out p))
                {
                    p = Zeroed(Math.Max(AreaSize, start + size));
                    areas[area] = p;
                }
                return p + start;
            }
        }

        static IntPtr Zeroed(int size)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) Marshal.WriteByte(p, i, 0);
            return p;
        }

        /// <summary>The handle the runtime gives a type, or an array of length elements (Any.pRuntimeTypeHandle).</summary>
        public static UIntPtr TypeHandle(Type t, int length = -1)
        {
            lock (types)
            {
                int i = types.IndexOf(new KeyValuePair<Type, int>(t, length));
                if (i < 0) { types.Add(new KeyValuePair<Type, int>(t, length)); i = types.Count - 1; }
                return (UIntPtr)(uint)(i + 1);
            }
        }

        /// <summary>The type of a handle; an array's element type with its length, else length -1.</summary>
        static Type TypeOf(UIntPtr handle, out int length)
        {
            lock (types)
            {
                ulong i = (ulong)handle;
                bool known = i >= 1 && i <= (ulong)types.Count;
                length = known ? types[(int)i - 1].Value : -1;
                return known ? types[(int)i - 1].Key : null;
            }
        }

        static Type TypeOf(UIntPtr handle)
        {
            int length;
            Type t = TypeOf(handle, out length);
            return length < 0 ? t : typeof(Array);
        }

        /// <summary>The runtime's type code (Eclr.TypeCode) of a type.</summary>
        public static ushort TypeCodeOf(Type t)
        {
            if (t == null) return (ushort)Eclr.TypeCode.Empty;
            switch (System.Type.GetTypeCode(t))
            {
                case System.TypeCode.Boolean: return (ushort)Eclr.TypeCode.Boolean;
                case System.TypeCode.Char: return (ushort)Eclr.TypeCode.Char;
                case System.TypeCode.SByte: return (ushort)Eclr.TypeCode.SByte;
                case System.TypeCode.Byte: return (ushort)Eclr.TypeCode.Byte;
                case System.TypeCode.Int16: return (ushort)Eclr.TypeCode.Int16;
                case System.TypeCode.UInt16: return (ushort)Eclr.TypeCode.UInt16;
                case System.TypeCode.Int32: return (ushort)Eclr.TypeCode.Int32;
                case System.TypeCode.UInt32: return (ushort)Eclr.TypeCode.UInt32;
                case System.TypeCode.Int64: return (ushort)Eclr.TypeCode.Int64;
                case System.TypeCode.UInt64: return (ushort)Eclr.TypeCode.UInt64;
                case System.TypeCode.Single: return (ushort)Eclr.TypeCode.Single;
                case System.TypeCode.Double: return (ushort)Eclr.TypeCode.Double;
                case System.TypeCode.String: return (ushort)Eclr.TypeCode.String;
            }
            if (t == typeof(System.Iec61131Lib.IecStringEx)) return (ushort)Eclr.TypeCode.String;
            if (t == typeof(Array)) return (ushort)Eclr.TypeCode.Object;
            return (ushort)(t.IsValueType ? Eclr.TypeCode.ValueType : Eclr.TypeCode.Object);
        }

        // Eclr.Helper.GetType(UIntPtr rthndl)
        static bool GetType(ref ushort __result, UIntPtr rthndl)
        {
            __result = TypeCodeOf(TypeOf(rthndl));
            return false;
        }

        // Eclr.Helper.IsEnum(UIntPtr rthndl)
        static bool IsEnum(ref bool __result, UIntPtr rthndl)
        {
            Type t = TypeOf(rthndl);
            __result = t != null && t.IsEnum;
            return false;
        }

        // Eclr.Helper.GetEnumUnderlyingType(UIntPtr rthndl)
        static bool GetEnumUnderlyingType(ref ushort __result, UIntPtr rthndl)
        {
            Type t = TypeOf(rthndl);
            __result = TypeCodeOf(t != null && t.IsEnum ? Enum.GetUnderlyingType(t) : null);
            return false;
        }

        // Eclr.Pcos.TypeInfo.IsIecString(UIntPtr rthndl)
        static bool IsIecString(ref bool __result, UIntPtr rthndl)
        {
            __result = TypeOf(rthndl) == typeof(System.Iec61131Lib.IecStringEx);
            return false;
        }

        // Eclr.Pcos.TypeInfo.IsIecArray(UIntPtr rtthndl)
        static bool IsIecArray(ref bool __result, UIntPtr rtthndl)
        {
            __result = TypeOf(rtthndl) == typeof(Array);
            return false;
        }

        // Eclr.Pcos.TypeInfo.GetIecArrayProperty(UIntPtr rtthArray, out UIntPtr rtthElem, out Int32 length, out Int32 loBounds):
        // the runtime's arrays start at index 0
        static bool GetIecArrayProperty(ref bool __result, UIntPtr rtthArray, ref UIntPtr rtthElem, ref int length, ref int loBounds)
        {
            Type element = TypeOf(rtthArray, out length);
            __result = element != null && length >= 0;
            rtthElem = __result ? TypeHandle(element) : UIntPtr.Zero;
            if (!__result) length = 0;
            loBounds = 0;
            return false;
        }

        // GetMemPtr() of a class marked [AT_Mx(start, size)]
        static bool GetMemPtr(ref void* __result, MethodBase __originalMethod)
        {
            int[] a = AreaOf(__originalMethod.DeclaringType);
            __result = (void*)Area(a[0], a[1], a[2]);
            return false;
        }

        // Eclr.Pcos.Retain.Alloc(Int32 size, Int32 align): zeroed memory of the retain area
        static bool Alloc(ref void* __result, int size, int align)
        {
            __result = (void*)Retain(size, align);
            return false;
        }

        /// <summary>Zeroed memory of the retain area, or zero when it is full.</summary>
        public static IntPtr Retain(int size, int align)
        {
            lock (areas)
            {
                if (retain == IntPtr.Zero) retain = Zeroed(AreaSize);
                int start = align > 1 ? (retainUsed + align - 1) / align * align : retainUsed;
                if (size < 0 || start + size > AreaSize) return IntPtr.Zero;
                retainUsed = start + size;
                return retain + start;
            }
        }

        /// <summary>
        /// The system variables the runtime keeps in M1: the tick counter (DINT at 0, one tick a
        /// millisecond) and the ticks per second (usTickPerSec of SysMem2 at 2000, its DINT at 2036).
        /// </summary>
        public static void SetTicks(uint milliseconds)
        {
            IntPtr m1 = Area(1, 0, 16);
            Marshal.WriteInt32(m1, 0, (int)milliseconds);
            Marshal.WriteInt16(m1, 2000, 1000);
            Marshal.WriteInt32(m1, 2036, 1000);
        }

        // Eclr.ErrorLog.SetError(UInt16 errorQualifier, UInt16 errorIdentifier, UInt16 uModuleHandle)
        static bool SetError(ushort errorQualifier, ushort errorIdentifier, ushort uModuleHandle)
        {
            Log.WriteLine("error 16#{0:X4} {1}", errorQualifier, errorIdentifier);
            return false;
        }

        /// <summary>The program asked to stop (PcosDomain.Stop) or to restart (PcosDomain.Restart) after this cycle.</summary>
        public static bool StopRequested;
        public static Eclr.Pcos.ProgramStartMode? RestartRequested;

        // Eclr.Pcos.PcosDomain.Stop(): the program stops after this cycle
        static bool Stop()
        {
            StopRequested = true;
            return false;
        }

        // Eclr.Pcos.PcosDomain.Restart(UInt16 mode): the program restarts cold, warm or hot after this
        // cycle; the run of the stand-in ends there
        static bool Restart(ushort mode)
        {
            RestartRequested = (Eclr.Pcos.ProgramStartMode)mode;
            return false;
        }

        // Eclr.Pcos.PcosDomain.Abort2(Int32 ev, void* pFrame): the program stops
        static bool Abort2(int ev)
        {
            throw new AbortException(ev);
        }
    }
}
