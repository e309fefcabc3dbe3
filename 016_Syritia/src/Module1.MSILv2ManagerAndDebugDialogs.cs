/*
 * Bridges native object layouts, read and written at fixed byte offsets, to managed objects that
 * the native side reaches through GCHandles stored as 32-bit values. The code manager
 * (MSILv2Manager) shares several such slots across its methods: the AppDomain at offset 0, the
 * unload delegate at 4, the pending IAsyncResult at 8, a reference count at 12, the CIL generator
 * loader at 36 and the component framework at 48. Code-generation and error-report calls go
 * through the loader slot only when it has a target. The unload path stores the delegate and its
 * async result back into slots. The rest are string, iterator and tree-node helpers for native
 * containers, plus handlers for the online control dialog and the debug dialog. Those handlers
 * forward to the resource whose pointer the dialog holds at offset 120.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using Syritia.Eclr.VersionHandling;
using Syritia.Eclr.CilGenerator;
using Syritia.Eclr.Common;
using Syritia.Components;
using Syritia.Eclr;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Releases only the string embedded 24 bytes into the image object; the object itself stays
    /// allocated.
    /// </summary>
    internal static unsafe void ReleaseImageString(T_OfflineLinkEclrImage* self)
    {
        fdj((NativeString*)((long)self + 24L));
    }

    internal static unsafe void ExitApplication(CMSILv2App* self)
    {
        fds((CWinApp*)self);
    }

    internal static unsafe void DumpObject(CObject* self, CDumpContext* dc)
    {
    }

    internal static unsafe void AssertObjectValid(CObject* self)
    {
    }

    internal static unsafe void SerializeObject(CObject* self, CArchive* ar)
    {
    }

    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    internal static void ThrowOleError(int hr)
    {
        // Only this one HRESULT is turned into a memory exception; every other value, zero
        // included, is passed to AfxThrowOleException.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    internal static int _AfxInitManaged()
    {
        int _AfxInitManagedRet;
        _AfxInitManagedRet = 0;
        return _AfxInitManagedRet;
    }

    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* self)
    {
        return fdw((std.bq*)((long)self + 12L));
    }

    /// <summary>
    /// Frees the block whose address is held as a 32-bit value in the object's first word, the same
    /// word AllocateStringPointer fills.
    /// </summary>
    internal static unsafe void ReleaseStringPointer(std.cm* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Allocates a 4-byte block, writes self's address into it and then stores the block's address
    /// into self's first word, so each refers to the other. If the allocation returns null, self's
    /// first word becomes 0. Pointers are kept as 32-bit ints throughout, matching the 4-byte link
    /// slots used elsewhere. Returns self.
    /// </summary>
    internal static unsafe std.cm* AllocateStringPointer(std.cm* self, NativeHandleHolder* _Al)
    {
        void* memory;
        memory = @new(4u);
        std._Aux_cont* container;
        var allocated = (std._Aux_cont*)memory;
        var constructed = false;
        try
        {
            if (memory != null)
            {
                *((int*)memory) = (int)self;
                container = (std._Aux_cont*)memory;
                constructed = true;
            }
            else
            {
                container = null;
                constructed = true;
            }
        }
        finally
        {
            // Both branches above set constructed, so the block is released here only when the try
            // body was left before either branch finished.
            if (!constructed)
            {
                delete(allocated, memory);
            }
        }

        *((int*)self) = (int)container;
        return self;
    }

    /// <summary>
    /// The count argument is not consulted; the node is released with the single-object delete.
    /// </summary>
    internal static unsafe void DeallocateNode(std.df* self, std.cu._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// CUtlDebugVarValue is read at fixed offsets: the name string at 12, a one-byte flag at 28 and
    /// a 16-bit type at 40.
    /// </summary>
    internal static unsafe sbyte* GetVarValueName(CUtlDebugVarValue* self)
    {
        return fdi((StringPointer*)((long)self + 12L));
    }

    internal static unsafe byte GetVarValueFlag(CUtlDebugVarValue* self)
    {
        return *(byte*)((long)self + 28L);
    }

    internal static unsafe ushort GetVarValueType(CUtlDebugVarValue* self)
    {
        return *(ushort*)((long)self + 40L);
    }

    internal static unsafe void EnqueueError(COnlResource* self, Syritia.Eclr.CilGenerator.MSILv2Error pPlcErrorMessage)
    {
        // The resource holds, at offset 512, a GCHandle stored as a 32-bit value whose target must
        // be a Queue<MSILv2Error>. A zero slot makes the conversion throw
        // InvalidOperationException, and a different target type makes the cast throw.
        var queuePointer = new IntPtr(*(int*)((long)self + 512L));
        var queueHandle = (GCHandle)queuePointer;
        ((Queue<MSILv2Error>)queueHandle.Target).Enqueue(pPlcErrorMessage);
    }

    /// <summary>
    /// Resource strings sit at fixed offsets: the name at 36, the path at 48 and the title at 52.
    /// CheckResourceAccess reads the same name and path slots.
    /// </summary>
    internal static unsafe sbyte* GetResourceName(COnlResource* self)
    {
        return fdi((StringPointer*)((long)self + 36L));
    }

    internal static unsafe sbyte* GetResourcePath(COnlResource* self)
    {
        return fdi((StringPointer*)((long)self + 48L));
    }

    internal static unsafe sbyte* GetResourceTitle(COnlResource* self)
    {
        return fdi((StringPointer*)((long)self + 52L));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsResourceConnected(COnlResource* self)
    {
        // dqd is evaluated twice, once for the null test and once for the call; when it yields
        // nothing, the resource counts as not connected.
        if (dqd(self) is not null)
        {
            return dqd(self).IsConnected();
        }
        return false;
    }

    /// <summary>
    /// The debug data pointer is stored as a 32-bit value at offset 56 and is returned as is, with
    /// no null check.
    /// </summary>
    internal static unsafe CUtlDebugData* GetDebugData(COnlDebugObject* self)
    {
        return (CUtlDebugData*)(*(int*)((long)self + 56L));
    }

    internal static unsafe byte GetDebugFlag(COnlDebugObject* self)
    {
        return *(byte*)((long)self + 32L);
    }

    /// <summary>
    /// Applies the locale id saved in the object's first word to the calling thread.
    /// </summary>
    internal static unsafe void RestoreThreadLocale(CSetLocale* self)
    {
        SetThreadLocale((uint)(*(int*)self));
    }

    internal static unsafe int plcOnlGetAddressString(int debugChannel, SOURCELABEL* ptrSourceLabel, sbyte* address, int sizeOfAddress)
    {
        return 0;
    }

    internal static int plcIsFeatureSupported(int nFeature)
    {
        // Returns 1 for features 2 and 3 and 0 for any other value. For example, 4 matches no case
        // and keeps the default 0.
        var num = default(int);
        switch (nFeature)
        {
            case 2:
            case 3:
                {
                    num = 1;
                    break;
                }
        }

        return num;
    }

    internal static int plcGetDownloadAllAndCoProjectMsg()
    {
        return 71;
    }

    internal static unsafe Queue<Syritia.Eclr.CilGenerator.MSILv2Error> GetErrorQueue(NativeHandleRef* self)
    {
        // Recovers the managed queue from a GCHandle stored as a 32-bit value in the first word.
        // The slot must hold an allocated handle whose target is a queue, or the conversion or
        // cast throws.
        var queuePointer = new IntPtr(*(int*)self);
        var queueHandle = (GCHandle)queuePointer;
        return (Queue<MSILv2Error>)queueHandle.Target;
    }

    internal static unsafe MSILv2ProfileManagerList GetProfileManagerList(fy* self)
    {
        var listPointer = new IntPtr(*(int*)self);
        var listHandle = (GCHandle)listPointer;
        return (MSILv2ProfileManagerList)listHandle.Target;
    }

    /// <summary>
    /// Performs exactly the same lookup as GetProfileManagerList.
    /// </summary>
    internal static unsafe MSILv2ProfileManagerList GetProfileManagers(fy* self)
    {
        var listPointer = new IntPtr(*(int*)self);
        var listHandle = (GCHandle)listPointer;
        return (MSILv2ProfileManagerList)listHandle.Target;
    }

    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        // Always calls the ANSI variant, so the text and caption must be single-byte,
        // NUL-terminated strings.
        return MessageBoxA(hWnd, lpText, lpCaption, uType);
    }

    internal static unsafe byte GetDataTypeFlag(CUtlDataType* self)
    {
        return *(byte*)((long)self + 24L);
    }

    internal static unsafe void CopyEventName(PlcTefTaskSettings* self, sbyte* pEvent)
    {
        // Copies the NUL-terminated text at offset 256 into pEvent, terminator included. The
        // destination is addressed as the source position plus a fixed distance. For example, with
        // the source at 1000 and pEvent at 5000, the distance is 4000, so the byte at 1003 lands
        // at 5003. pEvent must have room for the whole string plus its terminator.
        var source = (PlcTefTaskSettings*)((long)self + 256L);
        PlcTefTaskSettings* current;
        current = source;
        var offset = (long)pEvent - (long)source;
        sbyte character;
        do
        {
            character = *(sbyte*)current;
            *(sbyte*)(offset + (long)current) = character;
            current = (PlcTefTaskSettings*)((long)current + 1L);
        }
        while (!(character == 0));
    }

    internal static unsafe void CopySpgName(PlcTefTaskSettings* self, sbyte* pSpg)
    {
        // Same byte-by-byte copy as CopyEventName, starting at offset 349 and writing into pSpg.
        var source = (PlcTefTaskSettings*)((long)self + 349L);
        PlcTefTaskSettings* current;
        current = source;
        var offset = (long)pSpg - (long)source;
        sbyte character;
        do
        {
            character = *(sbyte*)current;
            *(sbyte*)(offset + (long)current) = character;
            current = (PlcTefTaskSettings*)((long)current + 1L);
        }
        while (!(character == 0));
    }

    internal static unsafe MSILv2ResourceList GetResourceList(gm* self)
    {
        var listPointer = new IntPtr(*(int*)self);
        var listHandle = (GCHandle)listPointer;
        return (MSILv2ResourceList)listHandle.Target;
    }

    /// <summary>
    /// Identical to GetResourceList.
    /// </summary>
    internal static unsafe MSILv2ResourceList GetResourceListHandle(gm* self)
    {
        var listPointer = new IntPtr(*(int*)self);
        var listHandle = (GCHandle)listPointer;
        return (MSILv2ResourceList)listHandle.Target;
    }

    internal static unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
    {
        return flo(_Str, _SubStr);
    }

    /// <summary>
    /// Decrements the 32-bit count at offset 12. Only the call that brings it to 0 disposes the
    /// framework behind the GCHandle at offset 48 and then sets that handle's target to null. For
    /// example, a count of 2 becomes 1 and nothing is disposed. The return value is 1 in every
    /// case.
    /// </summary>
    internal static unsafe int ReleaseManager(MSILv2Manager* self)
    {
        *(int*)((long)self + 12L) = *(int*)((long)self + 12L) - 1;
        if (*(int*)((long)self + 12L) == 0)
        {
            var frameworkPointer = new IntPtr(*(int*)((long)self + 48L));
            var frameworkHandle = (GCHandle)frameworkPointer;
            ((SyritiaComponentFramework)frameworkHandle.Target).Dispose();
            var clearPointer = new IntPtr(*(int*)((long)self + 48L));
            var clearHandle = (GCHandle)clearPointer;
            clearHandle.Target = null;
        }
        return 1;
    }

    internal static unsafe void EndCodeGenAll(MSILv2Manager* self, uint nInstance, int nUserAborted)
    {
        // End-of-generation notices are forwarded only for instance numbers of 1025 or more, and
        // only while the loader handle at offset 36 has a target; otherwise the call does nothing.
        if (nInstance >= 1025)
        {
            var loaderPointer = new IntPtr(*(int*)((long)self + 36L));
            var loaderHandle = (GCHandle)loaderPointer;
            if (loaderHandle.Target is not null)
            {
                var generatorPointer = new IntPtr(*(int*)((long)self + 36L));
                var generatorHandle = (GCHandle)generatorPointer;
                ((MSILv2CilGeneratorLoader)generatorHandle.Target).plcScgEndCgAll(nUserAborted);
            }
        }
    }

    internal static unsafe void EndCodeGenChanges(MSILv2Manager* self, uint nInstance, int nUserAborted)
    {
        // Same gating as EndCodeGenAll, forwarding plcScgEndCgChgs instead.
        if (nInstance >= 1025)
        {
            var loaderPointer = new IntPtr(*(int*)((long)self + 36L));
            var loaderHandle = (GCHandle)loaderPointer;
            if (loaderHandle.Target is not null)
            {
                var generatorPointer = new IntPtr(*(int*)((long)self + 36L));
                var generatorHandle = (GCHandle)generatorPointer;
                ((MSILv2CilGeneratorLoader)generatorHandle.Target).plcScgEndCgChgs(nUserAborted);
            }
        }
    }

    internal static unsafe void BeginErrorReport(MSILv2Manager* self, uint nInstance)
    {
        // Error-report calls use a lower threshold than the code-generation calls: any instance of
        // 2 or more, provided the loader handle at offset 36 has a target.
        if (nInstance >= 2)
        {
            var loaderPointer = new IntPtr(*(int*)((long)self + 36L));
            var loaderHandle = (GCHandle)loaderPointer;
            if (loaderHandle.Target is not null)
            {
                var generatorPointer = new IntPtr(*(int*)((long)self + 36L));
                var generatorHandle = (GCHandle)generatorPointer;
                ((MSILv2CilGeneratorLoader)generatorHandle.Target).plcScgBeginErrReport();
            }
        }
    }

    /// <summary>
    /// Pulls one error from the loader and copies its message, worksheet name and source label into
    /// the caller's buffers as ANSI strings, along with the help id and warning flag. The result is
    /// the loader's return value. It is 0, and nothing is written, when nInstance is below 2, when
    /// no loader is attached, or when the loader itself returns 0.
    /// </summary>
    internal static unsafe int GetGeneratorError(MSILv2Manager* self, uint nInstance, sbyte* lpszMessage, sbyte* lpszWorksheetName, sbyte* lpszSourceLabel, uint* pHelpID, int* pIsWarning)
    {
        sbyte* sourceLabelTarget;
        void* sourceLabelSource;
        sbyte* worksheetTarget;
        void* worksheetSource;
        sbyte* messageTarget;
        void* messageSource;

        string pMessage = default;
        string pWorksheetName = default;
        string pSourceLabel = default;
        var plcErrorResult = 0;
        if (nInstance >= 2)
        {
            var loaderPointer = new IntPtr(*(int*)((long)self + 36L));
            var loaderHandle = (GCHandle)loaderPointer;
            if (loaderHandle.Target is not null)
            {
                pMessage = default;
                pWorksheetName = default;
                pSourceLabel = default;
                var helpId = default(uint);
                var isWarning = default(int);
                var generatorPointer = new IntPtr(*(int*)((long)self + 36L));
                var generatorHandle = (GCHandle)generatorPointer;
                plcErrorResult = ((MSILv2CilGeneratorLoader)generatorHandle.Target).plcScgGetError(ref pMessage, ref pWorksheetName, ref pSourceLabel, ref helpId, ref isWarning);
                // Outputs are written only on a nonzero result, so callers must not read the
                // buffers or the help and warning values after a 0.
                if (plcErrorResult != 0)
                {
                    // Each managed string is marshalled into a temporary unmanaged ANSI buffer and
                    // copied byte by byte up to and including its terminator. Each target buffer
                    // must hold the whole text plus one byte.
                    var messageBuffer = Marshal.StringToHGlobalAnsi(pMessage);
                    messageSource = messageBuffer.ToPointer();
                    messageTarget = lpszMessage;
                    sbyte messageChar;
                    do
                    {
                        messageChar = *(sbyte*)messageSource;
                        *messageTarget = messageChar;
                        messageSource = (void*)((long)messageSource + 1L);
                        messageTarget = (sbyte*)((long)messageTarget + 1L);
                    }
                    while (!(messageChar == 0));
                    // Each temporary buffer is freed before the next string is marshalled, so only
                    // one exists at a time.
                    Marshal.FreeHGlobal(messageBuffer);
                    var worksheetBuffer = Marshal.StringToHGlobalAnsi(pWorksheetName);
                    worksheetSource = worksheetBuffer.ToPointer();
                    worksheetTarget = lpszWorksheetName;
                    sbyte worksheetChar;
                    do
                    {
                        worksheetChar = *(sbyte*)worksheetSource;
                        *worksheetTarget = worksheetChar;
                        worksheetSource = (void*)((long)worksheetSource + 1L);
                        worksheetTarget = (sbyte*)((long)worksheetTarget + 1L);
                    }
                    while (!(worksheetChar == 0));
                    Marshal.FreeHGlobal(worksheetBuffer);
                    var sourceLabelBuffer = Marshal.StringToHGlobalAnsi(pSourceLabel);
                    sourceLabelSource = sourceLabelBuffer.ToPointer();
                    sourceLabelTarget = lpszSourceLabel;
                    sbyte sourceLabelChar;
                    do
                    {
                        sourceLabelChar = *(sbyte*)sourceLabelSource;
                        *sourceLabelTarget = sourceLabelChar;
                        sourceLabelSource = (void*)((long)sourceLabelSource + 1L);
                        sourceLabelTarget = (sbyte*)((long)sourceLabelTarget + 1L);
                    }
                    while (!(sourceLabelChar == 0));
                    Marshal.FreeHGlobal(sourceLabelBuffer);
                    *pHelpID = (uint)helpId;
                    *pIsWarning = isWarning;
                }
            }
        }

        return plcErrorResult;
    }

    /// <summary>
    /// Ends the error report only when a loader is attached. Then, for any instance of 2 or more,
    /// with or without a loader, it starts unloading the AppDomain held at offset 0 without waiting
    /// for it.
    /// </summary>
    internal static unsafe void EndErrorReportAndUnload(MSILv2Manager* self, uint nInstance)
    {
        if (nInstance >= 2)
        {
            var loaderPointer = new IntPtr(*(int*)((long)self + 36L));
            var loaderHandle = (GCHandle)loaderPointer;
            if (loaderHandle.Target is not null)
            {
                var generatorPointer = new IntPtr(*(int*)((long)self + 36L));
                var generatorHandle = (GCHandle)generatorPointer;
                ((MSILv2CilGeneratorLoader)generatorHandle.Target).plcScgEndErrReport();
            }

            // The unload delegate wraps AppDomain.Unload and is placed in the existing handle slot
            // at offset 4 before being invoked, so the slot references it while the call is
            // pending. That slot must already hold an allocated handle.
            var unloadDelegate = new MyAppDomainUnloadDelegate(AppDomain.Unload);
            var delegatePointer = new IntPtr(*(int*)((long)self + 4L));
            var delegateHandle = (GCHandle)delegatePointer;
            delegateHandle.Target = unloadDelegate;
            var domainPointer = new IntPtr(*(int*)self);
            var domainHandle = (GCHandle)domainPointer;
            var domain = (System.AppDomain)domainHandle.Target;
            var invokePointer = new IntPtr(*(int*)((long)self + 4L));
            var invokeHandle = (GCHandle)invokePointer;
            // BeginInvoke returns without waiting for the unload to finish. The resulting
            // IAsyncResult is stored in the slot at offset 8 rather than waited on here.
            var asyncResult = ((MyAppDomainUnloadDelegate)invokeHandle.Target).BeginInvoke(domain, null, null);
            var resultPointer = new IntPtr(*(int*)((long)self + 8L));
            var resultHandle = (GCHandle)resultPointer;
            resultHandle.Target = asyncResult;
        }
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot. Any later Get, Set or Free on the same slot converts
    /// 0 to a GCHandle, which throws InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeAppDomainHandle(AppDomainHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Replaces the target of the handle already in the slot instead of allocating a new one, so
    /// the slot must hold an allocated handle. Returns self for chaining.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe AppDomainHandle* SetAppDomainHandle(AppDomainHandle* self, System.AppDomain t)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// GetAppDomain and GetAppDomainTarget perform the same lookup; either returns null once the
    /// handle's target has been cleared.
    /// </summary>
    internal static unsafe System.AppDomain GetAppDomain(AppDomainHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (System.AppDomain)handle.Target;
    }

    internal static unsafe System.AppDomain GetAppDomainTarget(AppDomainHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (System.AppDomain)handle.Target;
    }

    /// <summary>
    /// Same free-and-zero rule as FreeAppDomainHandle, applied to the delegate slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeUnloadDelegateHandle(UnloadDelegateHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Same in-place target replacement as SetAppDomainHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe UnloadDelegateHandle* SetUnloadDelegate(UnloadDelegateHandle* self, MyAppDomainUnloadDelegate t)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Target = t;
        return self;
    }

    internal static unsafe MyAppDomainUnloadDelegate GetUnloadDelegate(UnloadDelegateHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (MyAppDomainUnloadDelegate)handle.Target;
    }

    /// <summary>
    /// Same free-and-zero rule, applied to the async-result slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeAsyncResultHandle(AsyncResultHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe AsyncResultHandle* SetAsyncResult(AsyncResultHandle* self, System.IAsyncResult t)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Target = t;
        return self;
    }

    internal static unsafe System.IAsyncResult GetAsyncResult(AsyncResultHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (System.IAsyncResult)handle.Target;
    }

    /// <summary>
    /// Same free-and-zero rule, applied to the loader slot. After this, any manager method that
    /// reads offset 36 through a zeroed slot throws when it converts the slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeLoaderHandle(LoaderHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe LoaderHandle* SetLoaderHandle(LoaderHandle* self, MSILv2CilGeneratorLoader t)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Target = t;
        return self;
    }

    internal static unsafe MSILv2CilGeneratorLoader GetLoaderHandle(LoaderHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (MSILv2CilGeneratorLoader)handle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeErrorLoggerHandle(ErrorLoggerHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// GetErrorLogger and GetErrorLoggerTarget perform the same lookup.
    /// </summary>
    internal static unsafe MSILv2ErrorLogger GetErrorLogger(ErrorLoggerHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (MSILv2ErrorLogger)handle.Target;
    }

    internal static unsafe MSILv2ErrorLogger GetErrorLoggerTarget(ErrorLoggerHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        return (MSILv2ErrorLogger)handle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeGenericHandle(GenericHandle* self)
    {
        var handlePointer = new IntPtr(*(int*)self);
        var handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe void ReleaseStringValue(std.hh* self)
    {
        fdj((NativeString*)self);
    }

    internal static unsafe void FreeNodePointer(std.hi* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Returns true when fej's comparison of _Left with _Right's character data is negative, that
    /// is, when _Left orders first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessThanString(std.v* self, NativeString* _Left, NativeString* _Right)
    {
        return fej(_Left, fdi((StringPointer*)_Right)) < 0;
    }

    /// <summary>
    /// Nodes of this tree keep 4-byte links: left at 0, parent at 4 and right at 8. The string
    /// value is at 12, a byte at 20 and the nil marker byte at 21. The accessors below return
    /// addresses into this layout.
    /// </summary>
    internal static unsafe NativeString* GetNodeValue(std.hj._Node* _Pnode)
    {
        return (NativeString*)((long)_Pnode + 12L);
    }

    /// <summary>
    /// Copies self's first word (the container word) into result's first word, and the 32-bit value
    /// at self+24 into result's node slot at +4. Returns result.
    /// </summary>
    internal static unsafe std.hf.iterator* InitIteratorBegin(std.hf* self, std.hf.iterator* result)
    {
        *(int*)((long)result + 4L) = *(int*)((long)self + 24L);
        *(int*)result = *(int*)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(std.hf.const_iterator* self, std.hf.const_iterator* _Right)
    {
        // Both iterators must name the same nonzero container in their first word; otherwise the
        // CRT invalid-parameter handler is called. Only then are the node words at +4 compared.
        // For example, containers 100 and 100 with nodes 200 and 300 give false.
        var container = (uint)(*(int*)self);
        var hasContainer = default(int);
        if (container != 0)
        {
            hasContainer = 1;
        }
        if (hasContainer == 0 || (int)container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((long)self + 4L) == *(int*)((long)_Right + 4L);
    }

    internal static unsafe sbyte* GetNodeIsNil(std.hj._Node* _Pnode)
    {
        return (sbyte*)((long)_Pnode + 21L);
    }

    internal static unsafe std.hj._Node** GetLeftLinkPtr(std.hj._Node* _Pnode)
    {
        return (std.hj._Node**)_Pnode;
    }

    internal static unsafe std.hj._Node** GetParentLinkPtr(std.hj._Node* _Pnode)
    {
        return (std.hj._Node**)((long)_Pnode + 4L);
    }

    internal static unsafe std.hj._Node** GetRightLinkPtr(std.hj._Node* _Pnode)
    {
        return (std.hj._Node**)((long)_Pnode + 8L);
    }

    internal static unsafe NativeString* CastToStringPointer(std.hh* _Val)
    {
        return (NativeString*)_Val;
    }

    internal static unsafe void DeallocateTreeNode(std.hl* self, std.hj._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe std.hf.const_iterator* IncrementConstIterator(std.hf.const_iterator* self)
    {
        cen(self);
        return self;
    }

    internal static unsafe sbyte* GetNodeKeyPointer(std.hj._Node* _Pnode)
    {
        return (sbyte*)((long)_Pnode + 20L);
    }

    /// <summary>
    /// Returns the address of the parent link (offset 4) of the node whose pointer is stored at
    /// self+24.
    /// </summary>
    internal static unsafe std.hj._Node** GetHeadLinkPtr(std.hf* self)
    {
        return (std.hj._Node**)(*(int*)((long)self + 24L) + 4L);
    }

    /// <summary>
    /// Erases a whole subtree. While the current node's nil byte at 21 is 0, it recurses into the
    /// right child, steps to the left child, destroys the string at 12 and deletes the node.
    /// Recursion follows right links only; left chains are walked by the loop. For example, a root
    /// with a left child L and nil right links frees the root, then L, and stops at L's nil left
    /// link.
    /// </summary>
    internal static unsafe void EraseTreeNodes(std.hf* self, std.hj._Node* _Rootnode)
    {
        var next = _Rootnode;
        if (*(sbyte*)((long)_Rootnode + 21L) == 0)
        {
            do
            {
                EraseTreeNodes(self, (std.hj._Node*)(*(int*)((long)next + 8L)));
                next = (std.hj._Node*)(*(int*)next);
                var value = (std.hh*)((long)_Rootnode + 12L);
                fdj((NativeString*)value);
                delete(_Rootnode);
                _Rootnode = next;
            }
            while (*(sbyte*)((long)next + 21L) == 0);
        }
    }

    /// <summary>
    /// Destroys only the string value at offset 12; the node memory is left for DeallocateTreeNode.
    /// </summary>
    internal static unsafe void DestroyNodeValue(std.hl* self, std.hj._Node* _Ptr)
    {
        var value = (std.hh*)((long)_Ptr + 12L);
        fdj((NativeString*)value);
    }

    /// <summary>
    /// Equal addresses are skipped, so swapping a character with itself leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapChars(sbyte* _Left, sbyte* _Right)
    {
        if ((long)_Left != (long)_Right)
        {
            var temp = *_Left;
            *_Left = *_Right;
            *_Right = temp;
        }
    }

    /// <summary>
    /// Passes the resource's name (offset 36) and path (offset 48) to cdm together with the global
    /// protection manager, and returns cdm's result unchanged.
    /// </summary>
    internal static unsafe uint CheckResourceAccess(COnlResource* self)
    {
        return cdm(g_pMSILv2ProtectionManager, fdi((StringPointer*)((long)self + 36L)), fdi((StringPointer*)((long)self + 48L)));
    }

    internal static unsafe CRuntimeClass* GetRuntimeClass()
    {
        return fey();
    }

    /// <summary>
    /// Moves the WINDOWPLACEMENT normal-position rectangle (left at 28, top at 32, right at 36,
    /// bottom at 40) back inside the screen bounds. Every shift moves both opposite edges by the
    /// same amount, so the size never changes.
    /// </summary>
    internal static unsafe void ClampWindowPlacement(COnlControlDlg* self, tagWINDOWPLACEMENT* wp)
    {
        // The first pair of metrics gives the bounds; if either value is 0, both are replaced by
        // the second pair.
        var screenWidth = GetSystemMetrics(78);
        var screenHeight = GetSystemMetrics(79);
        if (screenWidth == 0 || screenHeight == 0)
        {
            screenWidth = GetSystemMetrics(0);
            screenHeight = GetSystemMetrics(1);
        }

        // Horizontal pass: a negative left edge is moved to 0 first, then any overhang past the
        // right bound is moved back. With a width of 1920, 50 wide at -50..750 becomes 0..800, and
        // 1500..2000 becomes 1420..1920. For a rectangle wider than the bound, the right-edge step
        // runs last and decides the final position.
        var left = *(int*)((long)wp + 28L);
        if (left < 0)
        {
            var shiftRight = -left;
            *(int*)((long)wp + 28L) = left + shiftRight;
            *(int*)((long)wp + 36L) = *(int*)((long)wp + 36L) + shiftRight;
        }

        var right = *(int*)((long)wp + 36L);
        if (right > screenWidth)
        {
            var overflowX = right - screenWidth;
            *(int*)((long)wp + 28L) = *(int*)((long)wp + 28L) - overflowX;
            *(int*)((long)wp + 36L) = right - overflowX;
        }

        // The vertical pass follows the same order, checking top against 0 and bottom against the
        // height bound.
        var top = *(int*)((long)wp + 32L);
        if (top < 0)
        {
            var shiftDown = -top;
            *(int*)((long)wp + 32L) = top + shiftDown;
            *(int*)((long)wp + 40L) = *(int*)((long)wp + 40L) + shiftDown;
        }

        var bottom = *(int*)((long)wp + 40L);
        if (bottom > screenHeight)
        {
            var overflowY = bottom - screenHeight;
            *(int*)((long)wp + 32L) = *(int*)((long)wp + 32L) - overflowY;
            *(int*)((long)wp + 40L) = bottom - overflowY;
        }
    }

    /// <summary>
    /// Binds twelve dialog controls to the control objects embedded at the given offsets, and
    /// control 2085 to the string at offset 1272 through DDX_Text.
    /// </summary>
    internal static unsafe void DoControlDataExchange(COnlControlDlg* self, CDataExchange* pDX)
    {
        DDX_Control(pDX, 2, (CWnd*)((long)self + 168L));
        DDX_Control(pDX, 2082, (CWnd*)((long)self + 252L));
        DDX_Control(pDX, 2084, (CWnd*)((long)self + 336L));
        DDX_Control(pDX, 2058, (CWnd*)((long)self + 420L));
        DDX_Control(pDX, 2060, (CWnd*)((long)self + 504L));
        DDX_Control(pDX, 2063, (CWnd*)((long)self + 588L));
        DDX_Control(pDX, 2083, (CWnd*)((long)self + 672L));
        DDX_Control(pDX, 2075, (CWnd*)((long)self + 1104L));
        DDX_Control(pDX, 2071, (CWnd*)((long)self + 756L));
        DDX_Control(pDX, 2056, (CWnd*)((long)self + 936L));
        DDX_Control(pDX, 2057, (CWnd*)((long)self + 1020L));
        DDX_Control(pDX, 2073, (CWnd*)((long)self + 1188L));
        DDX_Text(pDX, 2085, (NativeString*)((long)self + 1272L));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(COnlControlDlg* self)
    {
        return cff();
    }

    /// <summary>
    /// Run, step and stop share one shape. They call cfl first, then act on the resource pointer
    /// stored at offset 120. When the value at offset 140 is 5, one call is made; otherwise a
    /// different call is followed by ctr with 1.
    /// </summary>
    internal static unsafe void OnRunCommand(COnlControlDlg* self)
    {
        cfl(self);
        if (*(int*)((long)self + 140L) == 5)
        {
            csz(*(int*)((long)self + 120L));
        }
        else
        {
            cst(*(int*)((long)self + 120L));
            ctr(*(int*)((long)self + 120L), 1);
        }
    }

    internal static unsafe void OnStepCommand(COnlControlDlg* self)
    {
        cfl(self);
        if (*(int*)((long)self + 140L) == 5)
        {
            ctd(*(int*)((long)self + 120L));
        }
        else
        {
            csv(*(int*)((long)self + 120L));
            ctr(*(int*)((long)self + 120L), 1);
        }
    }

    internal static unsafe void OnStopCommand(COnlControlDlg* self)
    {
        cfl(self);
        if (*(int*)((long)self + 140L) == 5)
        {
            ctc(*(int*)((long)self + 120L));
        }
        else
        {
            csu(*(int*)((long)self + 120L));
            ctr(*(int*)((long)self + 120L), 1);
        }
    }

    /// <summary>
    /// Reset branches on offset 140 like the other commands but makes no follow-up ctr call in
    /// either branch.
    /// </summary>
    internal static unsafe void OnResetCommand(COnlControlDlg* self)
    {
        cfl(self);
        if (*(int*)((long)self + 140L) == 5)
        {
            csy(*(int*)((long)self + 120L));
        }
        else
        {
            csw(*(int*)((long)self + 120L));
        }
    }

    /// <summary>
    /// Calls ProcessPlcMessage with 2 and 0 before cts. There is no cfl call and no branch on
    /// offset 140 here.
    /// </summary>
    internal static unsafe void OnBreakCommand(COnlControlDlg* self)
    {
        ProcessPlcMessage((COnlResource*)(*(int*)((long)self + 120L)), 2, 0);
        cts(*(int*)((long)self + 120L));
    }

    internal static unsafe void OnContinueCommand(COnlControlDlg* self)
    {
        cui(*(int*)((long)self + 120L));
        ctr(*(int*)((long)self + 120L), 1);
    }

    internal static unsafe void OnSpecialCommand(COnlControlDlg* self)
    {
        ProcessPlcMessage((COnlResource*)(*(int*)((long)self + 120L)), 35, 2070);
    }

    /// <summary>
    /// Key down and key up ignore their arguments and both just call ffb on the dialog window.
    /// </summary>
    internal static unsafe void OnKeyDownCommand(COnlControlDlg* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        ffb((CWnd*)self);
    }

    internal static unsafe void OnKeyUpCommand(COnlControlDlg* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        ffb((CWnd*)self);
    }

    /// <summary>
    /// Narrows the template id to 16 bits before forwarding, so only ids up to 65535 pass through
    /// unchanged.
    /// </summary>
    internal static unsafe int CreateDialogFromId(CDialog* self, uint nIDTemplate, CWnd* pParentWnd)
    {
        return cge(self, (ushort)nIDTemplate, pParentWnd);
    }

    internal static unsafe int ShowMessageBox(CWnd* self, sbyte* lpszText, sbyte* lpszCaption, uint nType)
    {
        return feo(self, lpszText, lpszCaption, nType);
    }

    internal static unsafe void* AllocateMemory(uint nSize)
    {
        return @new(nSize);
    }

    internal static unsafe void DoDataExchangeNoOp(CWnd* self, CDataExchange* pDX)
    {
    }

    /// <summary>
    /// The 32-bit value at offset 32 of the CWnd is passed as the window handle to EnableWindow; 0
    /// disables the window and 1 enables it.
    /// </summary>
    internal static unsafe void DisableWindow(CWnd* self)
    {
        EnableWindow(*(int*)((long)self + 32), 0);
    }

    internal static unsafe void EnableWindowState(CWnd* self)
    {
        EnableWindow(*(int*)((long)self + 32), 1);
    }

    internal static unsafe void FreeMemory(void* p)
    {
        delete(p);
    }

    internal static unsafe uint GetValueFlags(COnlValue* self)
    {
        return (uint)(*(int*)((long)self + 16L));
    }

    internal static unsafe CRuntimeClass* GetDebugRuntimeClass()
    {
        return fey();
    }

    internal static unsafe void DoDebugDataExchange(COnlDebugDlg* self, CDataExchange* pDX)
    {
        DDX_Control(pDX, 2052, (CWnd*)((long)self + 136L));
        DDX_Control(pDX, 2051, (CWnd*)((long)self + 220L));
    }

    internal static unsafe AFX_MSGMAP* GetDebugMessageMap(COnlDebugDlg* self)
    {
        return chc();
    }

    /// <summary>
    /// Three checks run in order, each only if the previous one returned true: chw with true, chu
    /// with true, then chj. ffl is called with 1202 only when all three succeed; otherwise nothing
    /// further happens.
    /// </summary>
    internal static unsafe void OnDebugApply(COnlDebugDlg* self)
    {
        var valid = chw(self, true);
        if (valid)
        {
            valid = chu(self, true);
            if (valid)
            {
                var applied = chj(self);
                if (applied)
                {
                    ffl((CDialog*)self, 1202);
                }
            }
        }
    }

    internal static unsafe void OnDebugCancel(COnlDebugDlg* self)
    {
        ffl((CDialog*)self, 1203);
    }

    internal static unsafe void OnDebugAbort(COnlDebugDlg* self)
    {
        ffl((CDialog*)self, 1204);
    }

    internal static unsafe void OnDebugIgnore(COnlDebugDlg* self)
    {
        ffl((CDialog*)self, 1205);
    }

    /// <summary>
    /// Calls ctk with the resource at offset 120 and the value at 124, then ffl with 2.
    /// OnDebugClose follows the same order, using cth on the resource alone.
    /// </summary>
    internal static unsafe void OnDebugRun(COnlDebugDlg* self)
    {
        ctk(*(int*)((long)self + 120L), *(int*)((long)self + 124L));
        ffl((CDialog*)self, 2);
    }

    internal static unsafe void OnDebugClose(COnlDebugDlg* self)
    {
        cth(*(int*)((long)self + 120L));
        ffl((CDialog*)self, 2);
    }

    internal static unsafe void OnDebugNoOpFirst(COnlDebugDlg* self)
    {
    }

    internal static unsafe void OnDebugNoOpSecond(COnlDebugDlg* self)
    {
    }

    internal static unsafe void OnDebugUpdate(COnlDebugDlg* self)
    {
        cui(*(int*)((long)self + 120L));
    }

    /// <summary>
    /// Looks up child control 2193. If it exists, sends message 241 to its window handle (offset
    /// 32) with 1 for a true bCheck and 0 otherwise. If the control is missing, nothing happens.
    /// </summary>
    internal static unsafe void SetCheckState(COnlDebugDlg* self, [MarshalAs(UnmanagedType.U1)] bool bCheck)
    {
        var button = (CButton*)feq((CWnd*)self, 2193);
        if (button != null)
        {
            var checkValue = default(int);
            if (bCheck)
            {
                checkValue = 1;
            }

            var state = checkValue;
            SendMessageA(*(int*)((long)button + 32), 241u, (uint)state, default);
        }
    }

    internal static unsafe void FreeTypeValue(std.hy* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// This node type uses the same link layout as the other tree: left at 0, parent at 4, right at
    /// 8.
    /// </summary>
    internal static unsafe std.hz._Node** GetTreeLeftPtr(std.hz._Node* _Pnode)
    {
        return (std.hz._Node**)_Pnode;
    }

    internal static unsafe std.hz._Node** GetTreeParentPtr(std.hz._Node* _Pnode)
    {
        return (std.hz._Node**)((long)_Pnode + 4L);
    }

    internal static unsafe std.hz._Node** GetTreeRightPtr(std.hz._Node* _Pnode)
    {
        return (std.hz._Node**)((long)_Pnode + 8L);
    }
}
