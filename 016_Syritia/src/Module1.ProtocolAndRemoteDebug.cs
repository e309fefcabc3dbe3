/*
 * Works directly on raw native structure memory at fixed byte offsets, where pointers and GCHandle
 * values are stored as 32-bit int fields. The logic-analyser routines walk a linked list of value
 * objects whose head pointer sits at offset 68. They copy each value into caller buffers laid out
 * in list order, checking it against a parallel array of data types. Small handle helpers keep a
 * GCHandle in the first int of a holder so native structures can reference managed strings,
 * subscriptions and targets. The COnlProtocol group returns constant results without reading e,
 * while the COnlRemoteDebugIf group forwards each request to a managed MPOnlineAdapter held
 * through the GCHandle at offset 324.
 */
using System;
using System.Runtime.InteropServices;
using Syritia.Eclr;
using Syritia.Eclr.Common;
using Syritia.MPOnline;
using Syritia.Online.Services;
using Syritia.Remoting.Services;

internal static partial class Module1
{
    /// <summary>
    /// Switches the managed subscription off only when the handle at offset 96 has a live target
    /// and the int at offset 116 is zero, the opposite of the condition CheckValueThreshold
    /// requires; with a non-zero flag the subscription is left as it is.
    /// </summary>
    internal static unsafe void DeactivateSubscription(COnlValuesLogicAnalyser* e)
    {
        GCHandle subscriptionHandle = (GCHandle)(nint)(*(int*)((nint)e + 96));
        if (subscriptionHandle.Target is not null && (*(int*)((nint)e + 116)) == 0)
        {
            GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 96));
            ((IOnlineSubscription2)gcHandle.Target).Active = false;
        }
    }

    /// <summary>
    /// Does nothing while the int at offset 116 is zero; otherwise it compares the value's int at
    /// offset 128 against the analyser's limit at offset 24, for example a limit of 5 and a stored
    /// 5 triggers because the test is &gt;=.
    /// </summary>
    internal static unsafe void CheckValueThreshold(COnlValuesLogicAnalyser* e, COnlValue* pOnlValue)
    {
        if ((*(int*)((nint)e + 116)) != 0)
        {
            // The value's own critical section guards the int being read, so the read happens
            // between Enter and Leave.
            _RTL_CRITICAL_SECTION* ptr = (_RTL_CRITICAL_SECTION*)((nint)pOnlValue + 80);
            EnterCriticalSection(ptr);
            int num = *(int*)((nint)pOnlValue + 128);
            // The lock is released before TriggerValue runs, so TriggerValue is called without
            // this lock held and works on the snapshot num.
            LeaveCriticalSection(ptr);
            if (num >= *(int*)((nint)e + 24))
            {
                TriggerValue(pOnlValue);
            }
        }
    }

    /// <summary>
    /// A null name gives false without calling GetTaskKind; otherwise only kinds 1, 2 and 4 from
    /// GetTaskKind, looked up with the int at offset 4, count as known.
    /// </summary>
    internal static unsafe bool IsKnownTaskName(COnlValuesLogicAnalyser* e, sbyte* lpcTaskName)
    {
        return lpcTaskName != null && (GetTaskKind(*(int*)((nint)e + 4), lpcTaskName) is 1 or 2 or 4);
    }

    internal static unsafe void ClearValueList(ValueList* e)
    {
        RemoveAllObjects((CObList*)e);
    }

    internal static unsafe void ClearTargetList(TargetList* e)
    {
        RemoveAllObjects((CObList*)e);
    }

    /// <summary>
    /// For each value in the list, sums the elements of the string-pointer collection found 8 bytes
    /// into the value and adds that sum to the running total; with an empty list the result is
    /// uint.MaxValue.
    /// </summary>
    internal static unsafe uint GetTotalValueSize(COnlValuesLogicAnalyser* e)
    {
        uint num = uint.MaxValue;
        // List nodes keep their next link at offset 0 and the element pointer at offset 8, so the
        // walk ends at a null next link.
        for (__POSITION* ptr = (__POSITION*)(*(int*)((nint)e + 68)); ptr != null; ptr = (__POSITION*)(*(int*)ptr))
        {
            NativeString* ptr2 = (NativeString*)(*(int*)((nint)ptr + 8) + 8);
            uint num2 = 0u;
            uint num3 = 0u;
            // The count is checked first because the do-while body runs before its condition, and
            // an empty collection would otherwise read element 0.
            if (0 != GetElementCount((StringPointer*)ptr2))
            {
                do
                {
                    num2 = (uint)GetElementAt((StringPointer*)ptr2, (int)num3) + num2;
                    num3++;
                }
                while ((int)num3 != GetElementCount((StringPointer*)ptr2));
            }

            num = num2 + num;
        }

        return num;
    }

    /// <summary>
    /// Returns 1 only if every value's type matched its slot in pDataType and no ReadValue call
    /// returned 1; either case clears the result to 0 but the walk continues. pValues must hold one
    /// nOneValueSize slot per list entry, so 3 values of size 16 need 48 bytes and 3 type entries.
    /// </summary>
    internal static unsafe int TryReadValuesChecked(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType, int noOfValues)
    {
        int num = 1;
        *(int*)((nint)e + 8) = 0;
        // With the int at offset 76 equal to zero the method returns 0 before touching the
        // buffers, after the field at offset 8 has already been reset.
        if (*(int*)((nint)e + 76) == 0)
        {
            return 0;
        }

        for (__POSITION* ptr = (__POSITION*)(*(int*)((nint)e + 68)); ptr != null; ptr = (__POSITION*)(*(int*)ptr))
        {
            COnlValue* pValue = (COnlValue*)(*(int*)((nint)ptr + 8));
            if (*(int*)((nint)pValue + 16) == (*pDataType))
            {
                if (1 == ReadValue(pValue, pValues, nOneValueSize))
                {
                    num = 0;
                }
            }
            else
            {
                num = 0;
            }

            // Both cursors advance even after a mismatch, so slot n of pValues and entry n of
            // pDataType always line up with the n-th list value.
            pDataType = (uint*)((nint)pDataType + 4);
            pValues = (void*)(nOneValueSize + (nint)pValues);
        }

        return num;
    }

    /// <summary>
    /// Same walk as TryReadValuesChecked, but each read also receives the analyser's SYSTEMTIME at
    /// offset 28 and int at offset 44, and the counter at offset 20 is reset to 0 first.
    /// </summary>
    internal static unsafe int TryReadValuesWithTime(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType)
    {
        int num = 1;
        *(int*)((nint)e + 20) = 0;
        *(int*)((nint)e + 8) = 0;
        if (*(int*)((nint)e + 76) == 0)
        {
            return 0;
        }

        for (__POSITION* ptr = (__POSITION*)(*(int*)((nint)e + 68)); ptr != null; ptr = (__POSITION*)(*(int*)ptr))
        {
            COnlValue* pValue = (COnlValue*)(*(int*)((nint)ptr + 8));
            if (*(int*)((nint)pValue + 16) == (*pDataType))
            {
                // Every value is passed the same two analyser fields, so each ReadValueWithTime
                // call can overwrite what the previous value wrote there.
                if (1 == ReadValueWithTime(pValue, pValues, nOneValueSize, (_SYSTEMTIME*)((nint)e + 28), (int*)((nint)e + 44)))
                {
                    num = 0;
                }
            }
            else
            {
                num = 0;
            }
            pDataType = (uint*)((nint)pDataType + 4);
            pValues = (void*)(nOneValueSize + (nint)pValues);
        }

        return num;
    }

    /// <summary>
    /// Copies every value into pValues with the same type check and result rule as
    /// TryReadValuesChecked, but without resetting any analyser field or checking the int at offset
    /// 76.
    /// </summary>
    internal static unsafe int TryCopyValues(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType, int noOfValues)
    {
        int num = 1;
        for (__POSITION* ptr = (__POSITION*)(*(int*)((nint)e + 68)); ptr != null; ptr = (__POSITION*)(*(int*)ptr))
        {
            COnlValue* pValue = (COnlValue*)(*(int*)((nint)ptr + 8));
            if (*(int*)((nint)pValue + 16) == (*pDataType))
            {
                if (1 == ReadValue(pValue, pValues, nOneValueSize))
                {
                    num = 0;
                }
            }
            else
            {
                num = 0;
            }

            pDataType = (uint*)((nint)pDataType + 4);
            pValues = (void*)(nOneValueSize + (nint)pValues);
        }

        return num;
    }

    /// <summary>
    /// Increments the counter at offset 20 that TryReadValuesWithTime resets to 0, then reads all
    /// values with the same type check and 1/0 result rule as TryCopyValues.
    /// </summary>
    internal static unsafe int CountAndReadValues(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType)
    {
        int num = 1;
        *(int*)((nint)e + 20) = *(int*)((nint)e + 20) + 1;
        for (__POSITION* ptr = (__POSITION*)(*(int*)((nint)e + 68)); ptr != null; ptr = (__POSITION*)(*(int*)ptr))
        {
            COnlValue* pValue = (COnlValue*)(*(int*)((nint)ptr + 8));
            if (*(int*)((nint)pValue + 16) == (*pDataType))
            {
                if (1 == ReadValue(pValue, pValues, nOneValueSize))
                {
                    num = 0;
                }
            }
            else
            {
                num = 0;
            }

            pDataType = (uint*)((nint)pDataType + 4);
            pValues = (void*)(nOneValueSize + (nint)pValues);
        }

        return num;
    }

    /// <summary>
    /// Replaces the target of the GCHandle already stored in the first int of the holder; no new
    /// handle is allocated, so the holder must already contain one.
    /// </summary>
    internal static unsafe NativeLanguageHandle* SetStringHandle(NativeLanguageHandle* e, string t)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)e);
        gcHandle.Target = t;
        return e;
    }

    /// <summary>
    /// The cast assumes the handle's target is a string or null; a different target type makes it
    /// throw.
    /// </summary>
    internal static unsafe string GetStringHandle(NativeLanguageHandle* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)e);
        return (string)gcHandle.Target;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot so the holder no longer refers to the freed handle
    /// value; the same pattern is used by the other Free helpers below.
    /// </summary>
    internal static unsafe void FreeResourceHandle(ResourceHandle* e)
    {
        ((GCHandle)(nint)(*(int*)e)).Free();
        *(int*)e = 0;
    }

    internal static unsafe void FreeSubscriptionHandle(SubscriptionHandle* e)
    {
        ((GCHandle)(nint)(*(int*)e)).Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Like SetStringHandle, this reuses the existing GCHandle in the holder and only swaps its
    /// target.
    /// </summary>
    internal static unsafe SubscriptionHandle* SetSubscriptionHandle(SubscriptionHandle* e, IOnlineSubscription2 t)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)e);
        gcHandle.Target = t;
        return e;
    }

    internal static unsafe IOnlineSubscription2 GetSubscriptionHandle(SubscriptionHandle* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)e);
        return (IOnlineSubscription2)gcHandle.Target;
    }

    internal static unsafe void FreeTargetHandle(TargetHandle* e)
    {
        ((GCHandle)(nint)(*(int*)e)).Free();
        *(int*)e = 0;
    }

    internal static unsafe void FreeStringHandle(NativeLanguageHandle* e)
    {
        ((GCHandle)(nint)(*(int*)e)).Free();
        *(int*)e = 0;
    }

    internal static unsafe void ClearPointerMap(PointerMap* e)
    {
        RemoveAllEntries((CMapPtrToPtr*)e);
    }

    /// <summary>
    /// Stores the resource pointer as a 32-bit int at offset 4, where AddVariableValue later reads
    /// it, so this must be called before values are added.
    /// </summary>
    internal static unsafe int SetResource(COnlValuesVariableStatus* e, COnlResource* pOnlResource)
    {
        *(int*)((nint)e + 4) = (int)pOnlResource;
        return 0;
    }

    /// <summary>
    /// Allocates and initializes a 132-byte value, registers it in the map at offset 8 keyed by its
    /// own address and hands it back through pOnlValue; on any failure the result stays the initial
    /// negative code and pOnlValue is not written.
    /// </summary>
    internal static unsafe int AddVariableValue(COnlValuesVariableStatus* e, SOURCELABEL* ptrVariable, sbyte* pszInstancePath, uint ulDataTypeHandle, uint ulRootDataTypeHandle, int zDataTypeKind, uint ulLength, byte byBlockTypeHandle, NativeString* sAddress, COnlValue** pOnlValue, ushort nImplicitAddress, int bBreakPointSet)
    {
        int result = -2147467259;
        COnlValue* ptr;
        COnlValue* ptr2 = (COnlValue*)AllocateMemory(132u);
        // constructed stays false only if ConstructValue throws, so the finally block frees the
        // raw memory in that case and lets the exception propagate.
        bool constructed = false;
        try
        {
            if (ptr2 != null)
            {
                ptr = ConstructValue(ptr2);
            }
            else
            {
                // A failed allocation leaves ptr null, which skips initialization and keeps the
                // failure result.
                ptr = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                FreeMemory(ptr2);
            }
        }

        if (ptr != null && InitializeValue(ptr, ptrVariable, pszInstancePath, ulDataTypeHandle, ulRootDataTypeHandle, zDataTypeKind, ulLength, byBlockTypeHandle, sAddress, (COnlResource*)(*(int*)((nint)e + 4)), nImplicitAddress) >= 0)
        {
            // The breakpoint byte at offset 74 is only rewritten when it differs, and the int at
            // offset 76 is set to 1 to record that change; an equal value leaves both untouched.
            if ((*(sbyte*)((nint)ptr + 74)) != bBreakPointSet)
            {
                *(sbyte*)((nint)ptr + 74) = (sbyte)bBreakPointSet;
                *(int*)((nint)ptr + 76) = 1;
            }
            *(int*)GetMapSlot((CMapPtrToPtr*)((nint)e + 8), (void*)ptr) = (int)ptr;
            *(int*)pOnlValue = (int)ptr;
            *(int*)((nint)e + 36) = 1;
            // The int at offset 36 of the status object is set to 1 before this point whenever a
            // value is added.
            result = 0;
        }

        return result;
    }

    internal static unsafe int GetDownloadProgress(COnlProtocol* e, sbyte* srcfile, sbyte* filename, int* percent, bool* finished)
    {
        return -2147467263;
    }

    internal static unsafe int StartDebugging(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int StopDebugging(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int ResetTarget(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int ConnectTarget(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int DisconnectTarget(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int InitializeProtocol(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int GetInstanceInfo(COnlProtocol* e, int* pDataInstance, int* pCodeInstance, int* pHandle, ref string ppWorksheetName, ref string ppInstancePath)
    {
        return -2147467263;
    }

    internal static unsafe int SetDeviceDescription(COnlProtocol* e, DeviceDescription pDeviceDescription)
    {
        return -2147467263;
    }

    internal static unsafe void CloseProtocol(COnlProtocol* e)
    {
    }

    internal static unsafe int SendTransmission(COnlProtocol* e, TransmissionInfo* zTransmission, bool bWithProgress)
    {
        return -2147467263;
    }

    internal static unsafe int WriteValue(COnlProtocol* e, COnlValue* pValue, NativeString* sValue)
    {
        return -2147467263;
    }

    internal static unsafe MPOnlineAdapter GetMpOnlineAdapter(COnlProtocol* e)
    {
        return null;
    }

    /// <summary>
    /// Releases sFileName before returning, so the caller hands ownership of the string to this
    /// method and must not release it again.
    /// </summary>
    internal static unsafe int LoadFile(COnlProtocol* e, NativeString* sFileName)
    {
        ReleaseString(sFileName);
        return -2147467263;
    }

    internal static unsafe int PrepareDownload(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int IsReady(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int IsBusy(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int SupportsDownload(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int IsOnline(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int CanReset(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int CanStep(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int CanBreak(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe int CanRun(COnlProtocol* e)
    {
        return 0;
    }

    /// <summary>
    /// Both outputs are cleared before the negative return, so a caller sees a zero length and a
    /// null list pointer.
    /// </summary>
    internal static unsafe int ReadDataList(COnlProtocol* e, sbyte* filename, int* dataLength, byte** ppDataList, bool bShowErrorMessage)
    {
        *dataLength = 0;
        *(int*)ppDataList = 0;
        return -2147467263;
    }

    internal static unsafe int ResetBreakpoints(COnlProtocol* e, ref bool bResetAllBreakpoints)
    {
        return -2147467263;
    }

    internal static unsafe int ClearAllBreakpoints(COnlProtocol* e, ref bool bResetAllBreakpoints)
    {
        return -2147467263;
    }

    internal static unsafe uint GetFlags(COnlProtocol* e)
    {
        return 0u;
    }

    internal static unsafe int GetOverwriteList(COnlProtocol* e, OverwriteList* overWriteList)
    {
        return -2147467263;
    }

    internal static unsafe int PrepareDebug(COnlProtocol* e)
    {
        return -2147467263;
    }

    /// <summary>
    /// As in LoadFile, the passed string is released here regardless of the result.
    /// </summary>
    internal static unsafe int DeleteVariable(COnlProtocol* e, NativeString* variableName)
    {
        ReleaseString(variableName);
        return -2147467263;
    }

    internal static unsafe int GetForceList(COnlProtocol* e, ForceArray* ForceList)
    {
        return -2147467263;
    }

    internal static unsafe int StopForcing(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int Reboot(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int Halt(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe bool IsAttached(COnlProtocol* e)
    {
        return false;
    }

    internal static unsafe int Detach(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int SetBreakpoint(COnlProtocol* e, NativeString* assemblyName, NativeString* sourceFile, int line, int column)
    {
        return -2147467263;
    }

    internal static unsafe int RemoveBreakpoint(COnlProtocol* e, NativeString* assemblyName, NativeString* sourceFile, int line, int column)
    {
        return -2147467263;
    }

    internal static unsafe int SetBreakpoints(COnlProtocol* e, NativeString* sSourceFile, std.BreakpointList* listOfBreakpoints)
    {
        return -2147467263;
    }

    internal static unsafe int Suspend(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int Resume(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int ResetProtocol(COnlProtocol* e)
    {
        return -2147467263;
    }

    internal static unsafe int Download(COnlProtocol* e, bool download)
    {
        return -2147467263;
    }

    internal static unsafe int GetProjectCrc(COnlProtocol* e, ref uint uProjectCrc)
    {
        return -2147467263;
    }

    internal static unsafe int SetAllowed(COnlProtocol* e, bool allowed)
    {
        return -2147467263;
    }

    internal static unsafe string GetVersionString(COnlProtocol* e)
    {
        return string.Empty;
    }

    internal static unsafe void Refresh(COnlProtocol* e)
    {
    }

    internal static unsafe void Flush(COnlProtocol* e)
    {
    }

    internal static unsafe int GetStatus(COnlProtocol* e)
    {
        return 0;
    }

    internal static unsafe IOnlineSubscription2 GetSubscription(COnlProtocol* e, string name)
    {
        return null;
    }

    internal static unsafe int GetCodeBase(COnlProtocol* e, ref ulong codeBase, ref ulong dataBase, ref uint corelibSign, bool* compileAndLinkNecessary)
    {
        return -2147467259;
    }

    internal static unsafe int SetCorelibPath(COnlProtocol* e, NativeString* corelibPathName, uint corelibSignature)
    {
        return 0;
    }

    internal static unsafe bool IsDebugEnabled(COnlProtocol* e)
    {
        return false;
    }

    internal static unsafe bool IsOnlineMode(COnlProtocol* e)
    {
        return false;
    }

    /// <summary>
    /// Loads the data instances on first use, detected by a null target in the handle at offset
    /// 104, then refills the list stored inside e at offset 476 from the string at offset 52 and
    /// that instance list.
    /// </summary>
    internal static unsafe CUtlListOfCodeInstances* GetCodeInstances(COnlResource* e)
    {
        COnlResource* ptr;
        if (((GCHandle)(nint)((*(int*)((nint)e + 104)))).Target is null)
        {
            LoadDataInstances(e);
        }
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 104));
        ptr = (COnlResource*)((nint)e + 476);
        FillCodeInstances((CUtlListOfCodeInstances*)ptr, (NativeString*)((nint)e + 52), (CUtlDataInstanceList)gcHandle.Target);
        // The returned pointer points into e itself, so it stays valid only as long as e and is
        // refilled by every call.
        return (CUtlListOfCodeInstances*)ptr;
    }

    /// <summary>
    /// Every remote-debug helper below reaches the adapter through this GCHandle at offset 324 and
    /// casts its target to MPOnlineAdapter.
    /// </summary>
    internal static unsafe MPOnlineAdapter GetAdapter(COnlRemoteDebugIf* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        return (MPOnlineAdapter)gcHandle.Target;
    }

    internal static unsafe void RequestComparison(COnlRemoteDebugIf* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        ((MPOnlineAdapter)gcHandle.Target).ProjectComparisonRequired = true;
    }

    /// <summary>
    /// Maps the adapter's bool to 0 for success and a negative code for false; StepOver2, StepInto2
    /// and the three Start helpers follow the same rule.
    /// </summary>
    internal static unsafe int Continue2(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).Continue())
        {
            result = -2147467259;
        }

        return result;
    }

    internal static unsafe int StepOver2(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).StepOver())
        {
            result = -2147467259;
        }

        return result;
    }

    internal static unsafe int StepInto2(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).StepInto())
        {
            result = -2147467259;
        }

        return result;
    }

    /// <summary>
    /// StartNormal passes StartMode.Warm, StartWithBreak passes Cold and StartFromReset passes
    /// Return.
    /// </summary>
    internal static unsafe int StartNormal(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).Start(StartMode.Warm))
        {
            result = -2147467259;
        }

        return result;
    }

    internal static unsafe int StartWithBreak(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).Start(StartMode.Cold))
        {
            result = -2147467259;
        }

        return result;
    }

    internal static unsafe int StartFromReset(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (!((MPOnlineAdapter)gCHandle.Target).Start(StartMode.Return))
        {
            result = -2147467259;
        }

        return result;
    }

    internal static unsafe int Stop(COnlRemoteDebugIf* e)
    {
        return -2147467263;
    }

    internal static unsafe int GetDeviceDescription2(COnlRemoteDebugIf* e, DeviceDescription pDeviceDescription)
    {
        int result = -2147467259;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).GetDeviceDescription(pDeviceDescription))
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Unlike the Start helpers, this and the boot-project helpers return 1 for true and 0 for
    /// false rather than a negative failure code.
    /// </summary>
    internal static unsafe int IsImageOnPlc(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).ImageOnPLC() == flag)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int ActivateBootProject2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).ActivateBootProject() == flag)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int DeleteBootProject2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).DeleteBootProject() == flag)
        {
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Only the low four bits of the combined state are compared: 0x4003 gives 3 and counts as
    /// running, while IsStopped looks for 7 in the same bits.
    /// </summary>
    internal static unsafe int IsRunning(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if ((((MPOnlineAdapter)gCHandle.Target).GetCombinedServerStates() & 0xF) == 3)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int IsStopped(COnlRemoteDebugIf* e)
    {
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if ((((MPOnlineAdapter)gCHandle.Target).GetCombinedServerStates() & 0xF) == 7)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int IsDownloadChangesCapable2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).IsDownloadChangesCapable() == flag)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int AreBreakpointsSupported(COnlRemoteDebugIf* e)
    {
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        return ((MPOnlineAdapter)gCHandle.Target).BreakpointsSupported ? 1 : 0;
    }

    internal static unsafe int CheckForDownloadChanges2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = 0;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).CheckForDownloadChanges() == flag)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe void ClearErrors2(COnlRemoteDebugIf* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        ((MPOnlineAdapter)gcHandle.Target).ClearErrors();
    }

    /// <summary>
    /// Wires the wrapper's three string callbacks to the adapter only for the duration of the
    /// dialog, then detaches them with the same delegate instances and disposes the wrapper; the
    /// result is always 0 and bResetAllBreakpoints comes from the dialog.
    /// </summary>
    internal static unsafe int ShowInfoDialogWithEvents(COnlRemoteDebugIf* e, ref bool bResetAllBreakpoints)
    {
        RemoteDebugIfWrapper instance = new RemoteDebugIfWrapper(e);
        MPOnlineAdapter.GetStringHandler getVariableName = new MPOnlineAdapter.GetStringHandler(instance.GetVariableName);
        MPOnlineAdapter.GetStringHandler getAddress = new MPOnlineAdapter.GetStringHandler(instance.GetAddress);
        MPOnlineAdapter.GetStringHandler getInstancePath = new MPOnlineAdapter.GetStringHandler(instance.GetInstancePath);

        // Handlers are attached before ShowInfoDialog so the dialog can request variable names,
        // addresses and instance paths while it is shown.
        GetAdapter(e).VariableNameRequest += getVariableName;
        GetAdapter(e).AddressRequest += getAddress;
        GetAdapter(e).InstancePathRequest += getInstancePath;

        GetAdapter(e).ShowInfoDialog(out bResetAllBreakpoints);

        // Removing the exact delegate objects that were added is what detaches them, since new
        // delegates for the same methods would be separate objects here.
        GetAdapter(e).VariableNameRequest -= getVariableName;
        GetAdapter(e).AddressRequest -= getAddress;
        GetAdapter(e).InstancePathRequest -= getInstancePath;

        ((IDisposable)instance).Dispose();

        return 0;
    }

    internal static unsafe uint GetServerStates(COnlRemoteDebugIf* e)
    {
        GCHandle gcHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        return ((MPOnlineAdapter)gcHandle.Target).GetCombinedServerStates();
    }

    /// <summary>
    /// Any exception from the adapter is caught and reported as the negative code instead of
    /// reaching the native caller.
    /// </summary>
    internal static unsafe int ClearForceList2(COnlRemoteDebugIf* e)
    {
        int result = 0;
        try
        {
            GetHeldAdapter((GcHandleHolder*)((nint)e + 324)).ClearForceList();
        }
        catch (Exception)
        {
            result = -2147467259;
        }

        return result;
    }

    /// <summary>
    /// Restoring is only attempted while the adapter reports a connection; otherwise the negative
    /// code is returned and the adapter is not asked to restore.
    /// </summary>
    internal static unsafe int RestoreRetainVariables2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = -2147467259;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        if (((MPOnlineAdapter)gCHandle.Target).IsConnected() == flag)
        {
            gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
            ((MPOnlineAdapter)gCHandle.Target).RestoreRetainVariables();
            result = 0;
        }

        return result;
    }

    internal static unsafe int CancelRestoreRetainVariables2(COnlRemoteDebugIf* e)
    {
        bool flag = true;
        int result = -2147467259;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
        if (((MPOnlineAdapter)gCHandle.Target).IsConnected() == flag)
        {
            gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));
            ((MPOnlineAdapter)gCHandle.Target).CancelRestoreRetainVariables();
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// uint.MaxValue is excluded because all its bits are set and it would otherwise pass the
    /// 0x4000 test; a state of 0x4003 returns true.
    /// </summary>
    internal static unsafe bool HasPendingChanges(COnlRemoteDebugIf* e)
    {
        bool result = false;
        GCHandle gCHandle = (GCHandle)(nint)(*(int*)((nint)e + 324));

        uint serverStates = ((MPOnlineAdapter)gCHandle.Target).GetCombinedServerStates();

        if (serverStates != uint.MaxValue && (serverStates & 0x4000) != 0)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Returns 0 only when the adapter reports success; a false result and an exception both give
    /// the same negative code.
    /// </summary>
    internal static unsafe int ResetAllBreakpoints2(COnlRemoteDebugIf* e)
    {
        int result = -2147467259;

        try
        {
            if (GetHeldAdapter((GcHandleHolder*)((nint)e + 324)).ResetAllBreakpoints())
            {
                result = 0;
            }
        }
        catch (Exception)
        {
            result = -2147467259;
        }

        return result;
    }
}
