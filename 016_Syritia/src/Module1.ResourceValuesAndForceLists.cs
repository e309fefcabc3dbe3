/*
 * Bridges resource, value and list objects held in raw native memory, reading their fields at
 * fixed byte offsets. Value reads and trace info go through an analyser pointer stored in the
 * resource at offset 292, and resource and value accessors return status codes instead of
 * throwing. Pointer-array helpers keep a buffer at offset 4 and a count at offset 8, and serialize
 * through CArchive in 4-byte chunks. Tree helpers free nodes by walking the child links stored at
 * offsets 0 and 8. The remaining dialog and list-control handlers send window messages and record
 * the selected index at dialog offset 208.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Returns 0 when the resource has no analyser at offset 292 or when the read throws; otherwise
	/// returns whatever TryReadValuesWithTime reports. The starting value 1 is overwritten on every
	/// path.
	/// </summary>
	internal unsafe static int TryReadValue(COnlResource* e, void* pValues, int nOneValueSize, uint* pDataType)
	{
		int num = 1;
		if (*(int*)((nint)e + 292) != 0)
		{
			try
			{
				num = TryReadValuesWithTime((COnlValuesLogicAnalyser*)(*(int*)((nint)e + 292)), pValues, nOneValueSize, pDataType);
			}
			catch (Exception)
			{
				num = 0;
			}
		}
		else
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Same guard and exception handling as TryReadValue, but forwards noOfValues to TryCopyValues
	/// so a whole array of nOneValueSize-sized values is filled.
	/// </summary>
	internal unsafe static int TryReadValueArray(COnlResource* e, void* pValues, int nOneValueSize, uint* pDataType, int noOfValues)
	{
		int num = 1;
		if (*(int*)((nint)e + 292) != 0)
		{
			try
			{
				num = TryCopyValues((COnlValuesLogicAnalyser*)(*(int*)((nint)e + 292)), pValues, nOneValueSize, pDataType, noOfValues);
			}
			catch (Exception)
			{
				num = 0;
			}
		}
		else
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Uses the same offset-292 guard and exception-to-0 conversion as the two read wrappers, and
	/// returns the result of CountAndReadValues unchanged.
	/// </summary>
	internal unsafe static int TryWriteValue(COnlResource* e, void* pValues, int nOneValueSize, uint* pDataType)
	{
		int num = 1;
		if (*(int*)((nint)e + 292) != 0)
		{
			try
			{
				num = CountAndReadValues((COnlValuesLogicAnalyser*)(*(int*)((nint)e + 292)), pValues, nOneValueSize, pDataType);
			}
			catch (Exception)
			{
				num = 0;
			}
		}
		else
		{
			num = 0;
		}
		return num;
	}

	/// <summary>
	/// Gets a task-instance list from cqp and asks dxp for the cycle time. A dxp result of 0 keeps
	/// the written value, 1 replaces it with -1, and both count as success (0). Any other result,
	/// or a null list, gives -2147467259.
	/// </summary>
	internal unsafe static int GetCycleTime(COnlResource* e, int* lCycleTime)
	{
		CUtlTaskInstanceList* ptr = cqp(e);
		int num;
		if (ptr != null)
		{
			int num2 = dxp(ptr, lCycleTime);
			switch (num2)
			{
			case 0:
				num = 0;
				break;
			case 1:
				*lCycleTime = -1;
				num = 0;
				break;
			default:
				num = -2147467259;
				break;
			}
			// The list from cqp is owned here: it is released and deleted on every branch where it
			// is non-null, including the failure branch.
			dxm(ptr);
			Module1.delete((void*)ptr);
		}
		else
		{
			num = -2147467259;
		}
		return num;
	}

	/// <summary>
	/// Unlike the TryRead wrappers, a missing analyser or a thrown exception yields -2147467259
	/// rather than 0, so callers can tell this failure apart from a zero result.
	/// </summary>
	internal unsafe static int GetTraceInfo(COnlResource* e, PLCTRACEINFO* pOnlTraceDataInfo)
	{
		int num = 0;
		if (*(int*)((nint)e + 292) == 0)
		{
			return -2147467259;
		}
		try
		{
			num = ddv((COnlValuesLogicAnalyser*)(*(int*)((nint)e + 292)), pOnlTraceDataInfo);
		}
		catch (Exception)
		{
			num = -2147467259;
		}
		return num;
	}

	/// <summary>
	/// Passes the handle stored at offset 288 to dey only when it is non-zero and a flag test
	/// passes.
	/// </summary>
	internal unsafe static void ReleaseHandle(COnlResource* e)
	{
		uint num = (uint)(*(int*)((nint)e + 288));
		if (num != 0U)
		{
			bool flag;
			// The flag is true when either byte 462 or byte 463 is non-zero. When both are zero it
			// is true only if byte 598 equals 1 and byte 597 is 0.
			if (*(sbyte*)((nint)e + 462) == 0 && *(sbyte*)((nint)e + 463) == 0)
			{
				flag = (*(sbyte*)((nint)e + 598) == 1 && *(sbyte*)((nint)e + 597) == 0);
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				dey(num);
			}
		}
	}

	internal unsafe static bool StringsEqual(NativeString* str1, sbyte* psz2)
	{
		return fej(str1, psz2) != 0;
	}

	/// <summary>
	/// Frees the GCHandle stored in the slot and zeroes the slot. A second call on the zeroed slot
	/// makes GCHandle.Free throw InvalidOperationException.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeNativeHandle(NativeHandle* e)
	{
		((GCHandle)new IntPtr(*(int*)e)).Free();
		*(int*)e = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeNativeHandleSlot(NativeHandleSlot* e)
	{
		((GCHandle)new IntPtr(*(int*)e)).Free();
		*(int*)e = 0;
	}

	/// <summary>
	/// Casts the GCHandle target without a type check, so a handle to some other type throws
	/// InvalidCastException here.
	/// </summary>
	internal unsafe static CUtlDataInstanceList GetHandleTarget(NativeHandleSlot* e)
	{
		return (CUtlDataInstanceList)((GCHandle)new IntPtr(*(int*)e)).Target;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeNativeHandleRef(NativeHandleRef* e)
	{
		((GCHandle)new IntPtr(*(int*)e)).Free();
		*(int*)e = 0;
	}

	/// <summary>
	/// Each Dispose*Holder deletes the block that the matching Create*Holder stored in the holder's
	/// first word.
	/// </summary>
	internal unsafe static void DisposeListHolder(ListHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	internal unsafe static void DisposeMapHolder(MapHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	internal unsafe static void DisposeSetHolder(SetHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	internal unsafe static void DisposeMultiMapHolder(MultiMapHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	internal unsafe static void DisposeMultiSetHolder(MultiSetHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	/// <summary>
	/// Allocates a 4-byte block, stores the holder's own address in it and stores the block's
	/// address back into the holder, so the two point at each other. If allocation returns null,
	/// the holder's first word becomes null.
	/// </summary>
	internal unsafe static ListHolder* CreateListHolder(ListHolder* e, CppCopyRecord* _Al)
	{
		void* ptr = Module1.@new(4U);
		std._Aux_cont* ptr2;
		std._Aux_cont* ptr3 = (std._Aux_cont*)ptr;
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				*(int*)ptr = (int)e;
				ptr2 = (std._Aux_cont*)ptr;
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr3, (void*)ptr);
			}
		}
		*(int*)e = (int)ptr2;
		return e;
	}

	internal unsafe static SetHolder* CreateSetHolder(SetHolder* e, CppCopyBinder* _Al)
	{
		void* ptr = Module1.@new(4U);
		std._Aux_cont* ptr2;
		std._Aux_cont* ptr3 = (std._Aux_cont*)ptr;
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				*(int*)ptr = (int)e;
				ptr2 = (std._Aux_cont*)ptr;
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr3, (void*)ptr);
			}
		}
		*(int*)e = (int)ptr2;
		return e;
	}

	internal unsafe static int* GetSetTreeNodeHeader(SetTree._Node* _Pnode)
	{
		return (int*)((nint)_Pnode + 12);
	}

	/// <summary>
	/// The iterator's first word takes the container's first word and its second word takes the
	/// pointer at container offset 24. AreIteratorsEqual2 later compares these same two words.
	/// </summary>
	internal unsafe static TreeContainer.iterator* BeginTreeIterator(TreeContainer* e, TreeContainer.iterator* i)
	{
		*(int*)((nint)i + 4) = *(int*)((nint)e + 24);
		*(int*)i = *(int*)e;
		return i;
	}

	/// <summary>
	/// Both iterators must carry the same non-zero first word, or _invalid_parameter_noinfo is
	/// called. Equality is then decided only by the node words at offset 4.
	/// </summary>
	internal unsafe static bool AreIteratorsEqual2(TreeContainer.const_iterator* e, TreeContainer.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)e);
		bool flag = num != 0U && (int)num == *(int*)_Right;
		if (!flag)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)e + 4) == *(int*)((nint)_Right + 4);
	}

	internal unsafe static SetTree._Node* GetIteratorNode(TreeContainer.const_iterator* e)
	{
		return (SetTree._Node*)(*(int*)((nint)e + 4));
	}

	internal unsafe static sbyte* GetStringMapNodeKey(StringMapTree._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	internal unsafe static void DestroyStringMapNode(StringMapAllocator* e, StringMapTree._Node* _Ptr, uint __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	internal unsafe static StringSetTree._Node** GetStringSetNodeHead(StringSetTree._Node* _Pnode)
	{
		return (StringSetTree._Node**)_Pnode;
	}

	internal unsafe static StringSetTree._Node** GetStringSetNodeLeft(StringSetTree._Node* _Pnode)
	{
		return (StringSetTree._Node**)((nint)_Pnode + 4);
	}

	internal unsafe static StringSetTree._Node** GetStringSetNodeRight(StringSetTree._Node* _Pnode)
	{
		return (StringSetTree._Node**)((nint)_Pnode + 8);
	}

	internal unsafe static void DestroyStringSetNode(StringSetAllocator* e, StringSetTree._Node* _Ptr, uint __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	internal unsafe static sbyte* GetSetNodeIsNil(SetTree._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	internal unsafe static SetTree._Node** GetTreeNodeHead(SetTree._Node* _Pnode)
	{
		return (SetTree._Node**)_Pnode;
	}

	internal unsafe static SetTree._Node** GetTreeNodeLeft(SetTree._Node* _Pnode)
	{
		return (SetTree._Node**)((nint)_Pnode + 4);
	}

	internal unsafe static SetTree._Node** GetTreeNodeRight(SetTree._Node* _Pnode)
	{
		return (SetTree._Node**)((nint)_Pnode + 8);
	}

	/// <summary>
	/// The root and head slots are computed from the block whose address sits at container offset
	/// 24: the root slot is 8 bytes in and the head slot is 4 bytes in.
	/// </summary>
	internal unsafe static SetTree._Node** GetTreeRootSlot(TreeContainer* e)
	{
		return (SetTree._Node**)(*(int*)((nint)e + 24) + 8);
	}

	internal unsafe static int* GetPairValuePointer(PairValue* _Val)
	{
		return (int*)_Val;
	}

	internal unsafe static void DestroySetTreeNode(SetAllocatorB* e, SetTree._Node* _Ptr, uint __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	internal unsafe static TreeContainer.const_iterator* IncrementTreeIterator(TreeContainer.const_iterator* e)
	{
		Module1.cyh(e);
		return e;
	}

	internal unsafe static TreeContainer.const_iterator* DecrementTreeIterator(TreeContainer.const_iterator* e)
	{
		Module1.cyg(e);
		return e;
	}

	internal unsafe static sbyte* GetStringSetNodeKey(StringSetTree._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	internal unsafe static StringSetTree._Node** GetSetContainerRootSlot(SetHolderBase* e)
	{
		return (StringSetTree._Node**)(*(int*)((nint)e + 24) + 4);
	}

	internal unsafe static sbyte* GetTreeNodeKey(SetTree._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	internal unsafe static SetTree._Node** GetTreeContainerHeadSlot(TreeContainer* e)
	{
		return (SetTree._Node**)(*(int*)((nint)e + 24) + 4);
	}

	/// <summary>
	/// Frees a subtree. It recurses into the child at offset 8 and loops along the link at offset
	/// 0, so recursion depth grows only along one side. A node whose byte at offset 21 is non-zero
	/// stops the walk and is not freed.
	/// </summary>
	internal unsafe static void DestroyStringMapTree(JbContainer* e, StringMapTree._Node* _Rootnode)
	{
		StringMapTree._Node* ptr = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 21) == 0)
		{
			do
			{
				// The next link is read from ptr after the recursive call and before _Rootnode is
				// deleted, because ptr and _Rootnode are the same node at this point.
				Module1.DestroyStringMapTree(e, (StringMapTree._Node*)(*(int*)((nint)ptr + 8)));
				ptr = (StringMapTree._Node*)(*(int*)ptr);
				JeValueHolder* ptr2 = (JeValueHolder*)((nint)_Rootnode + 12);
				// The string at node offset 16 (value holder at 12, plus 4) is released before the
				// node memory is deleted.
				Module1.fdj((NativeString*)((nint)ptr2 + 4));
				Module1.delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((nint)ptr + 21) == 0);
		}
	}

	internal unsafe static void DestroyStringMapNodeValue(StringMapAllocator* e, StringMapTree._Node* _Ptr)
	{
		Module1.fdj((NativeString*)((nint)_Ptr + 16));
	}

	internal unsafe static sbyte* GetStringSetNodeKeyAt(StringSetTree._Node* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	/// <summary>
	/// Same walk as DestroyStringMapTree, except the string released is the one at node offset 12.
	/// </summary>
	internal unsafe static void DestroyStringSetTree(SetHolderBase* e, StringSetTree._Node* _Rootnode)
	{
		StringSetTree._Node* ptr = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 21) == 0)
		{
			do
			{
				Module1.DestroyStringSetTree(e, (StringSetTree._Node*)(*(int*)((nint)ptr + 8)));
				ptr = (StringSetTree._Node*)(*(int*)ptr);
				StringSetValue* ptr2 = (StringSetValue*)((nint)_Rootnode + 12);
				Module1.fdj((NativeString*)ptr2);
				Module1.delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((nint)ptr + 21) == 0);
		}
	}

	internal unsafe static void DestroyStringSetNodeValue(StringSetAllocator* e, StringSetTree._Node* _Ptr)
	{
		Module1.fdj((NativeString*)((nint)_Ptr + 12));
	}

	/// <summary>
	/// Same walk with no per-node string to release; only the node memory is deleted.
	/// </summary>
	internal unsafe static void DestroyTreeNodes(TreeContainer* e, SetTree._Node* _Rootnode)
	{
		SetTree._Node* ptr = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 21) == 0)
		{
			do
			{
				Module1.DestroyTreeNodes(e, (SetTree._Node*)(*(int*)((nint)ptr + 8)));
				ptr = (SetTree._Node*)(*(int*)ptr);
				Module1.delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((nint)ptr + 21) == 0);
		}
	}

	/// <summary>
	/// The buffer is freed through fdr only if its pointer is non-zero, and the pointer is then
	/// cleared. The words at offsets 12 and 8 (the element count) are zeroed in every case, so the
	/// array ends up empty.
	/// </summary>
	internal unsafe static void ResetVariableArray(OverwriteList* e)
	{
		uint num = (uint)(*(int*)((nint)e + 4));
		if (num != 0U)
		{
			Module1.fdr(num);
			*(int*)((nint)e + 4) = 0;
		}
		*(int*)((nint)e + 12) = 0;
		*(int*)((nint)e + 8) = 0;
	}

	/// <summary>
	/// Allows only 0 &lt;= nIndex &lt; count (offset 8); any other index throws. Each slot is 4
	/// bytes, so index 3 of a buffer at address B yields B + 12.
	/// </summary>
	internal unsafe static variableValue** GetVariableValueAt(OverwriteList* e, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)e + 8))
		{
			return (variableValue**)(nIndex * 4 + *(int*)((nint)e + 4));
		}
		Module1.AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// When bit 0 of the archive word at offset 24 is clear, the count is written with fgj. When it
	/// is set, the count is read with fgi and czq resizes the array first. Either way the element
	/// pass then uses the buffer and count read after that step.
	/// </summary>
	internal unsafe static void SerializeVariableArray(OverwriteList* e, CArchive* i)
	{
		if ((*(int*)((nint)i + 24) & 1) == 0)
		{
			Module1.fgj(i, (uint)(*(int*)((nint)e + 8)));
		}
		else
		{
			uint num = Module1.fgi(i);
			Module1.czq(e, (int)num, -1);
		}
		Module1.WriteVariableElements(i, (variableValue**)(*(int*)((nint)e + 4)), *(int*)((nint)e + 8));
	}

	internal unsafe static void ResetForceArray(ForceArray* e)
	{
		uint num = (uint)(*(int*)((nint)e + 4));
		if (num != 0U)
		{
			Module1.fdr(num);
			*(int*)((nint)e + 4) = 0;
		}
		*(int*)((nint)e + 12) = 0;
		*(int*)((nint)e + 8) = 0;
	}

	internal unsafe static forceValue** GetForceValueAt(ForceArray* e, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)e + 8))
		{
			return (forceValue**)(nIndex * 4 + *(int*)((nint)e + 4));
		}
		Module1.AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// Removes nCount slots starting at nIndex by sliding the tail down. The checks num &gt;=
	/// nIndex and num &gt;= nCount catch an nIndex + nCount sum that wrapped negative.
	/// </summary>
	internal unsafe static void RemoveForceRange(ForceArray* e, int nIndex, int nCount)
	{
		int num = nIndex + nCount;
		if (nIndex >= 0 && nCount >= 0)
		{
			int num2 = *(int*)((nint)e + 8);
			if (num <= num2 && num >= nIndex && num >= nCount)
			{
				// With count 10, nIndex 2 and nCount 3: num is 5 and num3 is 5, so 20 bytes move
				// from slot 5 to slot 2 and the count becomes 7. When nothing follows the range,
				// no bytes are moved.
				int num3 = num2 - num;
				if (num3 != 0)
				{
					uint num4 = (uint)(num3 * 4);
					int num5 = *(int*)((nint)e + 4);
					Module1.MoveMemorySafe((void*)(nIndex * 4 + num5), num4, (void*)(num * 4 + num5), num4);
				}
				*(int*)((nint)e + 8) = *(int*)((nint)e + 8) - nCount;
				return;
			}
		}
		Module1.AfxThrowInvalidArgException();
	}

	/// <summary>
	/// Same count handling as SerializeVariableArray, but the resize goes through czu and the
	/// element pass through WriteForceElements.
	/// </summary>
	internal unsafe static void SerializeForceArray(ForceArray* e, CArchive* i)
	{
		if ((*(int*)((nint)i + 24) & 1) == 0)
		{
			Module1.fgj(i, (uint)(*(int*)((nint)e + 8)));
		}
		else
		{
			uint num = Module1.fgi(i);
			Module1.czu(e, (int)num, -1);
		}
		Module1.WriteForceElements(i, (forceValue**)(*(int*)((nint)e + 4)), *(int*)((nint)e + 8));
	}

	/// <summary>
	/// A null element pointer is rejected only when nCount is non-zero. Bit 0 of the archive word
	/// at offset 24 picks which direction runs.
	/// </summary>
	internal unsafe static void WriteVariableElements(CArchive* ar, variableValue** pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint num = (uint)nCount;
			variableValue** ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num2;
					// Chunks are capped at 536870911 elements because 536870911 * 4 = 2147483644
					// is the largest multiple of 4 that still fits in a signed 32-bit byte count.
					if (num < 536870911U)
					{
						num2 = num;
					}
					else
					{
						num2 = 536870911U;
					}
					Module1.fgg(ar, (void*)ptr, num2 * 4U);
					num -= num2;
					ptr = (variableValue**)((int)(num2 * 4U) + (nint)ptr);
				}
				while (num > 0U);
			}
		}
		else
		{
			uint num3 = (uint)nCount;
			variableValue** ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num4;
					if (num3 < 536870911U)
					{
						num4 = num3;
					}
					else
					{
						num4 = 536870911U;
					}
					uint num5 = num4 * 4U;
					// In this direction every chunk must transfer exactly num5 bytes; a short
					// count throws an archive exception with code 3 and stops the loop.
					if (Module1.fgf(ar, (void*)ptr, num5) != num5)
					{
						Module1.AfxThrowArchiveException(3, null);
						return;
					}
					num3 -= num4;
					ptr = (variableValue**)((int)(num4 * 4U) + (nint)ptr);
				}
				while (num3 > 0U);
			}
		}
	}

	/// <summary>
	/// Same chunked pass as WriteVariableElements, applied to plain uint elements.
	/// </summary>
	internal unsafe static void WriteUIntElements(CArchive* ar, uint* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint num = (uint)nCount;
			uint* ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num2;
					if (num < 536870911U)
					{
						num2 = num;
					}
					else
					{
						num2 = 536870911U;
					}
					Module1.fgg(ar, (void*)ptr, num2 * 4U);
					num -= num2;
					ptr = (uint*)((int)(num2 * 4U) + (nint)ptr);
				}
				while (num > 0U);
			}
		}
		else
		{
			uint num3 = (uint)nCount;
			uint* ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num4;
					if (num3 < 536870911U)
					{
						num4 = num3;
					}
					else
					{
						num4 = 536870911U;
					}
					uint num5 = num4 * 4U;
					if (Module1.fgf(ar, (void*)ptr, num5) != num5)
					{
						Module1.AfxThrowArchiveException(3, null);
						return;
					}
					num3 -= num4;
					ptr = (uint*)((int)(num4 * 4U) + (nint)ptr);
				}
				while (num3 > 0U);
			}
		}
	}

	/// <summary>
	/// Same chunked pass as WriteVariableElements, applied to forceValue pointers.
	/// </summary>
	internal unsafe static void WriteForceElements(CArchive* ar, forceValue** pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint num = (uint)nCount;
			forceValue** ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num2;
					if (num < 536870911U)
					{
						num2 = num;
					}
					else
					{
						num2 = 536870911U;
					}
					Module1.fgg(ar, (void*)ptr, num2 * 4U);
					num -= num2;
					ptr = (forceValue**)((int)(num2 * 4U) + (nint)ptr);
				}
				while (num > 0U);
			}
		}
		else
		{
			uint num3 = (uint)nCount;
			forceValue** ptr = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint num4;
					if (num3 < 536870911U)
					{
						num4 = num3;
					}
					else
					{
						num4 = 536870911U;
					}
					uint num5 = num4 * 4U;
					if (Module1.fgf(ar, (void*)ptr, num5) != num5)
					{
						Module1.AfxThrowArchiveException(3, null);
						return;
					}
					num3 -= num4;
					ptr = (forceValue**)((int)(num4 * 4U) + (nint)ptr);
				}
				while (num3 > 0U);
			}
		}
	}

	internal unsafe static void DestroyAssocEntryValue(Associations.CAssoc* e)
	{
		Module1.fdj((NativeString*)((nint)e + 4));
	}

	/// <summary>
	/// Result codes 0 and 80 return normally. Code 12 raises a memory exception, and every other
	/// code raises an invalid-argument exception.
	/// </summary>
	internal unsafe static void CopyMemorySafe(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		int num = memcpy_s(_S1, _S1max, _S2, _N);
		switch (num)
		{
		case 0:
		case 80:
			return;
		case 12:
			Module1.AfxThrowMemoryException();
			Module1.AfxThrowInvalidArgException();
			break;
		case 22:
		case 34:
			Module1.AfxThrowInvalidArgException();
			break;
		}
		Module1.AfxThrowInvalidArgException();
	}

	/// <summary>
	/// Same result-code mapping as CopyMemorySafe, but built on memmove_s so the source and
	/// destination may overlap, as RemoveForceRange needs.
	/// </summary>
	internal unsafe static void MoveMemorySafe(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		int num = memmove_s(_S1, _S1max, _S2, _N);
		switch (num)
		{
		case 0:
		case 80:
			return;
		case 12:
			Module1.AfxThrowMemoryException();
			Module1.AfxThrowInvalidArgException();
			break;
		case 22:
		case 34:
			Module1.AfxThrowInvalidArgException();
			break;
		}
		Module1.AfxThrowInvalidArgException();
	}

	internal unsafe static void OnListCtrlDestroy(COnlSelectFunctInstListCtrl* e)
	{
		Module1.fgs((CListCtrl*)e);
	}

	/// <summary>
	/// Reads the owning dialog from offset 84 and sends message 4108 with wParam uint.MaxValue and
	/// lParam 2 to the window at dialog offset 152. The result is stored at dialog offset 208, and
	/// the dialog is notified through ffl with 1 only when the result is not -1.
	/// </summary>
	internal unsafe static void OnListCtrlLButtonUp(COnlSelectFunctInstListCtrl* e, uint nFlags, CPoint point)
	{
		COnlSelectFunctInstDlg* ptr = (COnlSelectFunctInstDlg*)(*(int*)((nint)e + 84));
		int num = Module1.SendMessageA((HWND__*)(*(int*)((nint)ptr + 152)), 4108U, uint.MaxValue, 2);
		*(int*)((nint)ptr + 208) = num;
		if (num != -1)
		{
			Module1.ffl((CDialog*)(*(int*)((nint)e + 84)), 1);
		}
		Module1.ffb((CWnd*)e);
	}

	internal unsafe static CRuntimeClass* GetListCtrlRuntimeClass()
	{
		return Module1.fey();
	}

	/// <summary>
	/// Refreshes the index at offset 208 with the same message as the list control's button-up
	/// handler before calling fgr.
	/// </summary>
	internal unsafe static void OnSelectFunctInstActivate(COnlSelectFunctInstDlg* e)
	{
		HWND__* ptr = (HWND__*)(*(int*)((nint)e + 152));
		*(int*)((nint)e + 208) = Module1.SendMessageA(ptr, 4108U, uint.MaxValue, 2);
		Module1.fgr((CDialog*)e);
	}

	/// <summary>
	/// Sets the stored index to -1 before calling ffo, so the dialog leaves with no index recorded.
	/// </summary>
	internal unsafe static void OnSelectFunctInstReset(COnlSelectFunctInstDlg* e)
	{
		*(int*)((nint)e + 208) = -1;
		Module1.ffo((CDialog*)e);
	}

	internal unsafe static void DoSelectFunctInstDataExchange(COnlSelectFunctInstDlg* e, CDataExchange* pDX)
	{
		Module1.DDX_Control(pDX, 2197, (CWnd*)((nint)e + 120));
	}

	/// <summary>
	/// cx is truncated to 16 bits before it is sent: 70000 becomes 4464 and -1 becomes 65535.
	/// </summary>
	internal unsafe static int SetListColumnWidth(CListCtrl* e, int nCol, int cx)
	{
		return Module1.SendMessageA((HWND__*)(*(int*)((nint)e + 32)), 4126U, (uint)nCol, unchecked((ushort)cx));
	}

	internal unsafe static int SetListItemText(CListCtrl* e, int nItem, sbyte* lpszItem)
	{
		return Module1.dap(e, 1U, nItem, lpszItem, 0U, 0U, 0, 0);
	}

	internal unsafe static CRuntimeClass* GetUploadDlgRuntimeClass()
	{
		return Module1.fey();
	}

	internal unsafe static void DoUploadDataExchange(COnlUploadDlg* e, CDataExchange* pDX)
	{
	}

	internal unsafe static AFX_MSGMAP* GetUploadDlgMessageMap(COnlUploadDlg* e)
	{
		return Module1.day();
	}

	internal unsafe static void OnUploadDlgInit(COnlUploadDlg* e)
	{
		Module1.ffl((CDialog*)e, 2143);
	}

	/// <summary>
	/// A kind of -1 at offset 12 short-circuits to false without calling dbs.
	/// </summary>
	internal unsafe static bool IsValueValid(COnlValue* e)
	{
		bool flag = false;
		if (-1 != *(int*)((nint)e + 12))
		{
			flag = Module1.dbs(e);
		}
		return flag;
	}

	internal unsafe static void DisposeSlotHolder(SlotHolder* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	internal unsafe static void DisposeSlotList(SlotList* e)
	{
		Module1.delete((void*)(*(int*)e));
	}

	/// <summary>
	/// Same mutual-pointer setup as CreateListHolder.
	/// </summary>
	internal unsafe static SlotHolder* CreateSlotHolder(SlotHolder* e, CppCopyCursor* _Al)
	{
		void* ptr = Module1.@new(4U);
		std._Aux_cont* ptr2;
		std._Aux_cont* ptr3 = (std._Aux_cont*)ptr;
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				*(int*)ptr = (int)e;
				ptr2 = (std._Aux_cont*)ptr;
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr3, (void*)ptr);
			}
		}
		*(int*)e = (int)ptr2;
		return e;
	}

	internal unsafe static void DestroyVectorNode(VectorContainer* e, std.fz._Node* _Ptr, uint __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive ints and returns the address one past the last one
	/// written; a count of 0 writes nothing and returns _Ptr.
	/// </summary>
	internal unsafe static int* CopyIntElements(IntVector* e, int* _Ptr, uint _Count, int* _Val)
	{
		int* ptr = _Ptr;
		for (uint num2 = _Count; num2 > 0U; num2 -= 1U)
		{
			*ptr = *_Val;
			ptr = ptr + 1;
		}
		return (int*)((int)(_Count * 4U) + (nint)_Ptr);
	}

	internal unsafe static void DestroyIntVectorNode(CppCopyTicket* e, int* _Ptr, uint __unnamed001)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Copies [_First, _Last) to start at _Ptr and returns the end of the copied range. For 3 ints,
	/// 12 bytes move and _Ptr + 12 is returned. The destination size passed to memmove_s equals the
	/// byte count, so exactly that many bytes are written.
	/// </summary>
	internal unsafe static int* MoveIntRangeBack(IntVector* e, int* _First, int* _Last, int* _Ptr)
	{
		int num = (int)((nint)_Last - (nint)_First >> 2);
		int num2 = num * 4;
		int* result = (int*)((nint)_Ptr + num2);
		if (num > 0)
		{
			Module1.memmove_s(_Ptr, (uint)num2, _First, (uint)num2);
		}
		return result;
	}

	/// <summary>
	/// Places [_First, _Last) so that it ends at _Dest and returns its new start. For 3 ints the
	/// copy lands at _Dest - 12, which is the address returned.
	/// </summary>
	internal unsafe static int* MoveIntRangeForward(int* _First, int* _Last, int* _Dest)
	{
		int num = (int)((nint)_Last - (nint)_First >> 2);
		int num2 = num * 4;
		int* ptr = (int*)((nint)_Dest - num2);
		int num3 = num2;
		if (num > 0)
		{
			Module1.memmove_s(ptr, (uint)num3, _First, (uint)num2);
		}
		return ptr;
	}

	/// <summary>
	/// The dictionary is reached through the GCHandle stored at offset 32. The keys are copied into
	/// a new list on each call and indexed in the dictionary's enumeration order. An index at or
	/// past the key count yields the empty string.
	/// </summary>
	internal unsafe static string GetDataTypeNameAt(CUtlDataType_ENUM* e, int index)
	{
		string text = string.Empty;
		if (index < ((Dictionary<string, object>)((GCHandle)new IntPtr(*(int*)((nint)e + 32))).Target).Keys.Count)
		{
			text = new List<string>(((Dictionary<string, object>)((GCHandle)new IntPtr(*(int*)((nint)e + 32))).Target).Keys)[index];
		}
		return text;
	}

	/// <summary>
	/// Each NotSupported method ignores its arguments and returns the same constant -2147467263.
	/// </summary>
	internal unsafe static int NotSupportedLoad(COnlValuesBase* e, COnlResource* pOnlResource)
	{
		return -2147467263;
	}

	internal unsafe static int NotSupportedAddVariable(COnlValuesBase* e, SOURCELABEL* ptrVariable, sbyte* pszInstancePath, uint ulDataTypeHandle, int zDataTypeKind, uint ulLength, byte byBlockTypeHandle, NativeString* sAddress, COnlValue** pOnlValue, ushort nImplicitAddress, int bBreakPointSet)
	{
		return -2147467263;
	}

	internal unsafe static int NotSupportedSetValue(COnlValuesBase* e, COnlValue* pOnlValue)
	{
		return -2147467263;
	}

	/// <summary>
	/// Requires both bits 256 and 512 of the word at offset 452: 768 gives true, while 256 alone
	/// gives false.
	/// </summary>
	internal unsafe static bool IsResourceFlagSet(COnlResource* e)
	{
		uint num = (uint)(*(int*)((nint)e + 452));
		bool result = false;
		if ((num & 256U) != 0U && (num & 512U) != 0U)
		{
			result = true;
		}
		return result;
	}

	internal unsafe static int GetValueKind(COnlValue* e)
	{
		return *(int*)((nint)e + 12);
	}

	/// <summary>
	/// Reads the word at offset 128 while holding the critical section at offset 80, so the read is
	/// serialized with other code entering that section.
	/// </summary>
	internal unsafe static int GetLockedValueState(COnlValue* e)
	{
		COnlValue* ptr = (COnlValue*)((nint)e + 80);
		Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		int result = *(int*)((nint)e + 128);
		Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		return result;
	}

	/// <summary>
	/// Writes the fields in a fixed order: int at 4, string at 8, uint at 16, uint at 20, int at
	/// 24, uint at 44, byte at 32, string at 52 and ushort at 56. Any reader must use this same
	/// order, including 44 coming before 32. BinaryWriter writes each string with a length prefix.
	/// </summary>
	internal unsafe static void WriteValueBinary(COnlValue* e, BinaryWriter binaryWriter)
	{
		binaryWriter.Write(*(int*)((nint)e + 4));
		string value = new string(Module1.fdi((StringPointer*)((nint)e + 8)));
		binaryWriter.Write(value);
		binaryWriter.Write((uint)(*(int*)((nint)e + 16)));
		binaryWriter.Write((uint)(*(int*)((nint)e + 20)));
		binaryWriter.Write(*(int*)((nint)e + 24));
		binaryWriter.Write((uint)(*(int*)((nint)e + 44)));
		binaryWriter.Write(*(byte*)((nint)e + 32));
		string value2 = new string(Module1.fdi((StringPointer*)((nint)e + 52)));
		binaryWriter.Write(value2);
		binaryWriter.Write(*(ushort*)((nint)e + 56));
	}
}
