/*
 * Provides raw-offset helpers for the NetVar property dialog and publisher page, along with the
 * tree, iterator and vector routines they use. Tree nodes link through fields at +0 and +8 and
 * carry a stop byte at +29. Iterators pair a container word at +0 with a position at +4, and
 * vectors keep begin, end and capacity at +12, +16 and +20. The dialog handlers share fixed
 * regions of the dialog object: a scratch buffer at +140, name, comment and type buffers at +396,
 * +428 and +556, and a flag byte at +620 that MarkDirty sets and OnListNotifyFilter reads. Info
 * records are 96 bytes, copied field by field and serialized in bounded chunks.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Frees a chain of tree nodes starting at _Rootnode. It recurses down the link at +8 and loops
    /// along the link at +0, so stack depth grows only with the +8 chains. Each node's value at +12
    /// goes through epz before the node is deleted. Both the first check and the loop stop at a
    /// node whose byte at +29 is non-zero, and that node is never freed.
    /// </summary>
    internal static unsafe void EraseTree(std.TreeHead* tree, std.db._Node* _Rootnode)
    {
        std.db._Node* node = _Rootnode;
        if (*((sbyte*)((nint)_Rootnode + 29)) == 0)
        {
            do
            {
                EraseTree(tree, *((std.db._Node**)((nint)node + 8)));
                // The next node is read before _Rootnode is deleted, because the link would not be
                // readable after the delete.
                node = (std.db._Node*)(*(int*)node);
                epz((std.ValueAllocator*)((nint)_Rootnode + 12));
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*((sbyte*)((nint)node + 29)) == 0);
        }
    }

    /// <summary>
    /// Both iterators must carry the same non-zero container word at +0, or
    /// _invalid_parameter_noinfo is called. The result is true when the position words at +4 match.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.TreeHead.const_iterator* left, std.TreeHead.const_iterator* _Right)
    {
        uint container = (uint)(*(int*)left);
        int hasContainer;
        if (container == 0u)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if ((byte)hasContainer == 0 || (byte)((int)container == *((int*)_Right) ? 1 : 0) == 0)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)(*((int*)((nint)left + 4)) == *((int*)((nint)_Right + 4)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Makes the same container check as IteratorEquals and returns the negation of its position
    /// comparison.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorNotEquals(std.TreeHead.const_iterator* left, std.TreeHead.const_iterator* _Right)
    {
        uint container = (uint)(*(int*)left);
        int hasContainer;
        if (container == 0u)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if ((byte)hasContainer == 0 || (byte)((int)container == *((int*)_Right) ? 1 : 0) == 0)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)((byte)(*((int*)((nint)left + 4)) == *((int*)((nint)_Right + 4)) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Reads a pointer stored at tree+24 and returns the address 4 bytes past it, so the caller can
    /// read or overwrite the link kept there.
    /// </summary>
    internal static unsafe std.db._Node** GetHeadLinkRef(std.TreeHead* tree)
    {
        return (std.db._Node**)(*((int*)((nint)tree + 24)) + 4);
    }

    /// <summary>
    /// The colour byte at +28 sits next to the stop byte at +29 that EraseTree tests.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorPtr(std.db._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 28);
    }

    /// <summary>
    /// Runs the same epz call on the value at +12 that EraseTree makes before each delete.
    /// </summary>
    internal static unsafe void DestroyNodeValue(std.NodeAllocator* allocator, std.db._Node* _Ptr)
    {
        epz((std.ValueAllocator*)((nint)_Ptr + 12));
    }

    internal static unsafe sbyte* GetNodeIsNilPtr(std.db._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 29);
    }

    internal static unsafe std.db._Node** GetParentLink(std.db._Node* _Pnode)
    {
        return (std.db._Node**)_Pnode;
    }

    internal static unsafe std.db._Node** GetLeftLink(std.db._Node* _Pnode)
    {
        return (std.db._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std.db._Node** GetRightLink(std.db._Node* _Pnode)
    {
        return (std.db._Node**)((nint)_Pnode + 8);
    }

    internal static unsafe void DeallocateNode(std.NodeAllocator* allocator, std.db._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// True exactly when the 32-bit count at +28 is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmptyNetVarData(CNetVarData* data)
    {
        int isEmpty;
        if ((byte)(*((int*)((nint)data + 28)) == 0 ? 1 : 0) == 0)
        {
            isEmpty = 0;
        }
        else
        {
            isEmpty = 1;
        }
        return isEmpty != 0;
    }

    /// <summary>
    /// Chooses one of two count-and-source pairs, each laid out with the count 28 bytes after the
    /// source: +84 and +56 when isPublisher is set, otherwise +116 and +88. A zero count returns
    /// false without calling eri, and mapTasks is left as it was.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CollectTasks(CNetVarData* data, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isPublisher, std.TaskMap* mapTasks)
    {
        if (isPublisher)
        {
            if ((byte)(*((int*)((nint)data + 84)) == 0 ? 1 : 0) != 0)
            {
                return false;
            }

            eri((std.o*)mapTasks, (std.o*)((nint)data + 56));
            return true;
        }

        if ((byte)(*((int*)((nint)data + 116)) == 0 ? 1 : 0) != 0)
        {
            return false;
        }

        eri((std.o*)mapTasks, (std.o*)((nint)data + 88));
        return true;
    }

    /// <summary>
    /// Builds an iterator at the range's first element (+12). result is zeroed first. The range's
    /// own first-to-last order (+12 not past +16) is checked before the container word and position
    /// are copied in.
    /// </summary>
    internal static unsafe std.ForwardIterator* MakeBeginIterator(std.IterRange* range, std.ForwardIterator* result)
    {
        NetVarSpace.StElemType* first = *((NetVarSpace.StElemType**)((nint)range + 12));
        *((int*)result) = 0;
        if (!((nuint)(nint)first <= (uint)(*((int*)((nint)range + 16)))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)range);
        *((int*)((nint)result + 4)) = (int)first;
        return result;
    }

    /// <summary>
    /// Despite its name, this returns true when the positions at +4 differ, after the same
    /// container check the other comparators make.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ListIteratorEquals(std.ListIterator* left, std.ListIterator* _Right)
    {
        uint container = (uint)(*(int*)left);
        int hasContainer;
        if (container == 0u)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if ((byte)hasContainer == 0 || (byte)((int)container == *((int*)_Right) ? 1 : 0) == 0)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)((byte)(*((int*)((nint)left + 4)) == *((int*)((nint)_Right + 4)) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Clears begin, end and capacity first, so a zero request returns false and leaves an empty
    /// vector. Capacities above 1073741823 go to eso, because 1073741823 * 4 is the largest slot
    /// count whose byte size fits in 32 bits. For a capacity of 10, begin and end both point at the
    /// new storage and capacity is storage + 40 bytes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveElements(std.ElementVector* vector, uint _Capacity)
    {
        *((int*)((nint)vector + 12)) = 0;
        *((int*)((nint)vector + 16)) = 0;
        *((int*)((nint)vector + 20)) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (_Capacity > 1073741823u)
        {
            eso();
        }
        ATL.NativeString* storage = esp((std.NativeEntry*)((nint)vector + 8), _Capacity);
        *((ATL.NativeString**)((nint)vector + 12)) = storage;
        *((ATL.NativeString**)((nint)vector + 16)) = storage;
        *((int*)((nint)vector + 20)) = (int)((int)_Capacity * 4 + (nint)storage);
        return true;
    }

    /// <summary>
    /// Works like MakeBeginIterator but yields a list iterator. The position is the range's first
    /// pointer (+12).
    /// </summary>
    internal static unsafe std.ListIterator* MakeBeginListIterator(std.IterRange* range, std.ListIterator* result)
    {
        NetVarSpace.StElemType* first = *((NetVarSpace.StElemType**)((nint)range + 12));
        *((int*)result) = 0;
        if (!((nuint)(nint)first <= (uint)(*((int*)((nint)range + 16)))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)range);
        *((int*)((nint)result + 4)) = (int)first;
        return result;
    }

    /// <summary>
    /// The end iterator takes the pointer at +16 and checks that the begin at +12 does not come
    /// after it.
    /// </summary>
    internal static unsafe std.ListIterator* MakeEndListIterator(std.IterRange* range, std.ListIterator* result)
    {
        NetVarSpace.StElemType* last = *((NetVarSpace.StElemType**)((nint)range + 16));
        *((int*)result) = 0;
        if (!(*((uint*)((nint)range + 12)) <= (nuint)(nint)last))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)range);
        *((int*)((nint)result + 4)) = (int)last;
        return result;
    }

    /// <summary>
    /// The begin and end vector iterators read the same +12 and +16 fields as ReserveElements
    /// writes, and copy the vector's word at +0 as the container.
    /// </summary>
    internal static unsafe std.VectorIterator* MakeBeginVectorIterator(std.ElementVector* vector, std.VectorIterator* result)
    {
        ATL.NativeString* first = *((ATL.NativeString**)((nint)vector + 12));
        *((int*)result) = 0;
        if (!((nuint)(nint)first <= (uint)(*((int*)((nint)vector + 16)))))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)vector);
        *((int*)((nint)result + 4)) = (int)first;
        return result;
    }

    internal static unsafe std.VectorIterator* MakeEndVectorIterator(std.ElementVector* vector, std.VectorIterator* result)
    {
        ATL.NativeString* last = *((ATL.NativeString**)((nint)vector + 16));
        *((int*)result) = 0;
        if (!(*((uint*)((nint)vector + 12)) <= (nuint)(nint)last))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)vector);
        *((int*)((nint)result + 4)) = (int)last;
        return result;
    }

    /// <summary>
    /// Copies 4-byte slots from the end toward the front. The source pointer plus (Dest - Last)
    /// gives each target, so the last source slot lands just below _Dest. Example: First 0x100,
    /// Last 0x10C, Dest 0x200 copies 0x108→0x1FC, 0x104→0x1F8 and 0x100→0x1F4, and returns 0x1F4.
    /// The byte span is rounded down to whole slots before the result is computed.
    /// </summary>
    internal static unsafe ATL.NativeString* CopyBackwardSlots(ATL.NativeString* _First, ATL.NativeString* _Last, ATL.NativeString* _Dest)
    {
        ATL.NativeString* current;
        ATL.NativeString* offset;
        ATL.NativeString* result = (ATL.NativeString*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
        current = _Last;
        if ((nint)_First != (nint)_Last)
        {
            offset = (ATL.NativeString*)((nint)_Dest - (nint)_Last);
            do
            {
                current = (ATL.NativeString*)((nint)current - 4);
                fdk((ATL.NativeString*)((nint)offset + (nint)current), current);
            }
            while ((nint)current != (nint)_First);
        }
        return result;
    }

    /// <summary>
    /// Each element is 16 bytes, made of four 4-byte slots. Each slot is filled from the matching
    /// slot of _Val through fdk. The span from _First to _Last must be a multiple of 16, because
    /// the loop stops only on exact equality.
    /// </summary>
    internal static unsafe void FillUninitializedSlots(NetVarSpace.StElemType* _First, NetVarSpace.StElemType* _Last, NetVarSpace.StElemType* _Val)
    {
        if ((nint)_First != (nint)_Last)
        {
            NetVarSpace.StElemType* fourth;
            NetVarSpace.StElemType* third;
            NetVarSpace.StElemType* second = (NetVarSpace.StElemType*)((nint)_Val + 4);
            third = (NetVarSpace.StElemType*)((nint)_Val + 8);
            fourth = (NetVarSpace.StElemType*)((nint)_Val + 12);
            do
            {
                fdk((ATL.NativeString*)_First, (ATL.NativeString*)_Val);
                fdk((ATL.NativeString*)((nint)_First + 4), (ATL.NativeString*)second);
                fdk((ATL.NativeString*)((nint)_First + 8), (ATL.NativeString*)third);
                fdk((ATL.NativeString*)((nint)_First + 12), (ATL.NativeString*)fourth);
                _First = (NetVarSpace.StElemType*)((nint)_First + 16);
            }
            while ((nint)_First != (nint)_Last);
        }
    }

    /// <summary>
    /// The constructed flag is set only after fdg returns. If fdg throws, the finally block runs
    /// delete(_Ptr, place) on the storage. A null _Ptr skips fdg and still counts as constructed.
    /// </summary>
    internal static unsafe void ConstructSlotAt(std.NativeEntry* entry, ATL.NativeString* _Ptr, ATL.NativeString* _Val)
    {
        void* place = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                fdg(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, place);
            }
        }
    }

    /// <summary>
    /// Follows the same try/finally pattern as ConstructSlotAt, with esx building a whole element
    /// instead of a single slot.
    /// </summary>
    internal static unsafe void ConstructElementAt(std.NativeTraits* traits, NetVarSpace.StElemType* _Ptr, NetVarSpace.StElemType* _Val)
    {
        void* place = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                esx(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, place);
            }
        }
    }

    /// <summary>
    /// Copies 16-byte elements forward, one 4-byte slot at a time through fdk. It returns the
    /// destination position just past the last element written, and _Dest unchanged for an empty
    /// range.
    /// </summary>
    internal static unsafe NetVarSpace.StElemType* UninitializedCopyElements(NetVarSpace.StElemType* _First, NetVarSpace.StElemType* _Last, NetVarSpace.StElemType* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCategory)
    {
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                fdk((ATL.NativeString*)_Dest, (ATL.NativeString*)_First);
                fdk((ATL.NativeString*)((nint)_Dest + 4), (ATL.NativeString*)((nint)_First + 4));
                fdk((ATL.NativeString*)((nint)_Dest + 8), (ATL.NativeString*)((nint)_First + 8));
                fdk((ATL.NativeString*)((nint)_Dest + 12), (ATL.NativeString*)((nint)_First + 12));
                _Dest = (NetVarSpace.StElemType*)((nint)_Dest + 16);
                _First = (NetVarSpace.StElemType*)((nint)_First + 16);
            }
            while ((nint)_First != (nint)_Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Walks both ranges backward from their ends, so each source element is read before any
    /// earlier destination slot is written. It returns the lowest destination address written, or
    /// the original _Dest when the range is empty.
    /// </summary>
    internal static unsafe NetVarSpace.StElemType* UninitializedCopyBackwardElements(NetVarSpace.StElemType* _First, NetVarSpace.StElemType* _Last, NetVarSpace.StElemType* _Dest, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeCategory)
    {
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                _Last = (NetVarSpace.StElemType*)((nint)_Last - 16);
                _Dest = (NetVarSpace.StElemType*)((nint)_Dest - 16);
                fdk((ATL.NativeString*)_Dest, (ATL.NativeString*)_Last);
                fdk((ATL.NativeString*)((nint)_Dest + 4), (ATL.NativeString*)((nint)_Last + 4));
                fdk((ATL.NativeString*)((nint)_Dest + 8), (ATL.NativeString*)((nint)_Last + 8));
                fdk((ATL.NativeString*)((nint)_Dest + 12), (ATL.NativeString*)((nint)_Last + 12));
            }
            while ((nint)_Last != (nint)_First);
        }
        return _Dest;
    }

    /// <summary>
    /// The forward counterpart of CopySlots' backward twin: slot i of the source goes to _Dest +
    /// 4*i. It returns _Dest plus the whole-slot byte span, so three slots from _Dest 0x200 return
    /// 0x20C.
    /// </summary>
    internal static unsafe ATL.NativeString* CopySlots(ATL.NativeString* _First, ATL.NativeString* _Last, ATL.NativeString* _Dest)
    {
        ATL.NativeString* current;
        ATL.NativeString* offset;
        ATL.NativeString* result = (ATL.NativeString*)(((nint)_Last - (nint)_First >> 2) * 4 + (nint)_Dest);
        current = _First;
        if ((nint)_First != (nint)_Last)
        {
            offset = (ATL.NativeString*)((nint)_Dest - (nint)_First);
            do
            {
                fdk((ATL.NativeString*)((nint)offset + (nint)current), current);
                current = (ATL.NativeString*)((nint)current + 4);
            }
            while ((nint)current != (nint)_Last);
        }
        return result;
    }

    /// <summary>
    /// The result is true when fej returns non-zero for str1 and the value fdi produces from str2.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringEquals(ATL.NativeString* str1, ATL.NativeString* str2)
    {
        int result;
        if (fej(str1, fdi((ATL.StringPointer*)str2)) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Works like MakeEndVectorIterator, but for a vector whose elements are 28-byte buffers.
    /// </summary>
    internal static unsafe std.ElementRange* MakeEndElementIterator(std.ElementVectorBase* vector, std.ElementRange* result)
    {
        std.NativeBuffer* last = *((std.NativeBuffer**)((nint)vector + 16));
        *((int*)result) = 0;
        if (!(*((uint*)((nint)vector + 12)) <= (nuint)(nint)last))
        {
            _invalid_parameter_noinfo();
        }
        *((int*)result) = *((int*)vector);
        *((int*)((nint)result + 4)) = (int)last;
        return result;
    }

    /// <summary>
    /// Returns true when the positions differ, after the shared container check.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ElementRangeEquals(std.IterBase* left, std.IterBase* _Right)
    {
        uint container = (uint)(*(int*)left);
        int hasContainer;
        if (container == 0u)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if ((byte)hasContainer == 0 || (byte)((int)container == *((int*)_Right) ? 1 : 0) == 0)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)((byte)(*((int*)((nint)left + 4)) == *((int*)((nint)_Right + 4)) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Parameter order differs from storage order: the small path goes to +8 and the name to +12.
    /// </summary>
    internal static unsafe void SetResourcePaths(CEclrNetVarsCommon* common, ATL.NativeString* psResPath, ATL.NativeString* psResName, ATL.NativeString* psResSmallPath)
    {
        fdk((ATL.NativeString*)((nint)common + 4), psResPath);
        fdk((ATL.NativeString*)((nint)common + 8), psResSmallPath);
        fdk((ATL.NativeString*)((nint)common + 12), psResName);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TryGetTasks(CEclrNetVarsCommon* common, std.TaskList* pmTasks)
    {
        if (!(0 == (nint)pmTasks) && (byte)(*((int*)((nint)common + 48)) == 0 ? 1 : 0) == 0)
        {
            evo((std.TaskVector*)pmTasks, (std.TaskVector*)((nint)common + 20));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Binds ten dialog control IDs to member control objects spaced 84 bytes apart. The later code
    /// reads the controls at +1260, +1344 and +1428 through a window handle held 32 bytes into each
    /// of them.
    /// </summary>
    internal static unsafe void DoNetVarDataExchange(EclrTefNetVarDlgProp* dialog, CDataExchange* pDX)
    {
        DDX_Control(pDX, 2260, (CWnd*)((nint)dialog + 672));
        DDX_Control(pDX, 2253, (CWnd*)((nint)dialog + 756));
        DDX_Control(pDX, 2252, (CWnd*)((nint)dialog + 840));
        DDX_Control(pDX, 2261, (CWnd*)((nint)dialog + 924));
        DDX_Control(pDX, 2247, (CWnd*)((nint)dialog + 1008));
        DDX_Control(pDX, 2262, (CWnd*)((nint)dialog + 1092));
        DDX_Control(pDX, 2246, (CWnd*)((nint)dialog + 1176));
        DDX_Control(pDX, 2249, (CWnd*)((nint)dialog + 1260));
        DDX_Control(pDX, 2248, (CWnd*)((nint)dialog + 1344));
        DDX_Control(pDX, 2251, (CWnd*)((nint)dialog + 1428));
    }

    internal static unsafe AFX_MSGMAP* GetDlgMessageMap(EclrTefNetVarDlgProp* dialog)
    {
        return evz();
    }

    /// <summary>
    /// Passes the value 2 to ffl for the dialog.
    /// </summary>
    internal static unsafe void OnCloseDialog(EclrTefNetVarDlgProp* dialog)
    {
        ffl((CDialog*)dialog, 2);
    }

    /// <summary>
    /// Calls ffb first, and only then applies the stored minimum size. A stored width of zero at
    /// +132 turns off both limits, including the height. Example: stored 400x300 with incoming
    /// values 200 and 250 at +24 and +28 raises them to 400 and 300. Larger incoming values are
    /// kept.
    /// </summary>
    internal static unsafe void OnGetMinMaxInfo(EclrTefNetVarDlgProp* dialog, tagMINMAXINFO* lpMMI)
    {
        if (lpMMI != null)
        {
            ffb((CWnd*)dialog);
            if (*((int*)((nint)dialog + 132)) != 0)
            {
                int minWidth;
                int minHeight = *((int*)((nint)dialog + 136));
                if (*((int*)((nint)lpMMI + 28)) < minHeight)
                {
                    *((int*)((nint)lpMMI + 28)) = minHeight;
                }
                minWidth = *((int*)((nint)dialog + 132));
                if (*((int*)((nint)lpMMI + 24)) < minWidth)
                {
                    *((int*)((nint)lpMMI + 24)) = minWidth;
                }
            }
        }
    }

    /// <summary>
    /// The result starts at 0 and becomes 1 only when four things hold: byte +620 is set
    /// (MarkDirty), bit 8 of the field at +28 is set, byte +622 is clear, and the old state at +24
    /// is exactly 4096 or 8192.
    /// </summary>
    internal static unsafe void OnListNotifyFilter(EclrTefNetVarDlgProp* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        *((int*)pResult) = 0;
        if (*((byte*)((nint)dialog + 620)) != 0 && (*((int*)((nint)pNMHDR + 28)) & 8) != 0 && *((byte*)((nint)dialog + 622)) == 0)
        {
            uint oldState = (uint)(*((int*)((nint)pNMHDR + 24)));
            if (oldState == 4096u || oldState == 8192u)
            {
                *((int*)pResult) = 1;
            }
        }
    }

    /// <summary>
    /// Moves the rectangle at +28..+40 without resizing it, so it starts inside the screen extent.
    /// Metrics 78 and 79 are tried first, with 0 and 1 as the fallback when either of them is zero.
    /// </summary>
    internal static unsafe void ClampWindowPlacement(EclrTefNetVarDlgProp* dialog, tagWINDOWPLACEMENT* wp)
    {
        int screenHeight;
        int screenWidth = GetSystemMetrics(78);
        screenHeight = GetSystemMetrics(79);
        if (screenWidth == 0 || screenHeight == 0)
        {
            screenWidth = GetSystemMetrics(0);
            screenHeight = GetSystemMetrics(1);
        }
        int bottom, top, right;
        int left = *((int*)((nint)wp + 28));
        int overflowY, shiftY, overflowX;
        // Example: left -20, right 300 shifts both by 20, giving left 0 and right 320.
        if (left < 0)
        {
            int shiftX = -left;
            *((int*)((nint)wp + 28)) = left + shiftX;
            *((int*)((nint)wp + 36)) = *((int*)((nint)wp + 36)) + shiftX;
        }
        right = *((int*)((nint)wp + 36));
        // Example: width 1920, right 2000 gives overflowX 80, so left and right both move left by
        // 80. Because this runs after the left check, a rectangle wider than the screen ends up
        // with a negative left.
        if (right > screenWidth)
        {
            overflowX = right - screenWidth;
            *((int*)((nint)wp + 28)) = *((int*)((nint)wp + 28)) - overflowX;
            *((int*)((nint)wp + 36)) = right - overflowX;
        }
        top = *((int*)((nint)wp + 32));
        if (top < 0)
        {
            shiftY = -top;
            *((int*)((nint)wp + 32)) = top + shiftY;
            *((int*)((nint)wp + 40)) = *((int*)((nint)wp + 40)) + shiftY;
        }
        bottom = *((int*)((nint)wp + 40));
        if (bottom > screenHeight)
        {
            overflowY = bottom - screenHeight;
            *((int*)((nint)wp + 32)) = *((int*)((nint)wp + 32)) - overflowY;
            *((int*)((nint)wp + 40)) = bottom - overflowY;
        }
    }

    /// <summary>
    /// strncpy does not terminate a copy that fills all 31 bytes, so byte 427 (396 + 31) is zeroed
    /// explicitly. The name buffer is therefore 32 bytes and ends exactly where the comment buffer
    /// begins. A null name leaves the old text in place.
    /// </summary>
    internal static unsafe void SetPropertyName(EclrTefNetVarDlgProp* dialog, sbyte* name)
    {
        if (name != null)
        {
            strncpy((sbyte*)((nint)dialog + 396), name, 31u);
            *((sbyte*)((nint)dialog + 427)) = 0;
        }
    }

    /// <summary>
    /// The comment buffer runs from 428 to 555, 128 bytes, with its terminator forced at 555.
    /// </summary>
    internal static unsafe void SetPropertyComment(EclrTefNetVarDlgProp* dialog, sbyte* comment)
    {
        if (comment != null)
        {
            strncpy((sbyte*)((nint)dialog + 428), comment, 127u);
            *((sbyte*)((nint)dialog + 555)) = 0;
        }
    }

    /// <summary>
    /// The type buffer at 556..587 is the same one SyncSelectionsToFields overwrites from the
    /// second combo box.
    /// </summary>
    internal static unsafe void SetPropertyTypeName(EclrTefNetVarDlgProp* dialog, sbyte* name)
    {
        if (name != null)
        {
            strncpy((sbyte*)((nint)dialog + 556), name, 31u);
            *((sbyte*)((nint)dialog + 587)) = 0;
        }
    }

    /// <summary>
    /// Pulls control contents back into the dialog's fixed buffers. The two edit controls go to the
    /// name and comment buffers with the same 31 and 127 limits the setters use.
    /// </summary>
    internal static unsafe void SyncSelectionsToFields(EclrTefNetVarDlgProp* dialog)
    {
        ffn((CWnd*)((nint)dialog + 924), (sbyte*)((nint)dialog + 396), 31);
        ffn((CWnd*)((nint)dialog + 1008), (sbyte*)((nint)dialog + 428), 127);
        sbyte* typeBuffer;
        sbyte* typeName;
        int selection = SendMessageA(*((HWND__**)((nint)dialog + 1292)), 327u, 0u, 0);
        sbyte* textBuffer, target;
        // The target is emptied before the index check, so an index of -1 leaves an empty string
        // instead of the previous value.
        target = (sbyte*)((nint)dialog + 588);
        *target = 0;
        if (selection != -1)
        {
            // Item text first goes into the shared scratch buffer at +140. It is then copied,
            // limited to 31 characters, into the 32-byte field at 588, with its terminator at 619.
            textBuffer = (sbyte*)((nint)dialog + 140);
            SendMessageA(*((HWND__**)((nint)dialog + 1292)), 328u, (uint)selection, (int)textBuffer);
            strncpy(target, textBuffer, 31u);
            *((sbyte*)((nint)dialog + 619)) = 0;
        }
        int typeSelection = SendMessageA(*((HWND__**)((nint)dialog + 1376)), 327u, 0u, 0);
        // Like the first combo box, but the text lands in the type buffer at 556, replacing
        // whatever SetPropertyTypeName stored there.
        typeName = (sbyte*)((nint)dialog + 556);
        *typeName = 0;
        if (typeSelection != -1)
        {
            typeBuffer = (sbyte*)((nint)dialog + 140);
            SendMessageA(*((HWND__**)((nint)dialog + 1376)), 328u, (uint)typeSelection, (int)typeBuffer);
            strncpy(typeName, typeBuffer, 31u);
            *((sbyte*)((nint)dialog + 587)) = 0;
        }
    }

    /// <summary>
    /// Copies a 96-byte record field by field. The scalars at 0, 1, 4 and 92 are copied directly.
    /// The three 28-byte buffers at 8, 36 and 64 go through fjy instead of a raw byte copy. The
    /// target is returned so assignments can be chained.
    /// </summary>
    internal static unsafe EclrTefNetVarInfo* AssignNetVarInfo(EclrTefNetVarInfo* target, EclrTefNetVarInfo* source)
    {
        *((byte*)target) = *((byte*)source);
        *((byte*)((nint)target + 1)) = *((byte*)((nint)source + 1));
        *((int*)((nint)target + 4)) = *((int*)((nint)source + 4));
        fjy((std.NativeBuffer*)((nint)target + 8), (std.NativeBuffer*)((nint)source + 8));
        fjy((std.NativeBuffer*)((nint)target + 36), (std.NativeBuffer*)((nint)source + 36));
        fjy((std.NativeBuffer*)((nint)target + 64), (std.NativeBuffer*)((nint)source + 64));
        *((byte*)((nint)target + 92)) = *((byte*)((nint)source + 92));
        return target;
    }

    /// <summary>
    /// ResetEditors, ResetSelection and ResetDisplay each make the identical single ewz call.
    /// </summary>
    internal static unsafe void ResetEditors(EclrTefNetVarDlgProp* dialog)
    {
        ewz(dialog);
    }

    internal static unsafe void ResetSelection(EclrTefNetVarDlgProp* dialog)
    {
        ewz(dialog);
    }

    internal static unsafe void ResetDisplay(EclrTefNetVarDlgProp* dialog)
    {
        ewz(dialog);
    }

    /// <summary>
    /// Always reports 0 in pResult once the refresh has finished.
    /// </summary>
    internal static unsafe void OnNotifyRefresh(EclrTefNetVarDlgProp* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        RefreshList(dialog);
        *((int*)pResult) = 0;
    }

    /// <summary>
    /// Calls exf, then walks every list item. For each item where fke is non-zero, it reads column
    /// 0 (at most 255 characters) into the scratch buffer at +140 and hands that text to exg with
    /// false. The item count from message 4100 is fetched again on every pass, so the loop follows
    /// any change exg makes to the list.
    /// </summary>
    internal static unsafe void RefreshList(EclrTefNetVarDlgProp* dialog)
    {
        exf(dialog);
        int index = 0;
        HWND__* listHandle = *((HWND__**)((nint)dialog + 1460));
        if (0 < SendMessageA(listHandle, 4100u, 0u, 0))
        {
            sbyte* buffer;
            CListCtrl* list = (CListCtrl*)((nint)dialog + 1428);
            do
            {
                if (fke(list, index) != 0)
                {
                    buffer = (sbyte*)((nint)dialog + 140);
                    fkd(list, index, 0, buffer, 255);
                    exg(dialog, buffer, false);
                }
                index = index + 1;
                listHandle = *((HWND__**)((nint)dialog + 1460));
            }
            while (index < SendMessageA(listHandle, 4100u, 0u, 0));
        }
    }

    internal static unsafe void ReloadData(EclrTefNetVarDlgProp* dialog)
    {
        ews(dialog);
    }

    /// <summary>
    /// The two pointers are stored together only when both are non-null. Otherwise the earlier pair
    /// stays in place, and +1512 and +1516 never hold a mixed pair from two calls.
    /// </summary>
    internal static unsafe void SetNetVarSource(EclrTefNetVarDlgProp* dialog, CNetVar* pNetVarPars, CEclrNetVarsCommon* pNetVarsCommon)
    {
        if (!(0 == (nint)pNetVarPars) && !(0 == (nint)pNetVarsCommon))
        {
            *((int*)((nint)dialog + 1516)) = (int)pNetVarPars;
            *((int*)((nint)dialog + 1512)) = (int)pNetVarsCommon;
        }
    }

    internal static unsafe void ReleaseBuffer(std.BufferHolder* holder)
    {
        delete(*((void**)holder));
    }

    /// <summary>
    /// A zero begin pointer skips the element and block cleanup, but the three fields are still
    /// zeroed. Otherwise each 28-byte element goes through fjx, then the block starting at the old
    /// begin is deleted.
    /// </summary>
    internal static unsafe void ClearEntries(std.ElementVectorBase* vector)
    {
        std.NativeBuffer* current;
        std.NativeBuffer* last;
        uint first = (uint)(*((int*)((nint)vector + 12)));
        if (first != 0u)
        {
            last = *((std.NativeBuffer**)((nint)vector + 16));
            current = (std.NativeBuffer*)first;
            if ((nint)current != (nint)last)
            {
                do
                {
                    fjx(current);
                    current = (std.NativeBuffer*)((nint)current + 28);
                }
                while ((nint)current != (nint)last);
            }
            delete((void*)(nint)((int)first));
        }
        *((int*)((nint)vector + 12)) = 0;
        *((int*)((nint)vector + 16)) = 0;
        *((int*)((nint)vector + 20)) = 0;
    }

    /// <summary>
    /// Runs fjx over each 28-byte element in [_First, _Last) without freeing the block. The span
    /// must be a whole number of elements.
    /// </summary>
    internal static unsafe void DestroyEntryRange(std.ElementVectorBase* vector, std.NativeBuffer* _First, std.NativeBuffer* _Last)
    {
        std.NativeBuffer* current = _First;
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                fjx(current);
                current = (std.NativeBuffer*)((nint)current + 28);
            }
            while ((nint)current != (nint)_Last);
        }
    }

    internal static unsafe void DeallocateBlock(std.CppCopyHandle* handle, std.NativeBuffer* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// A negative index throws. An index at or past the count at +8 first grows the array through
    /// eyj to nIndex + 1. Example: count 3 and index 5 calls eyj(array, 6, -1), then assigns the
    /// record at byte offset 5 * 96 = 480 from the data pointer at +4.
    /// </summary>
    internal static unsafe void SetInfoAt(InfoArray* array, int nIndex, EclrTefNetVarInfo* newElement)
    {
        if (nIndex < 0)
        {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *((int*)((nint)array + 8)))
        {
            eyj(array, nIndex + 1, -1);
        }
        AssignNetVarInfo((EclrTefNetVarInfo*)(nIndex * 96 + *((int*)((nint)array + 4))), newElement);
    }

    /// <summary>
    /// When bit 0 of the archive field at +24 is clear, the count is written. Otherwise it is read
    /// and the array is resized to match. The data pointer and count are read only after eyj, so
    /// the elements go to the resized storage.
    /// </summary>
    internal static unsafe void SerializeInfoArray(InfoArray* array, CArchive* archive)
    {
        if ((*((int*)((nint)archive + 24)) & 1) == 0)
        {
            fgj(archive, (uint)(*((int*)((nint)array + 8))));
        }
        else
        {
            uint count = fgi(archive);
            eyj(array, (int)count, -1);
        }
        SerializeElements(archive, *((EclrTefNetVarInfo**)((nint)array + 4)), *((int*)((nint)array + 8)));
    }

    /// <summary>
    /// Assigns 28-byte elements forward through fjy and returns _Dest plus the whole-element span.
    /// For three elements, the 84-byte span gives _Dest + 84.
    /// </summary>
    internal static unsafe std.NativeBuffer* MoveForward(std.NativeBuffer* _First, std.NativeBuffer* _Last, std.NativeBuffer* _Dest)
    {
        std.NativeBuffer* current;
        std.NativeBuffer* offset;
        std.NativeBuffer* result = (std.NativeBuffer*)((((nint)_Last - (nint)_First) / 28) * 28 + (nint)_Dest);
        current = _First;
        if ((nint)_First != (nint)_Last)
        {
            offset = (std.NativeBuffer*)((nint)_Dest - (nint)_First);
            do
            {
                fjy((std.NativeBuffer*)((nint)offset + (nint)current), current);
                current = (std.NativeBuffer*)((nint)current + 28);
            }
            while ((nint)current != (nint)_Last);
        }
        return result;
    }

    /// <summary>
    /// Mirrors MoveForward but walks down from _Last, assigning through fkb instead of fjy. It
    /// returns _Dest minus the whole-element span.
    /// </summary>
    internal static unsafe std.NativeBuffer* MoveBackward(std.NativeBuffer* _First, std.NativeBuffer* _Last, std.NativeBuffer* _Dest)
    {
        std.NativeBuffer* current;
        std.NativeBuffer* offset;
        std.NativeBuffer* result = (std.NativeBuffer*)((nint)_Dest - (((nint)_Last - (nint)_First) / 28) * 28);
        current = _Last;
        if ((nint)_First != (nint)_Last)
        {
            offset = (std.NativeBuffer*)((nint)_Dest - (nint)_Last);
            do
            {
                current = (std.NativeBuffer*)((nint)current - 28);
                fkb((std.NativeBuffer*)((nint)offset + (nint)current), current);
            }
            while ((nint)current != (nint)_First);
        }
        return result;
    }

    /// <summary>
    /// Records are transferred as raw 96-byte blocks, in chunks of at most 22369621 records.
    /// 22369621 * 96 = 2147483616 bytes, which stays below 2^31. Example: 50000000 records go as
    /// chunks of 22369621, 22369621 and 5260758.
    /// </summary>
    internal static unsafe void SerializeElements(CArchive* ar, EclrTefNetVarInfo* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint remainingToRead;
        uint remainingToWrite;
        uint readChunk;
        EclrTefNetVarInfo* readCursor;
        uint writeChunk;
        EclrTefNetVarInfo* writeCursor;
        uint readBytes;
        if ((*((int*)((nint)ar + 24)) & 1) == 0)
        {
            remainingToWrite = (uint)nCount;
            writeCursor = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (remainingToWrite < 22369621u)
                    {
                        writeChunk = remainingToWrite;
                    }
                    else
                    {
                        writeChunk = 22369621u;
                    }
                    uint writeBytes = writeChunk * 96u;
                    fgg(ar, writeCursor, writeBytes);
                    remainingToWrite = remainingToWrite - writeChunk;
                    writeCursor = (EclrTefNetVarInfo*)((int)writeBytes + (nint)writeCursor);
                }
                while (remainingToWrite > 0u);
            }
        }
        else
        {
            remainingToRead = (uint)nCount;
            readCursor = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (remainingToRead < 22369621u)
                    {
                        readChunk = remainingToRead;
                    }
                    else
                    {
                        readChunk = 22369621u;
                    }
                    readBytes = readChunk * 96u;
                    // A short read throws an archive exception with code 3. Records already read
                    // stay in the array, and later chunks are not read.
                    if (fgf(ar, readCursor, readBytes) != readBytes)
                    {
                        AfxThrowArchiveException(3, 0);
                        return;
                    }
                    remainingToRead = remainingToRead - readChunk;
                    readCursor = (EclrTefNetVarInfo*)((int)readBytes + (nint)readCursor);
                }
                while (remainingToRead > 0u);
            }
        }
    }

    /// <summary>
    /// Uses the same try/finally pattern as ConstructSlotAt, with fjw constructing a 28-byte buffer
    /// element.
    /// </summary>
    internal static unsafe void ConstructEntryAt(std.CppCopyHandle* handle, std.NativeBuffer* _Ptr, std.NativeBuffer* _Val)
    {
        void* place = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                fjw(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, place);
            }
        }
    }

    /// <summary>
    /// The parser pointer is the first field of the CNetVar object.
    /// </summary>
    internal static unsafe CNetVarParser* GetParser(CNetVar* netVar)
    {
        return *((CNetVarParser**)netVar);
    }

    internal static unsafe ATL.NativeString* GetResourceNameRef(CEclrNetVarsCommon* common)
    {
        return (ATL.NativeString*)((nint)common + 52);
    }

    internal static unsafe void ReloadPublisher(EclrTefNetVarPgPublisher* page)
    {
        ezq(page);
    }

    internal static unsafe void MarkDirty(EclrTefNetVarDlgProp* dialog)
    {
        *((sbyte*)((nint)dialog + 620)) = 1;
    }

    internal static unsafe sbyte* GetNameBuffer(EclrTefNetVarDlgProp* dialog)
    {
        return (sbyte*)((nint)dialog + 396);
    }

    internal static unsafe sbyte* GetCommentBuffer(EclrTefNetVarDlgProp* dialog)
    {
        return (sbyte*)((nint)dialog + 428);
    }

    internal static unsafe sbyte* GetTypeNameBuffer(EclrTefNetVarDlgProp* dialog)
    {
        return (sbyte*)((nint)dialog + 556);
    }

    /// <summary>
    /// Allocates 480 bytes and builds the page in them with eza. If eza throws, the finally block
    /// frees the memory through FreeMemory. A failed allocation returns null without calling eza.
    /// </summary>
    internal static unsafe CObject* CreatePublisherObject()
    {
        EclrTefNetVarPgPublisher* memory = (EclrTefNetVarPgPublisher*)@new(480u);
        bool constructed = false;
        EclrTefNetVarPgPublisher* publisher;
        try
        {
            if (memory != null)
            {
                publisher = eza(memory);
            }
            else
            {
                publisher = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeMemory), memory);
            }
        }
        return (CObject*)publisher;
    }

    internal static unsafe CRuntimeClass* GetRuntimeClass3()
    {
        return fki();
    }

    /// <summary>
    /// Binds four page controls spaced 84 bytes apart. The one at +144 is the list whose handle the
    /// page later reads at +176.
    /// </summary>
    internal static unsafe void DoPublisherDataExchange(EclrTefNetVarPgPublisher* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 2244, (CWnd*)((nint)page + 144));
        DDX_Control(pDX, 2243, (CWnd*)((nint)page + 228));
        DDX_Control(pDX, 2242, (CWnd*)((nint)page + 312));
        DDX_Control(pDX, 2241, (CWnd*)((nint)page + 396));
    }

    internal static unsafe AFX_MSGMAP* GetPublisherMessageMap(EclrTefNetVarPgPublisher* page)
    {
        return ezf();
    }

    /// <summary>
    /// Asks the list at +144 (handle at +176) for an index via message 4162. Negative results do
    /// nothing. Otherwise the index goes to ezj and the page is reloaded with ezq. The list then
    /// gets fgo with (3, 3) and the page gets fep, the same two calls ScrollToIndex makes.
    /// </summary>
    internal static unsafe void OnSelectionChanged(EclrTefNetVarPgPublisher* page)
    {
        int selected = SendMessageA(*((HWND__**)((nint)page + 176)), 4162u, 0u, 0);
        if (selected >= 0)
        {
            ezj(page, selected);
            ezq(page);
            fgo((CListCtrl*)((nint)page + 144), selected, 3u, 3u);
            fep((CWnd*)page);
        }
    }

    /// <summary>
    /// Always returns 1 after ezi.
    /// </summary>
    internal static unsafe int OnEraseBackground(EclrTefNetVarPgPublisher* page, uint wParam, int lParam)
    {
        ezi(page);
        return 1;
    }

    /// <summary>
    /// Message 1025 is posted, not sent, to the page's own handle at +32. Its handler therefore
    /// runs after this notification has returned.
    /// </summary>
    internal static unsafe void OnPostApply(EclrTefNetVarPgPublisher* page, tagNMHDR* pNMHDR, int* pResult)
    {
        PostMessageA(*((HWND__**)((nint)page + 32)), 1025u, 0u, 0);
        *((int*)pResult) = 0;
    }

    internal static unsafe void OnListItemChanged(EclrTefNetVarPgPublisher* page, tagNMHDR* pNMHDR, int* pResult)
    {
        // Acts only when bit 8 of the field at +28 and bit 2 of the field at +20 are both set. It
        // then passes the item index stored at +12 to ezr.
        if ((*((int*)((nint)pNMHDR + 28)) & 8) != 0 && (*((int*)((nint)pNMHDR + 20)) & 2) != 0)
        {
            ezr(page, *((int*)((nint)pNMHDR + 12)));
        }
        *((int*)pResult) = 0;
    }

    /// <summary>
    /// Negative indices are clamped to 0 before the same fgo and fep calls OnSelectionChanged
    /// makes.
    /// </summary>
    internal static unsafe void ScrollToIndex(EclrTefNetVarPgPublisher* page, int index)
    {
        if (index < 0)
        {
            index = 0;
        }
        fgo((CListCtrl*)((nint)page + 144), index, 3u, 3u);
        fep((CWnd*)page);
    }
}
