// Stand-in for the controller's embedded runtime, the controller's part in running a block and
// no more: loads a controller library, creates one block (a FUNCTION_BLOCK or a FUNCTION), writes
// its inputs from the command line, calls __Init() once and __Process() once a cycle at the cycle
// time (the blocks read the real clock), and prints the outputs after each cycle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Threading;
using System.Iec61131Lib;

namespace Runtime
{
    public static class Program
    {
        const string Usage = "usage: Runtime.exe <library path or assembly name> [NAME:]<block type> [INPUT=value[,next cycles' values]|INPUT=@[NAME.]OUTPUT]... [[NAME:]<block type> [INPUT=...]...]... [--cycles N] [--cycle T#10ms]";

        /// <summary>A block of the program the runtime runs, with its inputs.</summary>
        class Instance
        {
            public string Name, TypeName;
            public Block Block;
            public readonly List<KeyValuePair<string, string[]>> Inputs = new List<KeyValuePair<string, string[]>>();
        }

        public static int Main(string[] args)
        {
            return Run(args, Console.Out);
        }

        public static int Run(string[] args, TextWriter output)
        {
            Services.Log = output;
            int cycles = 1;
            uint cycleTime = 10;
            var program = new List<Instance>();
            try
            {
                for (int i = 1; i < args.Length; i++)
                {
                    int eq = args[i].IndexOf('=');
                    if (args[i] == "--cycles" && i + 1 < args.Length) cycles = int.Parse(args[++i]);
                    else if (args[i] == "--cycle" && i + 1 < args.Length) cycleTime = (uint)Values.Parse(args[++i], typeof(uint));
                    else if (eq > 0 && program.Count > 0) program.Last().Inputs.Add(new KeyValuePair<string, string[]>(args[i].Substring(0, eq), Cycles(args[i].Substring(eq + 1))));
                    else if (eq < 0 && !args[i].StartsWith("-"))
                    {
                        int colon = args[i].IndexOf(':');
                        program.Add(new Instance { Name = colon > 0 ? args[i].Substring(0, colon) : args[i], TypeName = args[i].Substring(colon + 1) });
                    }
                    else throw new FormatException("not NAME=value: " + args[i]);
                }
                if (program.Count == 0) throw new FormatException("library and block are needed");
            }
            catch (FormatException e)
            {
                output.WriteLine(e.Message);
                output.WriteLine(Usage);
                return 2;
            }

            try
            {
                Assembly library = Load(args[0]);
                Services.Install(library);
                foreach (Instance block in program)
                {
                    Type type = library.GetType(block.TypeName) ?? library.GetTypes().FirstOrDefault(t => t.Name == block.TypeName);
                    if (type == null) throw new ArgumentException("no block " + block.TypeName + " in " + library.GetName().Name);
                    block.Block = Block.Create(type, block.Inputs.Select(i => i.Key));
                }
                Symbols.Blocks.Clear();
                foreach (Instance block in program) Symbols.Blocks[block.Name] = block.Block;
                foreach (Instance block in program)
                    foreach (var input in block.Inputs) Set(program, block, input.Key, input.Value[0]);
            }
            catch (Exception e) when (BadInput(e) || e is IOException)
            {
                output.WriteLine(e.Message);
                return 2;
            }

            try
            {
                Services.SetTicks(0);
                Services.StopRequested = false;
                Services.RestartRequested = null;
                foreach (Instance block in program) block.Block.Init();
                Stopwatch clock = Stopwatch.StartNew();
                for (int cycle = 1; cycle <= cycles; cycle++)
                {
                    long wait = (cycle - 1) * cycleTime - clock.ElapsedMilliseconds;
                    if (wait > 0) Thread.Sleep((int)wait);
                    Services.SetTicks((uint)((cycle - 1) * cycleTime));
                    foreach (Instance block in program)
                    {
                        foreach (var input in block.Inputs)
                        {
                            string literal = input.Value[Math.Min(cycle, input.Value.Length) - 1];
                            if (cycle <= input.Value.Length || literal.StartsWith("@")) Set(program, block, input.Key, literal);
                        }
                        block.Block.Process();
                        output.WriteLine("cycle " + cycle + (program.Count > 1 ? " " + block.Name : "") + ": " + string.Join(" ", block.Block.Outputs()));
                    }
                    // The program asked the runtime in this cycle to stop it or to restart it: this run ends.
                    if (Services.StopRequested) { output.WriteLine("program stopped"); break; }
                    if (Services.RestartRequested != null) { output.WriteLine("program restarts: " + Services.RestartRequested); break; }
                }
            }
            catch (Exception e) when (BadInput(e))
            {
                output.WriteLine(e.Message);
                return 2;
            }
            catch (Exception e)
            {
                Exception error = e is TargetInvocationException ? e.InnerException : e;
                output.WriteLine(error is AbortException ? error.Message : "program stopped: " + error);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Writes an input: a literal, or with @[NAME.]OUTPUT the last value of an output of this
        /// or another block, as the program wires them (a block's state kept in the program's own
        /// variables, one block's result handed to the next).
        /// </summary>
        static void Set(List<Instance> program, Instance block, string input, string literal)
        {
            if (!literal.StartsWith("@")) { block.Block.Set(input, literal); return; }
            int dot = literal.IndexOf('.');
            Instance source = dot < 0 ? block : program.FirstOrDefault(b => b.Name == literal.Substring(1, dot - 1));
            if (source == null) throw new ArgumentException("no block " + literal.Substring(1, dot - 1));
            block.Block.Put(input, source.Block.Get(literal.Substring(dot < 0 ? 1 : dot + 1)));
        }

        /// <summary>The values of the cycles, split at commas outside 'text'.</summary>
        static string[] Cycles(string values)
        {
            var cycles = new List<string>();
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == '\'') quoted = !quoted;
                else if (values[i] == ',' && !quoted) { cycles.Add(values.Substring(start, i - start)); start = i + 1; }
            }
            cycles.Add(values.Substring(start));
            return cycles.ToArray();
        }

        static bool BadInput(Exception e)
        {
            return e is ArgumentException || e is FormatException || e is OverflowException || e is InvalidCastException;
        }

        /// <summary>A library by path, or by assembly name from the runtime's folder.</summary>
        static Assembly Load(string library)
        {
            if (File.Exists(library)) return Assembly.LoadFrom(Path.GetFullPath(library));
            try
            {
                return Assembly.Load(library);
            }
            catch (FileNotFoundException)
            {
                throw new ArgumentException("no library " + library);
            }
        }
    }

    /// <summary>One block as the runtime sees it: a FUNCTION_BLOCK instance, a FUNCTION's __Process or a whole RESOURCE.</summary>
    public abstract class Block
    {
        public abstract void Set(string name, string literal);
        public abstract void Init();
        public abstract void Process();
        public abstract IEnumerable<string> Outputs();

        public virtual object Get(string name)
        {
            throw new ArgumentException("only a function block's variables can be wired");
        }

        public virtual void Put(string name, object value)
        {
            throw new ArgumentException("only a function block's variables can be wired");
        }

        public static Block Create(Type type, IEnumerable<string> inputNames)
        {
            if (type.GetCustomAttributes(typeof(RESOURCE), false).Length > 0)
                return new Resource(type);
            if (type.GetMethod("__Process", BindingFlags.Public | BindingFlags.Instance) != null)
                return new FunctionBlock(type, inputNames);
            MethodInfo function = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "__Process" && inputNames.All(n => m.GetParameters().Any(p => p.Name == n)));
            if (function == null) throw new ArgumentException(type.FullName + " has no __Process with inputs " + string.Join(", ", inputNames));
            return new Function(function);
        }

        /// <summary>The IEC type of a variable's VAR_INPUT, VAR_OUTPUT, VAR_IN_OUT or FUNCTION attribute.</summary>
        protected static string IecType(object[] attributes)
        {
            foreach (object a in attributes)
            {
                PropertyInfo p = a.GetType().GetProperty("IecType");
                if (p != null && a.GetType().Namespace == "System.Iec61131Lib") return p.GetValue(a) as string;
            }
            return null;
        }

        protected static bool Has<T>(object[] attributes)
        {
            return attributes.Any(a => a is T);
        }

        /// <summary>A block, program or task that a program, task or resource declares ([FUNCTION_BLOCK], [PROGRAM], [TASK]).</summary>
        protected static bool IsDeclaredInstance(FieldInfo f)
        {
            return f.FieldType.IsClass && f.GetCustomAttributes(false).Any(a => a is FUNCTION_BLOCK || a is PROGRAM || a is TASK);
        }

        /// <summary>Creates the declared instances of an instance (or of a class's statics), and theirs in turn.</summary>
        protected static void CreateDeclared(Type type, object owner)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance))
                if (IsDeclaredInstance(f) && (f.IsStatic || owner != null) && f.GetValue(owner) == null)
                {
                    object declared = Activator.CreateInstance(f.FieldType, true);
                    f.SetValue(owner, declared);
                    CreateDeclared(f.FieldType, declared);
                }
        }
    }

    unsafe class FunctionBlock : Block
    {
        readonly object instance;
        readonly List<FieldInfo> outputs;
        readonly List<KeyValuePair<FieldInfo, IntPtr>> retained = new List<KeyValuePair<FieldInfo, IntPtr>>();
        readonly Dictionary<FieldInfo, AnyType> anyTypes = new Dictionary<FieldInfo, AnyType>();

        public FunctionBlock(Type type, IEnumerable<string> inputNames)
        {
            instance = Activator.CreateInstance(type, true);
            CreateDeclared(type, instance);
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !IsDeclaredInstance(f)).ToArray();
            bool declared = fields.Any(f => Has<VAR_INPUT>(f.GetCustomAttributes(false)) || Has<VAR_OUTPUT>(f.GetCustomAttributes(false)));
            outputs = fields.Where(f => declared
                ? Has<VAR_OUTPUT>(f.GetCustomAttributes(false)) || Has<VAR_IN_OUT>(f.GetCustomAttributes(false))
                : !inputNames.Contains(f.Name) && !f.FieldType.IsPointer).ToList();
            // Each [Retain] pointer gets its variables in the retain area.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (f.FieldType.IsPointer && f.GetCustomAttributes(typeof(Eclr.RetainAttribute), false).Length > 0)
                {
                    IntPtr p = Services.Retain(Marshal.SizeOf(f.FieldType.GetElementType()), 8);
                    StorePointer(f, p);
                    // Its VAR_OUTPUT variables are outputs of the block.
                    foreach (FieldInfo v in f.FieldType.GetElementType().GetFields())
                        if (Has<VAR_OUTPUT>(v.GetCustomAttributes(false))) retained.Add(new KeyValuePair<FieldInfo, IntPtr>(v, p + (int)Marshal.OffsetOf(v.DeclaringType, v.Name)));
                }
            // The runtime lays out each STRING(n) variable empty, with its capacity.
            foreach (FieldInfo f in fields.Where(f => Values.IsStringType(f.FieldType)))
                InString(f, true, p => Values.WriteString(p, Values.Capacity(f.FieldType), ""));
        }

        /// <summary>Writes a pointer field, which reflection cannot do on Mono.</summary>
        void StorePointer(FieldInfo f, IntPtr p)
        {
            var store = new DynamicMethod("store_" + f.Name, null, new[] { typeof(object), typeof(IntPtr) }, typeof(FunctionBlock).Module, true);
            ILGenerator il = store.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Castclass, f.DeclaringType);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, f);
            il.Emit(OpCodes.Ret);
            store.Invoke(null, new object[] { instance, p });
        }

        /// <summary>Works on the memory of a STRING(n) field: its head and characters.</summary>
        void InString(FieldInfo f, bool store, Action<IntPtr> use)
        {
            object box = f.GetValue(instance);
            GCHandle pinned = GCHandle.Alloc(box, GCHandleType.Pinned);
            try { use(pinned.AddrOfPinnedObject()); }
            finally { pinned.Free(); }
            if (store) f.SetValue(instance, box);
        }

        FieldInfo Field(string name)
        {
            FieldInfo f = instance.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f == null) throw new ArgumentException("no variable " + name + " in " + instance.GetType().Name);
            return f;
        }

        public override object Get(string name)
        {
            return Field(name).GetValue(instance);
        }

        public override void Put(string name, object value)
        {
            Field(name).SetValue(instance, value);
        }

        public override void Set(string name, string literal)
        {
            FieldInfo f = Field(name);
            if (f.FieldType == typeof(Any))
            {
                // An ANY input points at memory the runtime holds, of the type the literal shows.
                if (!anyTypes.ContainsKey(f))
                {
                    anyTypes[f] = new AnyType(literal);
                    f.SetValue(instance, Values.NewAny(anyTypes[f]));
                }
                Values.WriteAny((Any)f.GetValue(instance), anyTypes[f], literal);
            }
            else if (Values.IsStringType(f.FieldType))
                InString(f, true, p => Values.WriteString(p, Values.Capacity(f.FieldType), Values.Unquote(literal)));
            else f.SetValue(instance, Values.Parse(literal, f.FieldType));
        }

        /// <summary>A cold start: the retain variables get their initial values (__RInit), then __Init runs.</summary>
        public override void Init()
        {
            foreach (string name in new[] { "__RInit", "__Init" })
            {
                MethodInfo init = instance.GetType().GetMethod(name, Type.EmptyTypes);
                if (init != null) init.Invoke(instance, null);
            }
        }

        public override void Process()
        {
            instance.GetType().GetMethod("__Process", Type.EmptyTypes).Invoke(instance, null);
        }

        public override IEnumerable<string> Outputs()
        {
            foreach (FieldInfo f in outputs)
            {
                object value = f.GetValue(instance);
                string iecType = IecType(f.GetCustomAttributes(false));
                if (f.FieldType == typeof(Any))
                {
                    if (anyTypes.ContainsKey(f)) yield return f.Name + "=" + Values.FormatAny((Any)value, anyTypes[f]);
                    continue;
                }
                if (Values.IsStringType(f.FieldType)) InString(f, false, p => value = Values.ReadString(p));
                yield return f.Name + "=" + Values.Format(value, iecType);
            }
            foreach (var v in retained)
                yield return v.Key.Name + "=" + Values.Format(Values.ReadSlot(v.Value, v.Key.FieldType), IecType(v.Key.GetCustomAttributes(false)));
        }
    }

    class Function : Block
    {
        readonly MethodInfo method;
        readonly ParameterInfo[] parameters;
        readonly object[] values;
        readonly IntPtr[] slots;
        readonly AnyType[] anyTypes;
        readonly HashSet<string> inputs = new HashSet<string>();
        Func<object[], IntPtr[], object> call;
        object result;

        public Function(MethodInfo method)
        {
            this.method = method;
            parameters = method.GetParameters();
            values = new object[parameters.Length];
            slots = new IntPtr[parameters.Length];
            anyTypes = new AnyType[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                if (!parameters[i].ParameterType.IsByRef) values[i] = Activator.CreateInstance(Element(i));
                else if (Element(i) == typeof(IecStringEx)) slots[i] = Values.NewString(Values.StringLength, "");
                else if (Element(i) != typeof(Any)) slots[i] = Values.NewSlot(Element(i));
        }

        Type Element(int i)
        {
            Type t = parameters[i].ParameterType;
            return t.IsByRef ? t.GetElementType() : t;
        }

        public override void Set(string name, string literal)
        {
            int i = Array.FindIndex(parameters, p => p.Name == name);
            if (Element(i) == typeof(Any))
            {
                if (anyTypes[i] == null) NewAny(i, new AnyType(literal));
                Values.WriteAny(Marshal.PtrToStructure<Any>(slots[i]), anyTypes[i], literal);
            }
            else if (Element(i) == typeof(IecStringEx))
            {
                string text = Values.Unquote(literal);
                if (text.Length > Values.StringLength) slots[i] = Values.NewString(text.Length, text);
                else Values.WriteString(slots[i], Values.StringLength, text);
            }
            else if (slots[i] != IntPtr.Zero) Values.WriteSlot(slots[i], Values.Parse(literal, Element(i)));
            else values[i] = Values.Parse(literal, Element(i));
            if (!IsOutput(i)) inputs.Add(name);
        }

        bool IsOutput(int i)
        {
            return parameters[i].IsOut || parameters[i].Name == method.DeclaringType.Name
                || Has<VAR_OUTPUT>(parameters[i].GetCustomAttributes(false)) || Has<VAR_IN_OUT>(parameters[i].GetCustomAttributes(false));
        }

        public override void Init()
        {
            // A result given as ANY takes the type of the first ANY input.
            int first = Array.FindIndex(anyTypes, t => t != null);
            for (int i = 0; i < parameters.Length; i++)
                if (Element(i) == typeof(Any) && anyTypes[i] == null)
                {
                    if (first < 0) throw new ArgumentException("no type for ANY " + parameters[i].Name);
                    NewAny(i, anyTypes[first]);
                }
            call = Caller(method);
        }

        void NewAny(int i, AnyType type)
        {
            anyTypes[i] = type;
            slots[i] = Values.NewSlot(typeof(Any));
            Marshal.StructureToPtr(Values.NewAny(type), slots[i], false);
        }

        /// <summary>Calls the function with its by-reference parameters in the runtime's memory.</summary>
        static Func<object[], IntPtr[], object> Caller(MethodInfo method)
        {
            var dynamic = new DynamicMethod("call_" + method.DeclaringType.Name, typeof(object), new[] { typeof(object[]), typeof(IntPtr[]) }, typeof(Function).Module, true);
            ILGenerator il = dynamic.GetILGenerator();
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                il.Emit(parameters[i].ParameterType.IsByRef ? OpCodes.Ldarg_1 : OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldc_I4, i);
                if (parameters[i].ParameterType.IsByRef) il.Emit(OpCodes.Ldelem_I);
                else { il.Emit(OpCodes.Ldelem_Ref); il.Emit(OpCodes.Unbox_Any, parameters[i].ParameterType); }
            }
            il.Emit(OpCodes.Call, method);
            if (method.ReturnType == typeof(void)) il.Emit(OpCodes.Ldnull);
            else il.Emit(OpCodes.Box, method.ReturnType);
            il.Emit(OpCodes.Ret);
            return (Func<object[], IntPtr[], object>)dynamic.CreateDelegate(typeof(Func<object[], IntPtr[], object>));
        }

        public override void Process()
        {
            try { result = call(values, slots); }
            catch (Exception e) { throw new TargetInvocationException(e); }
        }

        public override IEnumerable<string> Outputs()
        {
            if (method.ReturnType != typeof(void))
                yield return method.DeclaringType.Name + "=" + Values.Format(result, IecType(method.DeclaringType.GetCustomAttributes(false)));
            for (int i = 0; i < parameters.Length; i++)
                if (IsOutput(i) && !inputs.Contains(parameters[i].Name))
                {
                    if (Element(i) == typeof(Any))
                    {
                        yield return parameters[i].Name + "=" + Values.FormatAny(Marshal.PtrToStructure<Any>(slots[i]), anyTypes[i]);
                        continue;
                    }
                    object value = Element(i) == typeof(IecStringEx) ? Values.ReadString(slots[i]) : Values.ReadSlot(slots[i], Element(i));
                    yield return parameters[i].Name + "=" + Values.Format(value, IecType(parameters[i].GetCustomAttributes(false)));
                }
        }
    }

    /// <summary>
    /// A RESOURCE of an application: its tasks ([TASK]) with their programs, started cold and run
    /// once a cycle each through the resource's __Process_TASK; the outputs are the resource's
    /// global variables (ResGlobalVars).
    /// </summary>
    class Resource : Block
    {
        readonly Type type;
        readonly List<FieldInfo> tasks;
        readonly List<FieldInfo> globals = new List<FieldInfo>();

        public Resource(Type type)
        {
            this.type = type;
            CreateDeclared(type, null);
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            tasks = type.GetFields(statics).Where(IsDeclaredInstance).ToList();
            // The runtime's simulation I/O of a resource run in the simulator.
            foreach (FieldInfo f in type.GetFields(statics).Where(f => f.FieldType == typeof(Eclr.Pcos.SimulationIO)))
                f.SetValue(null, new Eclr.Pcos.SimulationIO());
            foreach (Assembly a in new[] { type.Assembly }.Concat(type.Assembly.GetReferencedAssemblies().Select(Assembly.Load)))
                foreach (Type t in a.GetTypes().Where(t => t.GetCustomAttributes(typeof(ResGlobalVars), false).Length > 0))
                    globals.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.FieldType.IsPointer));
        }

        public override void Set(string name, string literal)
        {
            FieldInfo f = globals.FirstOrDefault(g => g.Name == name);
            if (f == null) throw new ArgumentException("no global variable " + name + " in " + type.Name);
            f.SetValue(null, Values.Parse(literal, f.FieldType));
        }

        public override void Init()
        {
            foreach (FieldInfo task in tasks)
                foreach (string name in new[] { "__RInit", "__Init" })
                    task.FieldType.GetMethod(name, Type.EmptyTypes).Invoke(task.GetValue(null), null);
        }

        public override void Process()
        {
            foreach (FieldInfo task in tasks)
                type.GetMethod("__Process_" + task.Name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }

        public override IEnumerable<string> Outputs()
        {
            return globals.Select(f => f.Name + "=" + Values.Format(f.GetValue(null), IecType(f.GetCustomAttributes(false))));
        }
    }
}
