/*
 * Helpers for the network-variable property pages and for native module start-up and shutdown. The
 * page functions reach controls and window handles through fixed byte offsets into native objects.
 * They drive them with SendMessageA and PostMessageA, then hand off to Module1 routines such as
 * fgo and fep. The rest share static state: a load counter in bye, whose unload decrement lets
 * only the last domain run fcl; a lock object reference-counted in byp; and begin, end and
 * capacity fields for exit-callback tables.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Reads a style value with message 4151 from the handle at page+176, ORs in 99 and writes it
	/// back with 4150. It then fills the page through ezp and ezq and selects item 0. The feu
	/// result is returned unchanged.
	/// </summary>
	internal static unsafe int InitDialogPage(EclrTefNetVarPgPublisher* page)
	{
		int result = 0;
		result = feu((CDialog*)page);
		uint style = (uint)(SendMessageA((*(int*)((nint)page + 176)), 4151u, 0u, 0) | 99);
		SendMessageA((*(int*)((nint)page + 176)), 4150u, 0u, (int)style);
		ezp(page);
		ezq(page);
		fgo((CListCtrl*)((nint)page + 144), 0, 3u, 3u);
		fep((CWnd*)page);
		return result;
	}

	/// <summary>
	/// The handle sits 32 bytes into the list control, so the list at page+144 gives the page+176
	/// handle that the other page helpers use.
	/// </summary>
	internal static unsafe int GetSelectedCount(CListCtrl* listCtrl)
	{
		return SendMessageA(*(int*)((nint)listCtrl + 32), 4162u, 0u, 0);
	}

	/// <summary>
	/// Offset 56 plus the four-byte NativeString ends exactly at the 60 bytes that
	/// CreateNetVarsCommon allocates.
	/// </summary>
	internal static unsafe NativeString* GetTaskNameBuffer(CEclrNetVarsCommon* common)
	{
		return (NativeString*)((nint)common + 56);
	}

	internal static unsafe void RefreshTree(EclrTefNetVarPgSubscriber* page)
	{
		fao(page);
	}

	/// <summary>
	/// Allocates 480 bytes and constructs them with ezy. A null allocation returns null. If ezy
	/// throws, constructed stays false, so the finally block frees the memory through FreeMemory
	/// while the exception continues.
	/// </summary>
	internal static unsafe CObject* CreatePage()
	{
		EclrTefNetVarPgSubscriber* page = (EclrTefNetVarPgSubscriber*)@new(480u);
		bool constructed = false;
		try
		{
			EclrTefNetVarPgSubscriber* result;
			if (page != null)
			{
				result = ezy(page);
				constructed = true;
				return (CObject*)result;
			}
			result = null;
			constructed = true;
			return (CObject*)result;
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeMemory), page);
			}
		}
	}

	internal static unsafe CRuntimeClass* GetPageRuntimeClass()
	{
		return fki();
	}

	internal static unsafe void DoDataExchangeControls(EclrTefNetVarPgSubscriber* page, CDataExchange* pDX)
	{
		// Binds control IDs 2244 down to 2241 to members placed 84 bytes apart, from offset 144 to
		// 396.
		DDX_Control(pDX, 2244, (CWnd*)((nint)page + 144));
		DDX_Control(pDX, 2243, (CWnd*)((nint)page + 228));
		DDX_Control(pDX, 2242, (CWnd*)((nint)page + 312));
		DDX_Control(pDX, 2241, (CWnd*)((nint)page + 396));
	}

	internal static unsafe AFX_MSGMAP* GetPageMessageMap(EclrTefNetVarPgSubscriber* page)
	{
		return fad();
	}

	internal static unsafe void OnSelectionChanged(EclrTefNetVarPgSubscriber* page)
	{
		// A negative result from message 4162 means no item, and then nothing is updated.
		int selected = SendMessageA(*(int*)((nint)page + 176), 4162u, 0u, 0);
		if (selected >= 0)
		{
			faf(page, selected);
			fao(page);
			fgo((CListCtrl*)((nint)page + 144), selected, 3u, 3u);
			fep((CWnd*)page);
		}
	}

	internal static unsafe int OnDefaultCommand(EclrTefNetVarPgSubscriber* page, uint wParam, int lParam)
	{
		fah(page);
		return 1;
	}

	internal static unsafe void OnNotifyRefresh(EclrTefNetVarPgSubscriber* page, tagNMHDR* pNMHDR, int* pResult)
	{
		// The message is posted, not sent, so 1025 is handled after this notification returns.
		PostMessageA(*(int*)((nint)page + 32), 1025u, 0u, 0);
		*pResult = 0;
	}

	internal static unsafe void OnNotifyItemActivate(EclrTefNetVarPgSubscriber* page, tagNMHDR* pNMHDR, int* pResult)
	{
		// Acts only when bit 8 of the int at offset 28 and bit 2 of the int at offset 20 are both
		// set. It passes the int at offset 12 to fap.
		if ((*(int*)((nint)pNMHDR + 28) & 8) != 0 && (*(int*)((nint)pNMHDR + 20) & 2) != 0)
		{
			fap(page, *(int*)((nint)pNMHDR + 12));
		}
		*pResult = 0;
	}

	internal static unsafe void SelectItem(EclrTefNetVarPgSubscriber* page, int index)
	{
		// A negative index such as -1 is raised to 0, so the first item gets selected.
		if (index < 0)
		{
			index = 0;
		}
		fgo((CListCtrl*)((nint)page + 144), index, 3u, 3u);
		fep((CWnd*)page);
	}

	internal static unsafe int InitDialogPageWithFlags(EclrTefNetVarPgSubscriber* page)
	{
		int result = feu((CDialog*)page);
		// Same sequence as InitDialogPage, but it ORs in 33 instead of 99 and fills the page with
		// fan and fao.
		uint style = (uint)(SendMessageA(*(int*)((nint)page + 176), 4151u, 0u, 0) | 33);
		SendMessageA(*(int*)((nint)page + 176), 4150u, 0u, (int)style);
		fan(page);
		fao(page);
		fgo((CListCtrl*)((nint)page + 144), 0, 3u, 3u);
		fep((CWnd*)page);
		return result;
	}

	internal static unsafe CEclrNetVarsCommon* CreateNetVarsCommon()
	{
		// Same pattern as CreatePage: 60 bytes built by evi and released with delete if evi
		// throws.
		CEclrNetVarsCommon* common = (CEclrNetVarsCommon*)@new(60u);
		bool constructed = false;
		try
		{
			CEclrNetVarsCommon* result;
			if (common != null)
			{
				result = evi(common);
				constructed = true;
				return result;
			}
			result = null;
			constructed = true;
			return result;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)common);
			}
		}
	}

	internal static unsafe CRuntimeClass* GetNetVarsRuntimeClass()
	{
		return fko();
	}

	internal static unsafe void ClampWindowPlacement(EclrTefNetVarSetSheet* sheet, tagWINDOWPLACEMENT* wp)
	{
		// Metrics 78 and 79 are used when both are non-zero; if either is 0, the code falls back
		// to metrics 0 and 1.
		int screenWidth = GetSystemMetrics(78);
		int screenHeight = GetSystemMetrics(79);
		if (screenWidth == 0 || screenHeight == 0)
		{
			screenWidth = GetSystemMetrics(0);
			screenHeight = GetSystemMetrics(1);
		}
		// Offsets 28, 32, 36 and 40 are read as left, top, right and bottom. A negative left is
		// shifted to 0 and right moves by the same amount, so left -50 and right 750 become 0 and
		// 800.
		int left = *(int*)((nint)wp + 28);
		if (left < 0)
		{
			int shift = -left;
			*(int*)((nint)wp + 28) = left + shift;
			*(int*)((nint)wp + 36) += shift;
		}
		int right = *(int*)((nint)wp + 36);
		// Runs after the left pass, so a window wider than the screen ends with its right edge on
		// the screen edge. Right 2000 on a 1920 screen gives an overflow of 80, which moves both
		// edges left by 80.
		if (right > screenWidth)
		{
			int overflow = right - screenWidth;
			*(int*)((nint)wp + 28) -= overflow;
			*(int*)((nint)wp + 36) = right - overflow;
		}
		int top = *(int*)((nint)wp + 32);
		if (top < 0)
		{
			int shift = -top;
			*(int*)((nint)wp + 32) = top + shift;
			*(int*)((nint)wp + 40) += shift;
		}
		int bottom = *(int*)((nint)wp + 40);
		if (bottom > screenHeight)
		{
			int overflow = bottom - screenHeight;
			*(int*)((nint)wp + 32) -= overflow;
			*(int*)((nint)wp + 40) = bottom - overflow;
		}
	}

	/// <summary>
	/// Stores the AfxIsModuleDll result at offset 0 and the instance handle at offset 4. It calls
	/// InternalDllMain with reason 1 only when the first is non-zero, and ShutdownPostDllMain reads
	/// both back to make the matching reason-0 call.
	/// </summary>
	internal static unsafe PostDllMain* InitPostDllMain(PostDllMain* dllMain)
	{
		*(int*)dllMain = 0;
		*(int*)dllMain = AfxIsModuleDll();
		HINSTANCE__* instance = AfxGetInstanceHandleHelper();
		*(int*)((nint)dllMain + 4) = (int)instance;
		if (*(int*)dllMain != 0)
		{
			InternalDllMain(instance, 1u, null);
		}
		return dllMain;
	}

	internal static unsafe void ShutdownPostDllMain(PostDllMain* dllMain)
	{
		if (*(int*)dllMain != 0)
		{
			InternalDllMain((HINSTANCE__*)(*(int*)((nint)dllMain + 4)), 0u, null);
		}
	}

	internal static unsafe PostRawDllMain* InitRawDllMain(PostRawDllMain* rawDllMain)
	{
		RawDllMain(null, 1u, null);
		return rawDllMain;
	}

	/// <summary>
	/// Registers RunRawDllMainExit with _atexit_m so the reason-0 RawDllMain call runs at exit;
	/// InitRawDllMain skips that registration.
	/// </summary>
	internal static unsafe void InitRawDllMainWithExit()
	{
		RawDllMain(null, 1u, null);
		_atexit_m(&RunRawDllMainExit);
	}

	internal static unsafe void RunRawDllMainExit()
	{
		RawDllMain(null, 0u, null);
	}

	/// <summary>
	/// True while __native_dllmain_reason is still uint.MaxValue, or once __native_vcclrit_reason
	/// is set. Otherwise it is true only if the dllmain reason is neither 1 nor 0, so reason 1 with
	/// vcclrit unset gives false.
	/// </summary>
	internal static bool IsNativeRuntimeReady()
	{
		int dllMainSet;
		if (__native_dllmain_reason == uint.MaxValue)
		{
			dllMainSet = 0;
		}
		else
		{
			dllMainSet = 1;
		}
		if ((byte)dllMainSet == 0)
		{
			return true;
		}
		int vcclritSet;
		if (__native_vcclrit_reason == uint.MaxValue)
		{
			vcclritSet = 0;
		}
		else
		{
			vcclritSet = 1;
		}
		if ((byte)vcclritSet != 0)
		{
			return true;
		}
		int ready;
		if ((byte)((__native_dllmain_reason == 1u) ? 1 : 0) == 0 && (byte)((__native_dllmain_reason == 0u) ? 1 : 0) == 0)
		{
			ready = 1;
		}
		else
		{
			ready = 0;
		}
		return (byte)ready != 0;
	}

	internal static unsafe int ReleaseCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when fbr() holds and byb is false, or when fbs() holds, byd is false and the startup
	/// state is 0.
	/// </summary>
	internal static bool IsNativeShutdownPending()
	{
		int pending;
		if ((fbr() && !byb) || (fbs() && !byd && (int)__native_startup_state == 0))
		{
			pending = 1;
		}
		else
		{
			pending = 0;
		}
		return (byte)pending != 0;
	}

	internal static void ResetAppExitFlag()
	{
		bxt = 0;
	}

	internal static void ResetExitInProgress()
	{
		bxj = 0;
	}

	internal static void ClearExitPending()
	{
		bxo = false;
	}

	internal static void ResetCoreProgress()
	{
		bxw = (b.Progress.State)0;
	}

	internal static void ResetLoadProgress()
	{
		bxr = (b.Progress.State)0;
	}

	internal static void ResetSaveProgress()
	{
		bxz = (b.Progress.State)0;
	}

	internal static void ResetUnloadProgress()
	{
		bxm = (b.Progress.State)0;
	}

	internal static unsafe void OnAppDomainInitFailed(b.LanguageSupport* languageSupport)
	{
		// The message goes into languageSupport before fbu runs, as LoadNativeModule does before
		// fci, so a failure path that reads it back reports this text.
		SetStringHandle((NativeLanguageHandle*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		fbu();
	}

	[DebuggerStepThrough]
	internal static unsafe void OnUnloadRegistrationFailed(b.LanguageSupport* languageSupport)
	{
		SetStringHandle((NativeLanguageHandle*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		fks(new EventHandler(OnAppDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// _cexit and the reset of the startup state run only while byh is set, and byh is cleared with
	/// them, so a second call skips both. Always returns 0.
	/// </summary>
	internal static unsafe int CleanupNativeRuntime(void* cookie)
	{
		_exit_callback();
		byb = false;
		if (byh)
		{
			_cexit();
			__native_startup_state = (__enative_startup_state)0;
			byh = false;
		}
		byd = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnAppDomainUnload(object source, EventArgs arguments)
	{
		// Only the first caller to find bxj at 0 gets through, and only while bxt is non-zero.
		// With two loads counted, the first unload takes bye to 1 and skips fcl; the second
		// reaches 0 and calls it.
		if (bxt != 0 && Interlocked.Exchange(ref bxj, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref bye) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				fcl();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void HandleUnloadException(b.LanguageSupport* languageSupport, Exception innerException)
	{
		// Repeats OnAppDomainUnload's decrement and exit callback without the bxt and bxj checks.
		// Any exception raised here is passed to fkr along with innerException.
		try
		{
			bool lastDomain = Interlocked.Decrement(ref bye) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				fcl();
			}
		}
		catch (Exception ex)
		{
			fkr(innerException, ex);
		}
		catch
		{
			fkr(innerException, null);
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void LoadNativeModule(b.LanguageSupport* languageSupport)
	{
		bool counted = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetStringHandle((NativeLanguageHandle*)languageSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in the finally of a constrained region, so it and counted are set
			// together. The catch blocks then undo the count only when it actually happened.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref bye);
				counted = true;
			}
			fci(languageSupport);
		}
		catch (Exception ex)
		{
			if (counted)
			{
				HandleUnloadException(languageSupport, ex);
			}
			fkp(GetStringHandle((NativeLanguageHandle*)languageSupport), ex);
		}
		catch
		{
			if (counted)
			{
				HandleUnloadException(languageSupport, null);
			}
			fkp(GetStringHandle((NativeLanguageHandle*)languageSupport), null);
		}
	}

	internal static unsafe b.LanguageSupport* AttachNativeModule(b.LanguageSupport* languageSupport)
	{
		djt((NativeLanguageHandle*)languageSupport);
		return languageSupport;
	}

	internal static unsafe void DetachNativeModule(b.LanguageSupport* languageSupport)
	{
		FreeStringHandle((NativeLanguageHandle*)languageSupport);
	}

	[DebuggerStepThrough]
	internal static unsafe ValueType GetLockHandleTarget()
	{
		// byo holds the IntPtr form of a GCHandle, which is returned boxed, or null when byo is
		// null.
		if (byo != null)
		{
			nint ptr = new IntPtr(byo);
			return (ValueType)GCHandle.FromIntPtr(ptr);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal static bool IsLockHeld()
	{
		int held;
		if (fct() == null)
		{
			held = 0;
		}
		else
		{
			held = 1;
		}
		return (byte)held != 0;
	}

	[DebuggerStepThrough]
	internal static unsafe void EnsureLockInitialized()
	{
		// IsLockHeld is true whenever fct() is non-null, not only while the monitor is entered. On
		// first use a new object goes to fcs and the count restarts at 0; each call then adds one.
		if (!IsLockHeld())
		{
			object value = new object();
			byo = null;
			fcs(value);
			byp = 0u;
		}
		byp++;
	}

	[DebuggerStepThrough]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockHeld())
		{
			Monitor.Enter(fct());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static bool ExitLock()
	{
		bool result = false;
		if (IsLockHeld())
		{
			Monitor.Exit(fct());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static bool EnsureLockAndCheck()
	{
		EnsureLockInitialized();
		return IsLockHeld();
	}

	[DebuggerStepThrough]
	internal static void ReleaseLockCount()
	{
		// Post-decrement: with byp at 1, the check computes 1 - 1 = 0, byp drops to 0 and fcu
		// runs. Higher counts only decrement.
		if (byp-- - 1 == 0)
		{
			fcu();
		}
	}

	[DebuggerStepThrough]
	internal static unsafe int _initatexit_m()
	{
		bool expected = true;
		int initialized = 0;
		// 128 bytes over a capacity of 32 is 4 bytes per slot, and begin equals end because the
		// table starts empty. Returns 1 only if the lock check succeeds.
		if (EnsureLockAndCheck() == expected)
		{
			IntPtr buffer = Marshal.AllocHGlobal(128);
			bym = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
			byn = bym;
			byl = 32u;
			initialized = 1;
		}
		return initialized;
	}

	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		bool expected = true;
		if (EnsureLockAndCheck() == expected)
		{
			IntPtr buffer = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// Returns 1 even when the lock check fails and no table is allocated.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
