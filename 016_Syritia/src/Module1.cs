/*
 * Declares the boundary between managed and native code: static value-type fields pinned with
 * FixedAddressValueType so native code can keep pointers to them, and a long run of extern methods
 * reaching Win32, the C runtime, MFC and ATL objects, C++ streams and the C++ exception runtime.
 * None of the methods has a managed body, so each call leaves the runtime, and the ThisCall ones
 * take their native object as p0. Several natives need a set order: initialize, enter, leave, then
 * delete for critical sections; create, wait, read the exit code, then close for processes; load,
 * then free for libraries.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.VisualC;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static struct at one address for as long as it exists, so a
    /// pointer to it that is handed to native code stays valid between calls. PrimarySettings and
    /// SecondarySettings share the StateRecord type but are separate storage, so assigning one to
    /// the other copies the whole struct by value.
    /// </summary>
    [FixedAddressValueType]
    internal static StateRecord PrimarySettings;

    /// <summary>
    /// This is a second pinned StateRecord. A native write through its address changes only this
    /// field and never PrimarySettings, even though both have the same layout.
    /// </summary>
    [FixedAddressValueType]
    internal static StateRecord SecondarySettings;

    /// <summary>
    /// This is a pinned int, so native code can update it in place through its address while
    /// managed code reads the field directly. Nothing in this class orders those accesses, so a
    /// caller that shares it between threads must add its own locking, for instance with the
    /// critical-section externs further down.
    /// </summary>
    [FixedAddressValueType]
    internal static int ProgressCount;

    /// <summary>
    /// This is the first of four pinned fields of type b.Progress.State; the others are
    /// SaveProgress, ScanProgress and ExportProgress. Each has its own address, so native code
    /// given one of them affects only that one.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State LoadProgress;

    /// <summary>
    /// A managed bool field takes one byte, so native code that reads it through its fixed address
    /// must read a single byte, not a four-byte Win32 BOOL. The bool-returning externs below use
    /// MarshalAs U1 for the same one-byte size.
    /// </summary>
    [FixedAddressValueType]
    internal static bool IsInitialized;

    /// <summary>
    /// It is pinned like LoadProgress and is separate from it.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State SaveProgress;

    /// <summary>
    /// Like every static int, it reads zero until something assigns it. The fixed address lets
    /// native code increment it without a managed call.
    /// </summary>
    [FixedAddressValueType]
    internal static int RetryCount;

    [FixedAddressValueType]
    internal static b.Progress.State ScanProgress;

    [FixedAddressValueType]
    internal static b.Progress.State ExportProgress;

    /// <summary>
    /// This unsigned count is kept beside the begin and end pointers below. Decrementing it from
    /// zero wraps to 4294967295 instead of going negative, so code that lowers it must check for
    /// zero first.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// It points to entries of type delegate*&lt;void&gt;, each a native function pointer that
    /// takes no arguments and returns nothing. Together with __onexitend_app_domain it bounds a run
    /// of such entries. Subtracting the two pointers counts entries, not bytes: in a 32-bit
    /// process, a begin of 0x1000 and an end of 0x1010 span four 4-byte entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// It has the same pointer type as __onexitbegin_app_domain and is read together with it. Both
    /// are pinned, so native code can move either bound without the runtime relocating the field
    /// that holds it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// This untyped native pointer is pinned like the other fields. _getFiberPtrId below also
    /// returns void*, so its result can be stored here without a cast.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* FiberPointer;

    /// <summary>
    /// This is a plain pinned int, not the Win32 last error. The externs with SetLastError=true
    /// keep that value per thread for Marshal.GetLastWin32Error, and nothing in this class copies
    /// it into this field.
    /// </summary>
    [FixedAddressValueType]
    internal static int ErrorCode;

    /// <summary>
    /// Every DllImport here sets SetLastError=true, so the marshaler saves the thread's last Win32
    /// error right after the native call returns. Read it with Marshal.GetLastWin32Error, because a
    /// later GetLastError could see a value that the runtime itself has overwritten.
    /// SuppressUnmanagedCodeSecurity skips the unmanaged-code permission stack walk on each call.
    /// ThisCall passes p0 as the C++ this pointer, so p0 must point at a live native StringPointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetStringData(StringPointer* p0);

    /// <summary>
    /// It takes and returns NativeString* under ThisCall, with p1 as a narrow char pointer. Because
    /// p0 is the object the call acts on, it must not be null and must stay alive for the whole
    /// call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignAnsi(NativeString* p0, sbyte* p1);

    /// <summary>
    /// Both operands are native string objects passed by address. The marshaler makes no managed
    /// copy, so the native side sees p1 exactly as it sits in memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendString(NativeString* p0, NativeString* p1);

    /// <summary>
    /// Win32 CloseHandle returns nonzero on success and zero on failure, with the reason in the
    /// saved last error. After it succeeds, the system may reuse the handle value for a new object,
    /// so the caller must drop its copy. Each of the two handles that CreateProcessA writes into
    /// _PROCESS_INFORMATION needs its own call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int CloseHandle(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetBufferLength(StringPointer* p0, int p1);

    /// <summary>
    /// Win32 GetExitCodeProcess writes the exit code through p1 and returns nonzero on success.
    /// While the process runs, the code reads STILL_ACTIVE (259), so a child that itself exits with
    /// 259 looks alive. Waiting with WaitForSingleObject first removes that ambiguity.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetExitCodeProcess(void* p0, uint* p1);

    /// <summary>
    /// Win32 WaitForSingleObject takes a timeout in milliseconds in p1: 0 tests without blocking,
    /// and 0xFFFFFFFF (INFINITE) waits without limit. The result is WAIT_OBJECT_0 (0) when the
    /// handle is signaled, WAIT_TIMEOUT (0x102) when time ran out, and WAIT_FAILED (0xFFFFFFFF) on
    /// error. A process handle becomes signaled when the process ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint WaitForSingleObject(void* p0, uint p1);

    /// <summary>
    /// In Win32 CreateProcessA, p0 is the module path or null, p1 is the command line, p4 says
    /// whether inheritable handles pass to the child, p5 holds creation flags, p6 is an environment
    /// block or null to inherit, and p7 is the working directory or null. The _STARTUPINFOA at p8
    /// must have its cb field set to the struct size first. On success, p9 receives process and
    /// thread handles; both stay open until closed with CloseHandle, even after the child exits.
    /// Zero means failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int CreateProcessA(sbyte* p0, sbyte* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, sbyte* p7, _STARTUPINFOA* p8, _PROCESS_INFORMATION* p9);

    /// <summary>
    /// CRT _ui64toa writes p0 as text in radix p2 (2 to 36) into p1 and returns p1. Radix 2 can
    /// need 64 digits plus the terminator, so p1 needs 65 bytes in the worst case. For example, 255
    /// gives "ff" in radix 16 and "11111111" in radix 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static sbyte* _ui64toa(ulong p0, sbyte* p1, int p2);

    /// <summary>
    /// CRT _mbsicmp compares two multibyte strings while ignoring case and returns a negative
    /// number, zero or a positive number. Only the sign carries meaning, so test the result against
    /// zero rather than against -1 or 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int _mbsicmp(byte* p0, byte* p1);

    /// <summary>
    /// Win32 GetPrivateProfileStringA reads key p1 in section p0 of file p5 into p3, which holds p4
    /// characters, and uses p2 when the key is absent. It returns the count copied without the
    /// terminator. When p3 is too small, the text is cut and the result is p4 - 1, so a result of
    /// exactly p4 - 1 may mean truncation. A p5 without a path is looked up in the Windows
    /// directory, not the current one.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetPrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, uint p4, sbyte* p5);

    /// <summary>
    /// It returns a raw sbyte* rather than a managed string. The marshaler copies nothing, and the
    /// result points into native memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetCharArray(StringPointer* p0);

    /// <summary>
    /// CRT _access tests p0 against mode p1: 0 checks existence only, 2 checks write, 4 checks read
    /// and 6 checks both. It returns 0 when the test passes and -1 otherwise, so with p1 of 2 a
    /// missing file and a read-only file both give -1. The cause is in errno, not in the saved
    /// Win32 last error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int _access(sbyte* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ReleaseString(NativeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignNarrow(NativeString* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendNarrow(NativeString* p0, sbyte* p1);

    /// <summary>
    /// p1 is a single narrow char passed as sbyte, so characters above 127 arrive as negative
    /// values. A caller holding a byte must convert it with the same signed interpretation before
    /// passing it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindChar(NativeString* p0, sbyte p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* MidString(NativeString* p0, NativeString* p1, int p2);

    /// <summary>
    /// In C#, char is a 16-bit UTF-16 unit, so p1 points at wide text. This differs from the sbyte*
    /// narrow text that AssignNarrow and AssignAnsi take.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignWideText(NativeString* p0, char* p1);

    /// <summary>
    /// MFC AfxMessageBox shows text p0 with MB_ style bits in p1 and help context p2 (0 for none).
    /// It returns the id of the pressed button, such as IDOK (1), IDCANCEL (2), IDYES (6) or IDNO
    /// (7). It blocks until the user answers, and a return of 0 means the box could not be created.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int AfxMessageBox(sbyte* p0, uint p1, uint p2);

    /// <summary>
    /// Its p1 has the ATL.IAtlStringMgr* type that AfxGetStringManager returns. Obtaining the
    /// manager first and then passing it in is the order these signatures allow.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StringPointer* AttachStringManager(StringPointer* p0, ATL.IAtlStringMgr* p1);

    /// <summary>
    /// It returns the ATL.IAtlStringMgr* accepted by the manager-taking externs here:
    /// AttachStringManager, ConstructWithManager and ConstructWideWithManager.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static ATL.IAtlStringMgr* AfxGetStringManager();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignString(NativeString* p0, NativeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DisposeBuffer(StringPointer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int RunApplication(CWinApp* p0);

    /// <summary>
    /// Under Cdecl the caller removes the arguments from the stack, which is the usual convention
    /// for free-standing CRT functions. It is not a this-pointer call like its string neighbours.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void FreeRawMemory(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void delete(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ExitInstance(CWinApp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CWinApp* SetRegistryKey(CWinApp* p0, sbyte* p1);

    /// <summary>
    /// C strncmp compares at most p2 bytes and stops early at the first difference or at a zero
    /// byte. For example, strncmp("abcX", "abcY", 3) is 0 because only "abc" is checked, and a p2
    /// of 0 always gives 0. As with the other comparisons, only the sign of the result carries
    /// meaning.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int strncmp(sbyte* p0, sbyte* p1, uint p2);

    /// <summary>
    /// C strtol skips leading white space, reads an optional sign and digits in base p2, and stores
    /// the address of the first unread char in *p1 when p1 is not null. For "  42abc" in base 10 it
    /// returns 42 with *p1 at 'a'. With base 0, a "0x" prefix selects 16 and a leading 0 selects 8.
    /// Out-of-range input returns LONG_MAX or LONG_MIN and sets errno to ERANGE. Input with no
    /// digits gives 0, with *p1 equal to the input.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int strtol(sbyte* p0, sbyte** p1, int p2);

    /// <summary>
    /// C isdigit needs a value that is EOF or fits in unsigned char. An sbyte holding a byte above
    /// 127 widens to a negative int, which is outside that range, so pass such a byte through
    /// (byte) first. The result is nonzero for '0' to '9' and zero otherwise, but not necessarily
    /// 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static int isdigit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* DuplicateString(NativeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* AssignStdString(StdString* p0, StdString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ClearString(StdString* p0);

    /// <summary>
    /// It returns a raw sbyte*, so the marshaler makes no copy and the text is read straight from
    /// native memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetCStr(StdString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* AssignCString(StdString* p0, sbyte* p1);

    /// <summary>
    /// The @ prefix lets the C# keyword new serve as the member name. The native behind it takes
    /// its byte count as a uint, so a request above 4294967295 bytes cannot be expressed. Memory
    /// from it is released through delete, not free.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* @new(uint p0);

    /// <summary>
    /// The __Cxx externs that follow belong to the Visual C++ exception runtime, which is used when
    /// native C++ exceptions pass through managed frames. __CxxRegisterExceptionObject and
    /// __CxxUnregisterExceptionObject are called as a pair around the handling of one exception
    /// object.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// It raises a C++ exception with object p0, described by throw info p1. It does not return
    /// normally, so no code after the call runs on that path. It uses StdCall, unlike its Cdecl
    /// neighbours, to match how the native function is declared.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// MFC throws a COleException carrying status code p0, and the call never returns to the
    /// caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static void AfxThrowOleException(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void __CxxUnregisterExceptionObject(void* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// It calls the CRT's invalid-parameter handler without details. With the default handler the
    /// process ends, so code after the call runs only if a custom handler has been installed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static void _invalid_parameter_noinfo();

    /// <summary>
    /// It throws MFC's CMemoryException and does not return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static void AfxThrowMemoryException();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static std.exception* AssignException(std.exception* p0, std.exception* p1);

    /// <summary>
    /// p1 is sbyte**, a pointer to a pointer to narrow text, so the caller passes the address of a
    /// char pointer, not the text itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static std.exception* ConstructExceptionFromMessage(std.exception* p0, sbyte** p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static std.exception* ConstructException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignFromBuffer(NativeString* p0, StringPointer* p1);

    /// <summary>
    /// p2 gives a starting index as an int. As with FindChar, the sbyte p1 carries bytes above 127
    /// as negative values.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindCharFrom(NativeString* p0, sbyte p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindStringFrom(NativeString* p0, sbyte* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* SubStringFrom(NativeString* p0, NativeString* p1, int p2);

    /// <summary>
    /// It uses Cdecl, unlike the ThisCall string members around it. The caller pops the arguments,
    /// and p0 is an ordinary first argument rather than a this pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void FormatBuffer(StringPointer* p0, sbyte* p1, int p2, sbyte* p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ConstructWithManager(NativeString* p0, ATL.IAtlStringMgr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static ATL.IAtlStringMgr* GetStringManager(NativeString* p0);

    /// <summary>
    /// Win32 GetModuleFileNameA writes the path of module p0 (null means the running executable)
    /// into p1, which holds p2 characters, and returns the length copied. If the path does not fit,
    /// it returns p2, sets ERROR_INSUFFICIENT_BUFFER, and on older systems may leave p1 without a
    /// terminator. A result of 0 means failure. MAX_PATH (260) is the usual size for p1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

    /// <summary>
    /// C strncpy copies at most p2 bytes and adds no terminator when the source is p2 bytes or
    /// longer. For example, strncpy(dst, "abcdef", 4) leaves "abcd" with no zero byte after it.
    /// When the source is shorter, it pads the rest of the p2 bytes with zeros. Setting dst[p2 - 1]
    /// to 0 afterwards guarantees termination at the cost of one byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AssignChar(NativeString* p0, sbyte p1);

    /// <summary>
    /// C atoi converts leading digits and ignores the rest: "12ab" gives 12, and both "0" and "abc"
    /// give 0. It therefore cannot report bad input. strtol above can, through its end pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int atoi(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendFormatted(NativeString* p0, sbyte* p1);

    /// <summary>
    /// The two uint arguments are flags and a cookie. The cookie must come from the activation of
    /// the matching context, and contexts are deactivated in the reverse order of their activation.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static int AfxDeactivateActCtx(uint p0, uint p1);

    /// <summary>
    /// It has no DllImport, only MethodImplOptions.Unmanaged with PreserveSig. There is no library
    /// name and no last-error capture, and the native return value comes back unchanged. Its
    /// AFX_MODULE_STATE* result is what SetMaintainState takes as p1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public unsafe extern static AFX_MODULE_STATE* AfxGetStaticModuleState();

    /// <summary>
    /// It fills the AFX_MAINTAIN_STATE2 at p0 for module state p1 and returns it. In MFC, such an
    /// object makes that module state current and restores the previous one when it is destroyed,
    /// so it must stay alive for every call that needs the switched state.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static AFX_MAINTAIN_STATE2* SetMaintainState(AFX_MAINTAIN_STATE2* p0, AFX_MODULE_STATE* p1);

    /// <summary>
    /// Win32 SetThreadLocale takes an LCID and returns nonzero on success. The change lasts for the
    /// thread until it is reset, so read the old value with GetThreadLocale first if it is to be
    /// restored.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static int SetThreadLocale(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static uint GetThreadLocale();

    /// <summary>
    /// In Win32 MessageBoxA, p0 is the owner window or null, p1 is the text, p2 is the caption
    /// (null gives a default "Error" caption) and p3 holds the MB_ flags. It returns the pressed
    /// button id, or 0 on failure. It runs its own message loop, so this thread's window messages
    /// keep being delivered while the box is open.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ReleaseBuffer(StringPointer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetBufferLength(StringPointer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetBufferCapacity(StringPointer* p0);

    /// <summary>
    /// MarshalAs U1 reads the native return as a single byte, matching a C++ bool. Without it, the
    /// marshaler assumes a four-byte Win32 BOOL and also reads three bytes the native code never
    /// set, so false could come back as true.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe extern static bool IsBufferEmpty(StringPointer* p0);

    /// <summary>
    /// C strtod reads a decimal or exponent number and stores the end position in *p1: "1.5e3x"
    /// gives 1500 with *p1 at 'x'. The decimal point is the one set by the current C locale, which
    /// is '.' unless setlocale changed it. Overflow returns HUGE_VAL and sets errno to ERANGE.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static double strtod(sbyte* p0, sbyte** p1);

    /// <summary>
    /// C atol behaves like atoi. On Windows, long is 32 bits, hence the int return here, so it
    /// gives no wider range than atoi.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int atol(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetPageCount(CPropertySheet* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static sbyte* ScanString(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Win32 GetPrivateProfileIntA returns the integer under key p1 of section p0 in file p3, or p2
    /// when the key is absent. It reads leading digits only, so "102abc" yields 102. A negative
    /// stored value yields 0 because the result is unsigned.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetPrivateProfileIntA(sbyte* p0, sbyte* p1, int p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindSubstring(NativeString* p0, sbyte* p1);

    /// <summary>
    /// Win32 GetPrivateProfileSectionA fills p1, which holds p2 chars, with every key=value line of
    /// section p0 in file p3. Each line ends in a zero byte, and the whole list ends in a second
    /// zero. It returns the chars copied without the final zero. For example, lines a=1 and b=2
    /// arrive as "a=1\0b=2\0\0" and the result is 8. A result of p2 - 2 means the list was cut
    /// short.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetPrivateProfileSectionA(sbyte* p0, sbyte* p1, uint p2, sbyte* p3);

    /// <summary>
    /// C remove deletes file p0 and returns 0 on success, or -1 on failure with errno set. Failure
    /// includes a read-only file and a file held open without delete sharing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int remove(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetDialogResult(CDialog* p0);

    /// <summary>
    /// MFC CWnd::FromHandle returns the permanent CWnd attached to the handle if there is one.
    /// Otherwise it returns a temporary wrapper that MFC deletes during idle processing, so a
    /// temporary result must not be stored past the current message.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CWnd* FromHandle(HWND__* p0);

    /// <summary>
    /// CRT _mbsnbcpy copies at most p2 bytes of multibyte text. Like strncpy, it adds no terminator
    /// when the source fills all p2 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static byte* _mbsnbcpy(byte* p0, byte* p1, uint p2);

    /// <summary>
    /// Like AfxGetStaticModuleState, it is declared without DllImport. p1 is the help file path, p2
    /// the command and p3 its data, and the result is the help window handle or null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public unsafe extern static HWND__* HtmlHelpA(HWND__* p0, sbyte* p1, uint p2, uint p3);

    /// <summary>
    /// In MFC this returns the module state currently in effect, which is whatever the latest
    /// AFX_MAINTAIN_STATE2 made current. AfxGetStaticModuleState instead names one fixed module.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static AFX_MODULE_STATE* AfxGetModuleState();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int ParseResourceId(sbyte* p0);

    /// <summary>
    /// This overload of GetStringData takes an extra int. C# picks between the two by argument
    /// count, so dropping p1 at a call site selects the other native without any error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetStringData(StringPointer* p0, int p1);

    /// <summary>
    /// Win32 WritePrivateProfileStringA stores value p2 under key p1 of section p0 in file p3,
    /// creating the file or section when needed. A null p2 deletes the key, and a null p1 deletes
    /// the whole section, so a null passed by mistake removes data. It returns zero on failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int WritePrivateProfileStringA(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int CreateDialogFromName(CDialog* p0, sbyte* p1, CWnd* p2);

    /// <summary>
    /// Windows paints the control background with the returned HBRUSH__* after the call returns.
    /// Any brush made for it with CreateSolidBrush must therefore outlive the call rather than be
    /// deleted at once.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static HBRUSH__* OnCtlColor(CWnd* p0, CDC* p1, CWnd* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int CreateControl(CWnd* p0, sbyte* p1, sbyte* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CWnd* GetParentWindow(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CWnd* GetDlgItemWindow(CWnd* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int ShowWindowState(CWnd* p0, int p1);

    /// <summary>
    /// The tagWINDOWPLACEMENT at p1 must have its length field set to the struct size before the
    /// call, as Win32 window placement requires; otherwise the call fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetWindowPlacementInfo(CWnd* p0, tagWINDOWPLACEMENT* p1);

    /// <summary>
    /// Win32 GetDlgItem returns the handle of the child control with id p1 in dialog p0, or null if
    /// no control has that id. The handle is not owned by the caller and must not be destroyed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* GetDlgItem(HWND__* p0, int p1);

    /// <summary>
    /// Win32 SetWindowTextA returns nonzero on success. It cannot change the text of a control that
    /// belongs to another process.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int SetWindowTextA(HWND__* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetWindowTitle(CWnd* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int OnInitDialogDefault(CDialog* p0);

    /// <summary>
    /// MFC DDX_Text moves text between control p1 and the NativeString at p2. The direction comes
    /// from the CDataExchange at p0: it saves when UpdateData(TRUE) runs and loads when
    /// UpdateData(FALSE) runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void DDX_Text(CDataExchange* p0, int p1, NativeString* p2);

    /// <summary>
    /// MFC DDX_Control attaches the control with id p1 to the CWnd at p2 the first time it runs.
    /// That CWnd then stands for the control, so it must live as long as the dialog.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void DDX_Control(CDataExchange* p0, int p1, CWnd* p2);

    /// <summary>
    /// Win32 GetSystemMetrics returns the metric named by index p0, such as SM_CXSCREEN (0) and
    /// SM_CYSCREEN (1) for the primary screen size in pixels. An unknown index returns 0, which is
    /// also a valid value for some metrics.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static int GetSystemMetrics(int p0);

    /// <summary>
    /// In a tagWINDOWPLACEMENT, the restored position is in workspace coordinates. These differ
    /// from screen coordinates when a taskbar sits at the top or left edge, so a rectangle from
    /// GetWindowRect cannot be copied in unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetWindowPlacementInfo(CWnd* p0, tagWINDOWPLACEMENT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void EndDialogCleanup(CDialog* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CDialog* SetOwnerDialog(CDialog* p0, uint p1, CWnd* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CRuntimeClass* GetDialogClass();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetWindowFlags(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void BringWindowToTop(CWnd* p0);

    /// <summary>
    /// Win32 KillTimer stops timer p1 on window p0, and both must match the SetTimer call that
    /// created it. WM_TIMER messages already queued may still arrive after it returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int KillTimer(HWND__* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int IsWindowVisibleState(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetWindowStyleBits(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetBackgroundMode(CDC* p0, int p1);

    /// <summary>
    /// Win32 GetWindowRect gives the outer rectangle of p0, frame included, in screen coordinates.
    /// GetClientRect below gives the inner area with left and top at 0, so the two cannot be
    /// compared without ScreenToClient or a similar mapping.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetWindowRect(HWND__* p0, tagRECT* p1);

    /// <summary>
    /// Win32 InvalidateRect adds rectangle p1 of p0's client area to the update region, or the
    /// whole area when p1 is null. A nonzero p2 asks for the background to be erased. It only marks
    /// the area; painting happens later on WM_PAINT unless UpdateWindow forces it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int InvalidateRect(HWND__* p0, tagRECT* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CWnd* GetTopLevelWindow(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyWindowPeer(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void UpdateButtonState(CButton* p0);

    /// <summary>
    /// Win32 EnableWindow turns input on for p0 when p1 is nonzero and off when it is zero. Its
    /// result is the earlier state, nonzero if the window was disabled before, so it cannot be read
    /// as success or failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int EnableWindow(HWND__* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int AttachGdiObject(CGdiObject* p0, void* p1);

    /// <summary>
    /// Win32 CreateSolidBrush takes a COLORREF laid out as 0x00BBGGRR, so pure red is 0x000000FF
    /// and pure blue is 0x00FF0000. The returned brush stays allocated until DeleteObject is
    /// called, and null means creation failed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HBRUSH__* CreateSolidBrush(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int DeleteGdiObject(CGdiObject* p0);

    /// <summary>
    /// p0 is CPlex**, the address of a pointer rather than the pointer itself, so the native side
    /// can replace the head pointer that the caller holds.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CPlex* AllocatePlex(CPlex** p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* AllocateRawBlock(uint p0);

    /// <summary>
    /// It throws MFC's CInvalidArgException and does not return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static void AfxThrowInvalidArgException();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetDialogId(CDialog* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetWindowId(CWnd* p0, int p1);

    /// <summary>
    /// Win32 SendMessageA calls p0's window procedure and waits for it to finish, even across
    /// threads, and returns the message's own result. It blocks while the target thread is busy.
    /// PostMessageA below queues the message instead and returns at once.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int SendMessageA(HWND__* p0, uint p1, uint p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetWindowCaption(CWnd* p0, NativeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void OnOkDialog(CDialog* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ClearEditSelection(CEdit* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindFirstOf(NativeString* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CPtrList* ResizeList(CPtrList* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static __POSITION* FindPointerPosition(CPtrList* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int LookupPointerKey(CMapPtrToPtr* p0, void* p1, void** p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllPointers(CPtrList* p0);

    /// <summary>
    /// Win32 critical sections follow a fixed order. InitializeCriticalSection runs once before any
    /// other use. EnterCriticalSection and LeaveCriticalSection run in matched pairs on the same
    /// thread. DeleteCriticalSection runs last, when no thread owns or waits for the section. A
    /// thread may enter again while holding it, but must leave as many times as it entered.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyPointerList(CPtrList* p0);

    /// <summary>
    /// The _RTL_CRITICAL_SECTION at p0 must stay at a fixed address from this call until
    /// DeleteCriticalSection, because the system keeps state inside it. Memory that moves or is
    /// freed before then leaves that state broken.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Leaving from a thread that does not own the section, or leaving more times than it entered,
    /// is an error that the API does not report.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// It blocks until the calling thread owns the section and has no timeout. Two threads that
    /// take two sections in opposite order can therefore wait for each other forever.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Win32 GetTickCount counts milliseconds since boot in 32 bits and wraps to 0 after about 49.7
    /// days. Elapsed time survives the wrap when computed as an unsigned difference: with start
    /// 4294967000 and now 300, now - start as uint is 596 ms.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static uint GetTickCount();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int HasStringKey(CMapStringToOb* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CObject** LookupObjectPointer(CMapStringToOb* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int LookupObjectByKey(CMapStringToOb* p0, sbyte* p1, CObject** p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllMappings(CMapStringToOb* p0);

    /// <summary>
    /// p1 is __POSITION**, so each call moves the caller's position forward in place and writes the
    /// key to p2 and the value to p3. As in MFC map iteration, the walk ends when the position
    /// becomes null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void GetNextAssocEntry(CMapStringToOb* p0, __POSITION** p1, NativeString* p2, CObject** p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyStringMap(CMapStringToOb* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CMapStringToOb* InitStringMap(CMapStringToOb* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ExtractString(NativeString* p0, NativeString* p1, int p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void FreePlex(CPlex* p0);

    /// <summary>
    /// It returns a uint count that can be smaller than p2 at the end of the data. That count, not
    /// p2, tells how many bytes of p1 hold new data.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint ReadBytes(CArchive* p0, void* p1, uint p2);

    /// <summary>
    /// It throws MFC's CArchiveException with cause p0 and file name p1 (null allowed) and does not
    /// return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void AfxThrowArchiveException(int p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void WriteBytes(CArchive* p0, void* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void WriteStringWithLength(CArchive* p0, NativeString* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint GetArchiveFlags(CArchive* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetObjectSchema(CArchive* p0, uint p1);

    /// <summary>
    /// It walks a pointer-keyed map the same way GetNextAssocEntry walks a string-keyed one: the
    /// position at p1 advances in place, the key goes to p2 and the value to p3.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void GetNextMapEntry(CMapPtrToPtr* p0, __POSITION** p1, void** p2, void** p3);

    /// <summary>
    /// It returns an untyped void* as stored in the list. The caller must cast it back to whatever
    /// type was put in.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void* GetHeadPointer(CPtrList* p0);

    /// <summary>
    /// CRT _makepath joins drive p1, directory p2, file name p3 and extension p4 into p0, and any
    /// part may be null. It adds a missing backslash after the directory and a missing dot before
    /// the extension. This form takes no size, so p0 must hold _MAX_PATH (260) bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void _makepath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    /// <summary>
    /// CRT _splitpath splits p0 into drive p1, directory p2, name p3 and extension p4, and any
    /// output may be null to skip it. For example, "C:\dir\file.txt" gives "C:", "\dir\", "file"
    /// and ".txt". No sizes are passed, so the buffers must hold _MAX_DRIVE (3), _MAX_DIR (256),
    /// _MAX_FNAME (256) and _MAX_EXT (256) bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void _splitpath(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

    /// <summary>
    /// Win32 IsDialogMessageA handles keyboard navigation, such as Tab and Enter, for the modeless
    /// dialog p0. When it returns nonzero, the message is already processed and must not also go to
    /// TranslateMessage or DispatchMessage.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int IsDialogMessageA(HWND__* p0, tagMSG* p1);

    /// <summary>
    /// C fclose flushes and closes p0 and returns 0, or EOF on failure. The _iobuf pointer is
    /// invalid afterwards, even when the call fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int fclose(_iobuf* p0);

    /// <summary>
    /// C fwrite writes p2 items of p1 bytes each and returns how many whole items were written. A
    /// result below p2 means a write error. With p1 or p2 zero, it returns 0 without writing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    /// <summary>
    /// C fopen opens file p0 in mode p1, such as "rb" or "wb", and returns null on failure with
    /// errno set. A mode without 'b' opens text mode, which on this platform turns "\r\n" into "\n"
    /// on read, so binary data needs 'b'.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static _iobuf* fopen(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Win32 GetTempPathA writes the temporary folder, ending in a backslash, into p1 (p0 chars)
    /// and returns its length without the terminator. If the buffer is too small, it returns the
    /// size needed including the terminator, so a result above p0 calls for a second call with a
    /// larger buffer. A result of 0 means failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetTempPathA(uint p0, sbyte* p1);

    /// <summary>
    /// CRT strcpy_s copies p2 into p0, which holds p1 bytes, and returns 0. When p2 and its
    /// terminator do not fit, it sets p0[0] to 0, calls the invalid-parameter handler (which by
    /// default ends the process), and otherwise returns ERANGE.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAtPosition(CPtrList* p0, __POSITION* p1);

    /// <summary>
    /// Win32 FreeLibrary lowers the load count of p0 and unloads the module when the count reaches
    /// 0. Any function pointer obtained from that module is invalid after the final release.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// Win32 LoadLibraryA loads p0, or raises its count if it is already loaded, and returns its
    /// handle. It returns null on failure, with the cause in the saved last error. Each successful
    /// call needs one FreeLibrary: loading twice and freeing once keeps the module in memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HINSTANCE__* LoadLibraryA(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetCharPointerAt(StringPointer* p0, int p1);

    /// <summary>
    /// CRT memmove_s copies p3 bytes from p2 to p0, whose size is p1, and handles overlapping
    /// ranges. It returns 0 on success. It returns an error code without copying when p3 exceeds
    /// p1, or when a pointer is null while p3 is nonzero.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int memmove_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// It has the same contract as memmove_s, except that the source and destination must not
    /// overlap. On a size error (p3 above p1), it also zero-fills p0 before returning ERANGE.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int memcpy_s(void* p0, uint p1, void* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetItemCount(CListCtrl* p0, int p1, uint p2, uint p3);

    /// <summary>
    /// Win32 GetClientRect gives p0's client area with left and top set to 0, so right and bottom
    /// are the width and height. For example, a client area 300 wide and 200 high comes back as (0,
    /// 0, 300, 200).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetClientRect(HWND__* p0, tagRECT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int InsertItemText(CListCtrl* p0, int p1, int p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int InsertListItem(CListCtrl* p0, uint p1, int p2, sbyte* p3, uint p4, uint p5, int p6, int p7);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int InsertColumnItem(CListCtrl* p0, int p1, sbyte* p2, int p3, int p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void UpdateDialogData(CDialog* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DeleteAllItems(CListCtrl* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int CompareCharAt(NativeString* p0, uint p1);

    /// <summary>
    /// p3 is a pointer, so the native side can change the caller's int between calls. A loop that
    /// reuses the same variable keeps its place from one call to the next.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ParseToken(NativeString* p0, NativeString* p1, sbyte* p2, int* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* TrimStringCopy(NativeString* p0);

    /// <summary>
    /// CRT _i64toa writes the signed 64-bit p0 in radix p2 into p1 and returns p1. A minus sign
    /// appears only in radix 10; in radix 2, a negative number is written as all 64 bits, so p1
    /// needs 65 bytes in the worst case.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static sbyte* _i64toa(long p0, sbyte* p1, int p2);

    /// <summary>
    /// It returns sbyte, so bytes above 127 come back negative. Widen the result through byte
    /// before passing it to isdigit, isalpha or isxdigit.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte GetBufferByteAt(StringPointer* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* FormatString(NativeString* p0, NativeString* p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CObList* AppendObjectList(CObList* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static __POSITION* FindObjectPosition(CObList* p0, CObject* p1);

    /// <summary>
    /// Win32 SystemTimeToFileTime turns the calendar fields at p0 into a count of 100-nanosecond
    /// intervals at p1 without any time zone change, so a local _SYSTEMTIME gives a local FILETIME.
    /// It returns zero when a field is out of range, such as month 13.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int SystemTimeToFileTime(_SYSTEMTIME* p0, _FILETIME* p1);

    /// <summary>
    /// Win32 GetTimeZoneInformation fills p0 and returns 0 when the zone uses no daylight saving, 1
    /// for standard time, 2 for daylight time, and 0xFFFFFFFF on failure. Bias is in minutes, with
    /// UTC = local time + Bias, so a zone one hour east of UTC has a Bias of -60.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint GetTimeZoneInformation(_TIME_ZONE_INFORMATION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyObList(CObList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveObjectAt(CObList* p0, __POSITION* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static __POSITION* InsertObjectAfter(CObList* p0, CObject* p1, __POSITION* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllObjects(CObList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int HasPointerKey(CMapPtrToPtr* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void** LookupValuePointer(CMapPtrToPtr* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CMapPtrToPtr* InitPointerMap(CMapPtrToPtr* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyPointerMap(CMapPtrToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* CloneString(NativeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte ReadBufferByte(StringPointer* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendCharRepeated(NativeString* p0, sbyte p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindSubstringIndex(NativeString* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetStringAt(CStringArray* p0, int p1, NativeString* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyStringArray(CStringArray* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CStringArray* InitStringArray(CStringArray* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static __POSITION* AddStringTail(CStringList* p0, NativeString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static __POSITION* InsertStringAfter(CStringList* p0, sbyte* p1, __POSITION* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllStrings(CStringList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CRuntimeClass* GetStringListClass();

    /// <summary>
    /// Win32 UpdateWindow sends WM_PAINT straight to p0's window procedure when its update region
    /// is not empty, and does nothing otherwise. It makes an earlier InvalidateRect take effect
    /// before returning.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int UpdateWindow(HWND__* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RefreshWindow(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void HideWindow(CWnd* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint GetWindowStyle(CWnd* p0);

    /// <summary>
    /// Win32 GetParent returns the parent of a child window, the owner of an owned top-level
    /// window, or null. That double meaning matters when walking upward from a popup.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* GetParent(HWND__* p0);

    /// <summary>
    /// tagPOINT goes by value, so its two ints must match the native POINT layout. Win32
    /// ChildWindowFromPointEx takes p1 in p0's client coordinates, checks only direct children, and
    /// uses p2 flags to skip invisible, disabled or transparent ones. It returns p0 itself when the
    /// point is inside p0 but on no child.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* ChildWindowFromPointEx(HWND__* p0, tagPOINT p1, uint p2);

    /// <summary>
    /// Win32 ScreenToClient rewrites the point at p1 in place, from screen coordinates to p0's
    /// client coordinates. With the client origin at screen (100, 50), the screen point (130, 70)
    /// becomes (30, 20).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int ScreenToClient(HWND__* p0, tagPOINT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int IsWindowEnabled(HWND__* p0);

    /// <summary>
    /// Win32 WindowFromPoint takes a screen point and returns the window there, or null, skipping
    /// hidden and disabled windows. GetCursorPos supplies a point in the coordinates it expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* WindowFromPoint(tagPOINT p0);

    /// <summary>
    /// Win32 PtInRect counts the left and top edges as inside but the right and bottom edges as
    /// outside. For (0, 0, 10, 10), point (9, 9) is inside and (10, 5) is not.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int PtInRect(tagRECT* p0, tagPOINT p1);

    /// <summary>
    /// It writes the cursor position in screen coordinates to p0 and returns zero on failure, for
    /// example when the desktop is not the input desktop.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetCursorPos(tagPOINT* p0);

    /// <summary>
    /// It returns the window that captured the mouse on this thread, or null. Capture held by
    /// another thread shows as null here.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* GetCapture();

    /// <summary>
    /// The _OSVERSIONINFOA at p0 must have dwOSVersionInfoSize set to its own size first, or the
    /// call fails. On newer Windows, the reported version depends on the application manifest, not
    /// only on the installed system.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetVersionExA(_OSVERSIONINFOA* p0);

    /// <summary>
    /// Win32 GetSysColor returns the COLORREF for display element p0, such as COLOR_WINDOW (5) or
    /// COLOR_BTNFACE (15). It uses the same 0x00BBGGRR layout that CreateSolidBrush takes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static uint GetSysColor(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int ReplaceSubstring(NativeString* p0, sbyte* p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int Escape(HDC__* p0, int p1, int p2, sbyte* p3, void* p4);

    /// <summary>
    /// It follows the same text rules as DrawTextA, plus tab and margin settings in the
    /// tagDRAWTEXTPARAMS at p5, whose cbSize must be set. With DT_MODIFYSTRING in p4, p1 must be
    /// writable.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int DrawTextExA(HDC__* p0, sbyte* p1, int p2, tagRECT* p3, uint p4, tagDRAWTEXTPARAMS* p5);

    /// <summary>
    /// Win32 TabbedTextOutA draws p4 chars of p3 at (p1, p2), expanding tabs to the p5 positions in
    /// array p6, measured from origin p7. Its result packs the drawn size, with height in the high
    /// 16 bits and width in the low 16, so 0x00100050 means 80 wide and 16 high.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int TabbedTextOutA(HDC__* p0, int p1, int p2, sbyte* p3, int p4, int p5, int* p6, int p7);

    /// <summary>
    /// p3 holds ETO_ options, such as clipping to rectangle p4 or filling it first. When p7 is
    /// given, it supplies per-character advances and must hold p6 entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int ExtTextOutA(HDC__* p0, int p1, int p2, uint p3, tagRECT* p4, sbyte* p5, uint p6, int* p7);

    /// <summary>
    /// Win32 TextOutA draws exactly p4 chars of p3 at (p1, p2). It does not stop at a zero byte, so
    /// p4 must be the real length.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int TextOutA(HDC__* p0, int p1, int p2, sbyte* p3, int p4);

    /// <summary>
    /// It returns nonzero when any part of p1 lies inside the device context's clipping region. A
    /// zero answer means drawing there can be skipped.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int RectVisible(HDC__* p0, tagRECT* p1);

    /// <summary>
    /// It is the single-point form of RectVisible and tests (p1, p2) against the same clipping
    /// region.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int PtVisible(HDC__* p0, int p1, int p2);

    /// <summary>
    /// Win32 FrameRect draws a border one logical unit wide with brush p2 along p1's edges. Like
    /// FillRect, it treats right and bottom as exclusive and neither selects nor deletes the brush.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int FrameRect(HDC__* p0, tagRECT* p1, HBRUSH__* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int CopyRect(tagRECT* p0, tagRECT* p1);

    /// <summary>
    /// Win32 DrawFocusRect draws with XOR, so drawing the same rectangle twice removes it. Moving a
    /// focus rectangle therefore means drawing it once at the old place and once at the new one.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int DrawFocusRect(HDC__* p0, tagRECT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HWND__* GetFocus();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DrawRectFrame(CDC* p0, tagRECT* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int DrawFrameControl(HDC__* p0, tagRECT* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DrawEdgeRect(CDC* p0, tagRECT* p1, uint p2);

    /// <summary>
    /// Win32 FillRect paints p1 with brush p2, including left and top but excluding right and
    /// bottom, so (0, 0, 10, 10) fills 100 pixels. The brush is neither selected into the device
    /// context nor deleted by the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int FillRect(HDC__* p0, tagRECT* p1, HBRUSH__* p2);

    /// <summary>
    /// Win32 InflateRect moves each side outward by p1 horizontally and p2 vertically, or inward
    /// for negative values. For example, (10, 10, 50, 30) with p1 = 2 and p2 = -3 becomes (8, 13,
    /// 52, 27).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int InflateRect(tagRECT* p0, int p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CDC* GetCDCWrapper(HDC__* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CGdiObject* GetGdiObjectWrapper(void* p0);

    /// <summary>
    /// Win32 MultiByteToWideChar converts p2 from code page p0 into UTF-16 at p4, which holds p5
    /// chars. A p3 of -1 means the input ends at its zero byte, which is converted too. A p5 of 0
    /// only returns the size needed, so the usual order is one call to measure and one to convert.
    /// It returns 0 on failure, for example with ERROR_INSUFFICIENT_BUFFER.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    /// <summary>
    /// It shifts all four sides of p0 by (p1, p2) in place. For example, (0, 0, 10, 10) moved by
    /// (5, -2) becomes (5, -2, 15, 8).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int OffsetRect(tagRECT* p0, int p1, int p2);

    /// <summary>
    /// Win32 DrawTextA draws p1 within p3 using the DT_ format flags in p4, and a p2 of -1 means p1
    /// is zero-terminated. It returns the text height. With DT_CALCRECT, it draws nothing and
    /// instead resizes p3 to fit the text.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int DrawTextA(HDC__* p0, sbyte* p1, int p2, tagRECT* p3, uint p4);

    /// <summary>
    /// It measures p2 chars of p1 in the font selected into p0 and writes the width and height to
    /// p3. It ignores clipping and, like TextOutA, does not stop at a zero byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int GetTextExtentPoint32A(HDC__* p0, sbyte* p1, int p2, tagSIZE* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SendMessageTo(CWnd* p0, uint p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void CloseWindowSafely(CWnd* p0);

    /// <summary>
    /// Win32 AlphaBlend copies a p8 by p9 area at (p6, p7) of p5 to a p3 by p4 area at (p1, p2) of
    /// p0, scaling when the sizes differ. _BLENDFUNCTION goes by value. A SourceConstantAlpha of
    /// 255 applies only per-pixel alpha, while 128 halves the source. Negative sizes make it fail.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int AlphaBlend(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, int p8, int p9, _BLENDFUNCTION p10);

    /// <summary>
    /// Win32 CreateBitmap takes width p0, height p1, planes p2, bits per pixel p3 and optional
    /// initial bits p4. Each scan line in p4 must be padded to a 16-bit boundary.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HBITMAP__* CreateBitmap(int p0, int p1, uint p2, uint p3, void* p4);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint SetDrawColor(CDC* p0, uint p1);

    /// <summary>
    /// Win32 DeleteObject frees a pen, brush, font, bitmap or region and returns zero on failure.
    /// It fails while the object is selected into a device context, so SelectObject must put the
    /// old object back first.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int DeleteObject(void* p0);

    /// <summary>
    /// Win32 BitBlt copies a p3 by p4 block from (p6, p7) in p5 to (p1, p2) in p0 using raster
    /// operation p8, where SRCCOPY (0x00CC0020) is a plain copy. Unlike AlphaBlend, it never
    /// scales.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int BitBlt(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, uint p8);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CPoint* OffsetDrawPoint(CDC* p0, CPoint* p1, int p2, int p3);

    /// <summary>
    /// Win32 CreateCompatibleBitmap makes a p1 by p2 bitmap in p0's format. Passing a fresh memory
    /// DC yields a monochrome bitmap, because such a DC starts with a 1x1 monochrome bitmap
    /// selected, so pass the screen or window DC instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HBITMAP__* CreateCompatibleBitmap(HDC__* p0, int p1, int p2);

    /// <summary>
    /// It puts p1 into p0 and returns the object it replaces, or null on failure. Keep that result
    /// and select it back before cleanup, so that both the device context and p1 can be released.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void* SelectObject(HDC__* p0, void* p1);

    /// <summary>
    /// It creates a memory device context like p0, or like the screen when p0 is null. The new
    /// context starts with only a 1x1 monochrome bitmap selected.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HDC__* CreateCompatibleDC(HDC__* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int AttachDC(CDC* p0, HDC__* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ReleaseDCHandle(CDC* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CDC* CreateDCClone(CDC* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void** LookupPointerByName(CMapStringToPtr* p0, sbyte* p1);

    /// <summary>
    /// The key is a 16-bit ushort, so ids above 65535 cannot be stored, and a wider value cast down
    /// can land on another key.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void** LookupPointerById(CMapWordToPtr* p0, ushort p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int ExtractPointerByName(CMapStringToPtr* p0, sbyte* p1, void** p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int ExtractPointerById(CMapWordToPtr* p0, ushort p1, void** p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllWordMappings(CMapWordToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void RemoveAllStringMappings(CMapStringToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void GetNextWordEntry(CMapWordToPtr* p0, __POSITION** p1, ushort* p2, void** p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyWordMap(CMapWordToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CMapWordToPtr* InitWordMap(CMapWordToPtr* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyStringPointerMap(CMapStringToPtr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CMapStringToPtr* InitStringPointerMap(CMapStringToPtr* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SetArchiveBufferSize(CArchive* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void FlushArchive(CArchive* p0);

    /// <summary>
    /// In MFC, a CArchive sits on its CFile, so the archive is closed first, which flushes its
    /// buffer, and the file after. Closing the file first loses buffered data.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void CloseFile(CFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void CloseArchive(CArchive* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ReleaseArchive(CArchive* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CArchive* OpenArchive(CArchive* p0, CFile* p1, uint p2, int p3, void* p4);

    /// <summary>
    /// It returns an int and takes a CFileException*, so an open failure can be described in the
    /// object passed in without throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int OpenFileWithError(CFile* p0, sbyte* p1, uint p2, CFileException* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyFile(CFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CFile* InitFileObject(CFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendWideText(NativeString* p0, char* p1);

    /// <summary>
    /// It has the same argument-range rule as isdigit and accepts '0' to '9', 'a' to 'f' and 'A' to
    /// 'F'.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static int isxdigit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendWideSubstring(NativeString* p0, char* p1, int p2);

    /// <summary>
    /// C malloc returns p0 bytes of uninitialised memory, or null on failure. A p0 of 0 may still
    /// return a non-null pointer, which must be passed to free like any other. Memory from malloc
    /// goes back through free, not delete.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* malloc(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* AppendNarrowSubstring(NativeString* p0, sbyte* p1, int p2);

    /// <summary>
    /// C free releases a block obtained from malloc. A null pointer is ignored, and freeing the
    /// same pointer twice is undefined.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void free(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static uint AfxReadStringLength(CArchive* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static void AfxWriteStringLength(CArchive* p0, uint p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int FindStringAt(NativeString* p0, int p1, sbyte* p2);

    /// <summary>
    /// C fread reads up to p2 items of p1 bytes each and returns the number of whole items read. A
    /// short count means end of file or an error, which feof and ferror tell apart. A partial last
    /// item is not counted, though its bytes may already be in p0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyStringList(CStringList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CStringList* InitStringList(CStringList* p0, int p1);

    /// <summary>
    /// Win32 LoadStringA copies string resource p1 from module p0 into p2, which holds p3 chars,
    /// cutting it to fit with a terminator. It returns the number of chars copied, or 0 when the
    /// resource is missing; an empty resource also gives 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int LoadStringA(HINSTANCE__* p0, uint p1, sbyte* p2, int p3);

    /// <summary>
    /// It is the case-sensitive counterpart of _mbsicmp. It compares character by character in the
    /// current multibyte code page, and only the sign of the result carries meaning.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int _mbscmp(byte* p0, byte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ToUpperCase(NativeString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ExtractPrefix(NativeString* p0, NativeString* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SendTextMessage(CWnd* p0, sbyte* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetClassNameLength(CWnd* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ResetComboBox(CComboBox* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ResetStaticControl(CStatic* p0);

    /// <summary>
    /// CRT _ltoa writes the 32-bit p0 in radix p2 into p1. A minus sign is written only in radix
    /// 10, so -1 in radix 16 becomes "ffffffff". Radix 2 can need 32 digits plus the terminator,
    /// which is 33 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static sbyte* _ltoa(int p0, sbyte* p1, int p2);

    /// <summary>
    /// Win32 Sleep suspends the calling thread for at least p0 milliseconds. A p0 of 0 gives up the
    /// rest of the time slice, and 0xFFFFFFFF (INFINITE) never returns. On a UI thread, it also
    /// stops message handling for the whole delay.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static void Sleep(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int CompareRange(NativeString* p0, int p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int ReplaceChar(NativeString* p0, sbyte p1, sbyte p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void* GetIosPointer(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyStreamBuffer(StdStreamBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdStreamBuffer* OpenStreamBuffer(StdStreamBuffer* p0, sbyte* p1, int p2, int p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static char* GetWideCStr(NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeString* ConstructWideWithManager(NativeString* p0, char* p1, ATL.IAtlStringMgr* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static int isalpha(int p0);

    /// <summary>
    /// It returns a one-byte C++ bool, read with MarshalAs U1 for the same reason as IsBufferEmpty.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe extern static bool IsIosGood(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* TrimString(StdString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* ConcatenateString(StdString* p0, StdString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint CopyToBuffer(StdString* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint CopyFromBuffer(StdString* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* SubString(StdString* p0, StdString* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void CloseStreamBuffer(StdStreamBuffer* p0);

    /// <summary>
    /// Win32 lstrlenA returns the length in bytes without the terminator, and 0 for a null pointer.
    /// A result of 0 therefore does not prove the pointer was valid.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int lstrlenA(sbyte* p0);

    /// <summary>
    /// It uses Cdecl, with the stream as an ordinary first argument. It returns a StdOutputStream*,
    /// the same type as p0, so one write's result can feed the next.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static StdOutputStream* WriteString(StdOutputStream* p0, StdString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static uint GetStringSize(StdString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static StdString* ResizeString(StdString* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeBuffer* TrimWideString(NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeBuffer* AssignWideLiteral(NativeBuffer* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeBuffer* AssignWideString(NativeBuffer* p0, NativeBuffer* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void ReleaseWideBuffer(NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeBuffer* ConcatenateWideString(NativeBuffer* p0, NativeBuffer* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static NativeBuffer* AppendWideLiteral(NativeBuffer* p0, char* p1);

    /// <summary>
    /// It is read with MarshalAs U1, like the other bool returns here, because the native result is
    /// one byte wide.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe extern static bool IsWideEmpty(NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int CompareWideString(NativeBuffer* p0, NativeBuffer* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void SwapWideString(NativeBuffer* p0, NativeBuffer* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetItemState(CListCtrl* p0, int p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetItemText(CListCtrl* p0, int p1, int p2, sbyte* p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int DeleteItem(CListCtrl* p0, int p1);

    /// <summary>
    /// Win32 lstrlenW counts UTF-16 units, not characters, so a character outside the Basic
    /// Multilingual Plane counts as 2. A null pointer gives 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int lstrlenW(char* p0);

    /// <summary>
    /// Win32 lstrcpyA copies p1 and its terminator into p0 and returns p0, or null on failure. It
    /// takes no size, so p0 must already hold lstrlenA(p1) + 1 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static sbyte* lstrcpyA(sbyte* p0, sbyte* p1);

    /// <summary>
    /// p1 and p2 choose the area to redraw, with both null meaning the whole client area, and p3
    /// holds RDW_ flags. RDW_UPDATENOW paints before returning, as UpdateWindow does.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int RedrawWindow(HWND__* p0, tagRECT* p1, HRGN__* p2, uint p3);

    /// <summary>
    /// Win32 WideCharToMultiByte converts p3 UTF-16 units from p2 to code page p0 in p4, which
    /// holds p5 bytes, and a p5 of 0 only measures. p6 is the replacement for unmappable
    /// characters, and p7 reports whether it was used. For CP_UTF8, both p6 and p7 must be null, or
    /// the call fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static sbyte* GetBufferText(StringPointer* p0);

    /// <summary>
    /// Win32 PostMessageA queues the message for p0's thread and returns at once, nonzero on
    /// success. Any pointer placed in p2 or p3 must stay valid until the message is handled, which
    /// happens after this call returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static int PostMessageA(HWND__* p0, uint p1, uint p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroyPropertyPage(CPropertyPage* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CPropertyPage* CreatePropertyPage(CPropertyPage* p0, uint p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CRuntimeClass* GetPropertyPageClass();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int SetStartPage(CPropertySheet* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static int GetActivePageIndex(CPropertySheet* p0);

    /// <summary>
    /// In MFC, the sheet keeps only a pointer to the CPropertyPage at p1. The page object must
    /// therefore stay alive for as long as the sheet is shown.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void AddPage(CPropertySheet* p0, CPropertyPage* p1);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static void DestroySheet(CPropertySheet* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    public unsafe extern static CPropertySheet* ConstructPropertySheet(CPropertySheet* p0, sbyte* p1, CWnd* p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static CRuntimeClass* GetSheetClass();

    /// <summary>
    /// It is declared without DllImport and has the DllMain shape. p0 is the module instance, p1
    /// the reason code (0 process detach, 1 process attach, 2 thread attach, 3 thread detach) and
    /// p2 a reserved pointer. Under that convention, a zero return during process attach makes the
    /// load fail.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public unsafe extern static int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public extern static int AfxIsModuleDll();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe extern static HINSTANCE__* AfxGetInstanceHandleHelper();

    /// <summary>
    /// It has the same shape and reason codes as InternalDllMain. Code running under such an entry
    /// point holds the loader lock, so it must not load libraries or wait on other threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public unsafe extern static int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

    /// <summary>
    /// It returns an untyped pointer without DllImport marshaling, the same void* type as the
    /// FiberPointer field above.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* _getFiberPtrId();

    /// <summary>
    /// This CRT helper reports runtime error p0 and ends the process. It does not return to its
    /// caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static void _amsg_exit(int p0);

    /// <summary>
    /// It sets the buffer-check cookie used by /GS. It must run before any function that checks the
    /// cookie is entered, because a cookie changed under a live protected frame makes that frame's
    /// check fail on return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public extern static void __security_init_cookie();

    /// <summary>
    /// Unlike the natives above, it takes managed types. A string argument is marshaled by default
    /// as a temporary zero-terminated ANSI copy, so changes the native side makes to it never reach
    /// the managed string.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public extern static void LogException(string p0, System.Exception p1);

    /// <summary>
    /// The same ANSI copy applies to p0 here, so characters with no form in the current ANSI code
    /// page may arrive replaced.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public extern static void LogMessage(string p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public extern static void ResetLogState();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public extern static void CombineExceptions(System.Exception p0, System.Exception p1);

    /// <summary>
    /// The EventHandler p0 is marshaled as a native function pointer, but the runtime does not keep
    /// the delegate alive for the native side. A managed reference must hold it for as long as
    /// native code may call it; otherwise a later call can reach a collected delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public extern static void SubscribeExitHandler(System.EventHandler p0);

    /// <summary>
    /// CRT _cexit runs the registered atexit and onexit functions and flushes streams, but leaves
    /// the process running. Code may therefore continue after it returns, though without those
    /// handlers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// _encode_pointer hides a pointer using a per-process value, and _decode_pointer reverses it,
    /// so a stored function pointer must be decoded before it is called. An encoded slot meaning
    /// "no pointer" equals _encoded_null(), not 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* _encode_pointer(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* _decode_pointer(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe extern static void* _encoded_null();

    /// <summary>
    /// C++ terminate calls the current terminate handler, which by default calls abort, and it does
    /// not return.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public extern static void terminate();
}
