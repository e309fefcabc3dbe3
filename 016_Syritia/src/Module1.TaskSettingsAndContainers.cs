/*
 * Works directly on native memory through fixed byte offsets. It reads and writes fields of dialog
 * objects, sends window messages to their controls, copies and compares inline string fields, and
 * walks, tests and frees nodes of linked trees and blocks of contiguous arrays. The dialog helpers
 * read a control's window handle from offset 32 of that control, query it with SendMessageA, and
 * copy the matching entry out of an array of 8-byte items held in the dialog. Tree nodes share one
 * layout: left link at offset 0, parent at 4, right at 8, and a flag byte at 21 or 41 whose
 * nonzero value stops a walk. The array helpers keep begin, end and capacity-end pointers as
 * 4-byte words at offsets 12, 16 and 20, and zero all three before reserving and after freeing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Copies 20-byte elements from [_First, _Last) backward into the range that ends at _Dest, and
    /// returns the start of what was written. Each element is a 4-byte int followed by four fields
    /// at offsets 4, 8, 12 and 16, which are passed to fdk as (destination, source) pairs. Because
    /// it starts from the end, the destination may overlap the source if it lies higher in memory.
    /// For example, three elements with _Dest at 100 are written at 80, 60 and 40, and 40 is
    /// returned. An empty range returns _Dest unchanged.
    /// </summary>
    internal static unsafe CPlcTefResourceSettingsDlg.CommStruct* MoveBackwardCommItems(CPlcTefResourceSettingsDlg.CommStruct* _First, CPlcTefResourceSettingsDlg.CommStruct* _Last, CPlcTefResourceSettingsDlg.CommStruct* _Dest, std.forward_iterator_tag _Val, std._Nonscalar_ptr_iterator_tag _Ptr_cat, std._Range_checked_iterator_tag _Range_checked_cat)
    {
        if (_First != _Last)
            do
            {
                // _Last and _Dest point one past their ranges, so each step moves back one element
                // before it copies.
                _Last = (CPlcTefResourceSettingsDlg.CommStruct*)((IntPtr)_Last - 20);
                _Dest = (CPlcTefResourceSettingsDlg.CommStruct*)((IntPtr)_Dest - 20);
                *(int*)_Dest = *(int*)_Last;
                fdk((ATL.NativeString*)((IntPtr)_Dest + 4), (ATL.NativeString*)((IntPtr)_Last + 4));
                fdk((ATL.NativeString*)((IntPtr)_Dest + 8), (ATL.NativeString*)((IntPtr)_Last + 8));
                fdk((ATL.NativeString*)((IntPtr)_Dest + 12), (ATL.NativeString*)((IntPtr)_Last + 12));
                fdk((ATL.NativeString*)((IntPtr)_Dest + 16), (ATL.NativeString*)((IntPtr)_Last + 16));
            }
            while (_Last != _First);
        return _Dest;
    }

    /// <summary>
    /// Sends message 334 with nSelect as wParam to the window handle stored at offset 32 of the
    /// combo object, and returns whatever SendMessageA returns.
    /// </summary>
    internal static unsafe int SelectComboIndex(CComboBox* e, int nSelect)
    {
        return SendMessageA(*(int*)((IntPtr)e + 32), 334U, (uint)nSelect, 0);
    }

    /// <summary>
    /// Same handle lookup as SelectComboIndex, but message 323 is sent with the string pointer as
    /// lParam.
    /// </summary>
    internal static unsafe int AddComboString(CComboBox* e, sbyte* lpszString)
    {
        return SendMessageA(*(int*)((IntPtr)e + 32), 323U, 0U, lpszString);
    }

    /// <summary>
    /// Returns the result of fey(); GetUpdateRuntimeClass makes the same call.
    /// </summary>
    internal static unsafe CRuntimeClass* GetRuntimeClassInfo()
    {
        return fey();
    }

    internal static unsafe AFX_MSGMAP* GetMessageMapInfo(CPlcTefTaskSettingsDlg* e)
    {
        return een();
    }

    internal static unsafe void GetSelectedEventName(CPlcTefTaskSettingsDlg* e, sbyte* pEvent)
    {
        sbyte* szDestination;
        // The handle at dialog offset 760 belongs to the control bound at offset 728 (728 + 32);
        // ExchangeTaskControls binds it to ID 2011.
        int nSel = SendMessageA(*(int*)((IntPtr)e + 760), 327U, 0U, 0);
        // A result of -1 copies nothing, and pEvent is left as it was.
        if (nSel != -1)
        {
            // The item array at offset 368 keeps its begin pointer at +12 and its end pointer at
            // +16. With 8-byte items, (end - begin) >> 3 is the count: begin 1000 and end 1024
            // give 3 items, so indices 0 to 2 pass this check.
            if ((uint)nSel >= (uint)(*(int*)((IntPtr)e + 368 + 16) - *(int*)((IntPtr)e + 368 + 12) >> 3))
                _invalid_parameter_noinfo();
            // The item address is begin + index * 8; fdi turns that item into the character
            // pointer that is copied.
            sbyte* szItem = fdi((ATL.StringPointer*)(nSel * 8 + *(int*)((IntPtr)e + 368 + 12)));
            szDestination = pEvent;
            sbyte chSrc;
            // Copies bytes up to and including the terminator with no length limit, so pEvent must
            // be large enough for the whole entry.
            do
            {
                chSrc = *szItem;
                *szDestination = chSrc;
                szItem = (sbyte*)((IntPtr)szItem + 1);
                szDestination = (sbyte*)((IntPtr)szDestination + 1);
            }
            while (chSrc != 0);
        }
    }

    /// <summary>
    /// Copies the NUL-terminated text stored inline at dialog offset 128 into szEvent.
    /// </summary>
    internal static unsafe void CopyEventName(CPlcTefTaskSettingsDlg* e, sbyte* szEvent)
    {
        CPlcTefTaskSettingsDlg* e2 = (CPlcTefTaskSettingsDlg*)((IntPtr)e + 128);
        CPlcTefTaskSettingsDlg* szStart = e2;
        // num is the fixed distance from source to destination, so the loop advances a single
        // pointer and writes each byte at source + num.
        int num = (int)szEvent - (int)e2;
        sbyte c;
        do
        {
            c = *(sbyte*)szStart;
            *(sbyte*)((IntPtr)szStart + num) = c;
            szStart = (CPlcTefTaskSettingsDlg*)((IntPtr)szStart + 1);
        }
        while (c != 0);
    }

    /// <summary>
    /// The inline text fields sit at offsets 128, 159, 190 and 221, which are 31 bytes apart: 30
    /// characters plus a terminator.
    /// </summary>
    internal static unsafe void CopyIntervalText(CPlcTefTaskSettingsDlg* e, sbyte* szInterval)
    {
        // strncpy copies at most 30 bytes and pads with zeros when the source is shorter. It
        // writes no terminator when the source fills all 30, so index 30 is set to zero here and
        // szInterval needs 31 bytes.
        strncpy(szInterval, (sbyte*)((IntPtr)e + 159), 30U);
        *(sbyte*)((IntPtr)szInterval + 30) = 0;
    }

    internal static unsafe void CopyPriorityText(CPlcTefTaskSettingsDlg* e, sbyte* szPriority)
    {
        // Same 30-plus-terminator copy as CopyIntervalText, this time from offset 190.
        strncpy(szPriority, (sbyte*)((IntPtr)e + 190), 30U);
        *(sbyte*)((IntPtr)szPriority + 30) = 0;
    }

    internal static unsafe void GetSelectedSpgName(CPlcTefTaskSettingsDlg* e, sbyte* pSpg)
    {
        sbyte* szDestination;
        // Handle at offset 928 belongs to the control at 896 (896 + 32), bound to ID 2013. The
        // entry is taken from the item array at offset 344, with the same bounds rule and
        // unlimited copy as GetSelectedEventName.
        int num = SendMessageA(*(int*)((IntPtr)e + 928), 327U, 0U, 0);
        if (num != -1)
        {
            if ((uint)num >= (uint)(*(int*)((IntPtr)e + 344 + 16) - *(int*)((IntPtr)e + 344 + 12) >> 3))
                _invalid_parameter_noinfo();
            sbyte* szItem = fdi((ATL.StringPointer*)(num * 8 + *(int*)((IntPtr)e + 344 + 12)));
            szDestination = pSpg;
            sbyte c;
            do
            {
                c = *szItem;
                *szDestination = c;
                szItem = (sbyte*)((IntPtr)szItem + 1);
                szDestination = (sbyte*)((IntPtr)szDestination + 1);
            }
            while (c != 0);
        }
    }

    internal static unsafe void CopySpgName(CPlcTefTaskSettingsDlg* e, sbyte* pSpg)
    {
        // Same offset-difference copy as CopyEventName, reading the inline text at offset 221.
        CPlcTefTaskSettingsDlg* e2 = (CPlcTefTaskSettingsDlg*)((IntPtr)e + 221);
        CPlcTefTaskSettingsDlg* szStart = e2;
        int num = (int)pSpg - (int)e2;
        sbyte c;
        do
        {
            c = *(sbyte*)szStart;
            *(sbyte*)((IntPtr)szStart + num) = c;
            szStart = (CPlcTefTaskSettingsDlg*)((IntPtr)szStart + 1);
        }
        while (c != 0);
    }

    /// <summary>
    /// Forces a terminator at index nLength - 1 of the caller's buffer first, so at most nLength -
    /// 1 characters are examined and nLength must be at least 1. It returns 0 for an empty string
    /// or for any byte outside 48..57 (the ASCII digits), so signs and spaces are rejected and
    /// lValue keeps its old value. Only an all-digit string is converted with atol, and the
    /// function then returns 1. For example, "0042" stores 42 and returns 1, while "12a" returns 0.
    /// </summary>
    internal static unsafe int TryParseInteger(CPlcTefTaskSettingsDlg* e, sbyte* szString, int nLength, int* lValue)
    {
        *(sbyte*)((IntPtr)szString + nLength - 1) = 0;
        int nIndex = 0;
        sbyte* szEnd = szString;
        if (*szString != 0)
            do
                szEnd = (sbyte*)((IntPtr)szEnd + 1);
            while (*szEnd != 0);
        // The byte distance to the first zero is the string length used as the loop bound.
        int nLen = (int)szEnd - (int)szString;
        if (*szString == 0)
            return 0;
        for (; nIndex < nLen; ++nIndex)
        {
            sbyte c = *(sbyte*)((IntPtr)szString + nIndex);
            if (c < 48 || c > 57)
                return 0;
        }
        *lValue = atol(szString);
        return 1;
    }

    internal static unsafe void ExchangeTaskControls(CPlcTefTaskSettingsDlg* e, CDataExchange* pDX)
    {
        // Binds 13 control IDs to control objects placed 84 bytes apart, from offset 392 to 1400
        // (392 + 12 * 84). Other helpers reach these controls: the handles at 760, 928 and 1432
        // sit at offset 32 inside the controls at 728, 896 and 1400.
        Module1.DDX_Control(pDX, 2007, (CWnd*)((IntPtr)e + 392));
        Module1.DDX_Control(pDX, 2008, (CWnd*)((IntPtr)e + 476));
        Module1.DDX_Control(pDX, 2009, (CWnd*)((IntPtr)e + 560));
        Module1.DDX_Control(pDX, 2014, (CWnd*)((IntPtr)e + 980));
        Module1.DDX_Control(pDX, 2015, (CWnd*)((IntPtr)e + 1064));
        Module1.DDX_Control(pDX, 2016, (CWnd*)((IntPtr)e + 1148));
        Module1.DDX_Control(pDX, 2017, (CWnd*)((IntPtr)e + 1232));
        Module1.DDX_Control(pDX, 2018, (CWnd*)((IntPtr)e + 1316));
        Module1.DDX_Control(pDX, 2010, (CWnd*)((IntPtr)e + 644));
        Module1.DDX_Control(pDX, 2011, (CWnd*)((IntPtr)e + 728));
        Module1.DDX_Control(pDX, 2012, (CWnd*)((IntPtr)e + 812));
        Module1.DDX_Control(pDX, 2013, (CWnd*)((IntPtr)e + 896));
        Module1.DDX_Control(pDX, 2193, (CWnd*)((IntPtr)e + 1400));
    }

    internal static unsafe void DestroyDescriptor(CPlcTefEventDescriptor* e)
    {
        Module1.efn((std.pd*)e);
    }

    internal static unsafe void UpdateControlStates(CPlcTefTaskSettingsDlg* e)
    {
        // Queries the control at offset 1400 (ID 2193) through its handle at 1432. A nonzero reply
        // calls fer with 1 on the controls at 1232 and 1316 (IDs 2017 and 2018) and stores 1 in
        // the byte at offset 283. A zero reply passes 0 and stores 0, so the byte always follows
        // the same branch as the two fer calls.
        if (SendMessageA(*(int*)((IntPtr)e + 1432), 240U, 0U, 0) != 0)
        {
            fer((CWnd*)((IntPtr)e + 1232), 1);
            fer((CWnd*)((IntPtr)e + 1316), 1);
            *(sbyte*)((IntPtr)e + 283) = (sbyte)1;
        }
        else
        {
            fer((CWnd*)((IntPtr)e + 1232), 0);
            fer((CWnd*)((IntPtr)e + 1316), 0);
            *(sbyte*)((IntPtr)e + 283) = (sbyte)0;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreStringsEqual(ATL.NativeString* str1, ATL.NativeString* str2)
    {
        // fdi yields a character pointer for str2, which fej compares against str1; a zero result
        // from fej counts as equal.
        return fej(str1, fdi((ATL.StringPointer*)str2)) == 0;
    }

    internal static unsafe void FreeIntHolder(std.pg* _Pfirst)
    {
        // Frees the block whose address is stored in the holder's first word, not the holder
        // itself.
        delete((void*)*(int*)_Pfirst);
    }

    internal static unsafe void FreeNodeAllocation(std.CppCopyAnchor* allocator, std.PairElement* _Ptr, uint _Count)
    {
        // _Count is not used; the whole block is freed with a single delete.
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Gives each 8-byte element in [_First, _Last) the two 4-byte fields of _Val: offset 0 from
    /// _Val's first field and offset 4 from _Val's second, both through fdk. An empty range does
    /// nothing.
    /// </summary>
    internal static unsafe void FillPairRange(std.PairElement* _First, std.PairElement* _Last, std.PairElement* _Val)
    {
        std.PairElement* ptr = _First;
        if (_First != _Last)
        {
            std.PairElement* valueSecond = (std.PairElement*)((IntPtr)_Val + 4);
            do
            {
                fdk((ATL.NativeString*)ptr, (ATL.NativeString*)_Val);
                fdk((ATL.NativeString*)((IntPtr)ptr + 4), (ATL.NativeString*)valueSecond);
                ptr = (std.PairElement*)((IntPtr)ptr + 8);
            }
            while (ptr != _Last);
        }
    }

    internal static unsafe std.PairElement* CopyPairRangeBackward(std.PairElement* _First, std.PairElement* _Last, std.PairElement* _Dest, std.random_access_iterator_tag _Val, std._Nonscalar_ptr_iterator_tag _Ptr_cat, std._Range_checked_iterator_tag _Range_checked_cat)
    {
        // The returned start is _Dest minus the range length rounded down to whole 8-byte
        // elements. For example, 3 elements (24 bytes) with _Dest at 200 return 176.
        std.PairElement* dest = (std.PairElement*)((IntPtr)_Dest - ((int)_Last - (int)_First >> 3 << 3));
        std.PairElement* pointer = _Last;
        if (_First != _Last)
        {
            // _Last1 holds the byte distance from _Last to _Dest; adding it to any source address
            // gives the matching destination address. Elements are copied from the back, field by
            // field.
            std.PairElement* _Last1 = (std.PairElement*)((IntPtr)_Dest - (int)_Last);
            do
            {
                pointer = (std.PairElement*)((IntPtr)pointer - 8);
                fdk((ATL.NativeString*)((IntPtr)_Last1 + (int)pointer), (ATL.NativeString*)pointer);
                std.PairElement* _Last2 = (std.PairElement*)((IntPtr)pointer + 4);
                fdk((ATL.NativeString*)((IntPtr)_Last1 + (int)_Last2), (ATL.NativeString*)_Last2);
            }
            while (pointer != _First);
        }
        return dest;
    }

    internal static unsafe void ClearResourceEntry(PlcTefResourceSettings* e)
    {
        fdj((ATL.NativeString*)((IntPtr)e + 520));
    }

    internal static unsafe void ResetTaskSettings(PlcTefTaskSettings* e)
    {
    }

    internal static unsafe void SetTaskTypeName(PlcTefTaskSettings* e, sbyte* szNewType)
    {
        // Copies up to 256 bytes into the inline field at offset 699. Shorter sources are
        // zero-padded; a source of 256 bytes or more leaves no terminator inside the field.
        strncpy((sbyte*)((IntPtr)e + 699), szNewType, 256U);
    }

    /// <summary>
    /// An iterator here is two words. Word 0 receives the container's first word, which the
    /// comparison helpers check as an owner tag, and word 4 receives the head pointer kept at
    /// container offset 24, which serves as the position.
    /// </summary>
    internal static unsafe std.NodeMap.iterator* CopyMapIterator(std.NodeMap* e, std.NodeMap.iterator* _Result)
    {
        *(int*)((IntPtr)_Result + 4) = *(int*)((IntPtr)e + 24);
        *(int*)_Result = *(int*)e;
        return _Result;
    }

    internal static unsafe std.NodeMap.iterator* AdvanceMapIterator(std.NodeMap.iterator* e)
    {
        // Moves the iterator in place through ehn and returns the same pointer so calls can be
        // chained.
        Module1.ehn((std.NodeMap.const_iterator*)e);
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMapIteratorNotEqual(std.NodeMap.const_iterator* e, std.NodeMap.const_iterator* _Right)
    {
        // Both iterators must carry the same nonzero owner word; otherwise
        // _invalid_parameter_noinfo is called before the positions are compared. The result is
        // true when the position words differ.
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) != *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe void FreeMapHolder(std.po* e)
    {
        delete((void*)*(int*)e);
    }

    /// <summary>
    /// Frees a whole subtree. It recurses only into right children, then follows left links in a
    /// loop, deleting each node after reading its left link, because that memory is gone once it is
    /// deleted. A node whose byte at offset 21 is nonzero ends the walk, so passing such a node
    /// deletes nothing. For a root R with left child L and right child X: X's subtree is erased, R
    /// is deleted, and the loop continues from L.
    /// </summary>
    internal static unsafe void EraseMapTree(std.NodeMap* e, std.NodeTree._Node* _Rootnode)
    {
        std.NodeTree._Node* pNode = _Rootnode;
        if ((int)*(sbyte*)((IntPtr)_Rootnode + 21) != 0)
            return;
        do
        {
            Module1.EraseMapTree(e, (std.NodeTree._Node*)*(int*)((IntPtr)pNode + 8));
            pNode = (std.NodeTree._Node*)*(int*)pNode;
            delete((void*)_Rootnode);
            _Rootnode = pNode;
        }
        while ((int)*(sbyte*)((IntPtr)pNode + 21) == 0);
    }

    internal static unsafe std.NodeTree._Node** GetMapHeadNode(std.NodeMap* e)
    {
        // Returns the address of the head node's offset-4 link, which GetTreeParentLink locates at
        // the same offset.
        return (std.NodeTree._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMapIteratorEqual(std.NodeMap.const_iterator* e, std.NodeMap.const_iterator* _Right)
    {
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) == *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe sbyte* GetTreeNodeNilFlag(std.NodeTree._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 21);
    }

    internal static unsafe std.NodeTree._Node** GetTreeLeftLink(std.NodeTree._Node* _Pnode)
    {
        return (std.NodeTree._Node**)_Pnode;
    }

    internal static unsafe std.NodeTree._Node** GetTreeParentLink(std.NodeTree._Node* _Pnode)
    {
        return (std.NodeTree._Node**)((IntPtr)_Pnode + 4);
    }

    internal static unsafe std.NodeTree._Node** GetTreeRightLink(std.NodeTree._Node* _Pnode)
    {
        return (std.NodeTree._Node**)((IntPtr)_Pnode + 8);
    }

    internal static unsafe void FreeTreeNode(std.pq* allocator, std.NodeTree._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// For this node kind the value begins at offset 20, and the flag read by GetTreeNodeNilFlag
    /// follows at 21.
    /// </summary>
    internal static unsafe sbyte* GetTreeNodeValue(std.NodeTree._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 20);
    }

    /// <summary>
    /// Stores _Val1's word at offset 0 and _Val2's pointer word at offset 4, then returns e.
    /// </summary>
    internal static unsafe std.pw* MakeValuePair(std.pw* e, uint* _Val1, UtlDataInstanceTemplateVariable** _Val2)
    {
        *(int*)e = *(int*)_Val1;
        *(int*)((IntPtr)e + 4) = *(int*)_Val2;
        return e;
    }

    internal static unsafe void FreeValueStorage(std.px* e)
    {
        delete((void*)*(int*)e);
    }

    internal static unsafe sbyte* GetSetNodeValue(std.dd._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 20);
    }

    /// <summary>
    /// Copies the two 4-byte words of _Right into e, unchanged and in order.
    /// </summary>
    internal static unsafe std.pn* CopyValuePair(std.pn* e, std.pw* _Right)
    {
        *(int*)e = *(int*)_Right;
        *(int*)((IntPtr)e + 4) = *(int*)((IntPtr)_Right + 4);
        return e;
    }

    internal static unsafe CNetVarData* GetNetVarData(CNetVar* e)
    {
        // Returns the pointer word stored at offset 4 of the object.
        return (CNetVarData*)*(int*)((IntPtr)e + 4);
    }

    internal static unsafe void* DestructAndFreeTemplate(CUtlDataInstanceTemplate* e, uint u)
    {
        // Always runs egt first. The block is freed only when bit 0 of u is set: u = 1 frees it, u
        // = 0 keeps it. The same address is returned in either case.
        egt(e);
        if (((int)u & 1) != 0)
        {
            delete((void*)e);
        }
        return (void*)e;
    }

    internal static unsafe void FreeSetNode(std.dg* allocator, std.dd._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Same right-recursive, left-iterative erase as EraseMapTree, applied to this node type.
    /// </summary>
    internal static unsafe void EraseSetTree(std.cf* e, std.dd._Node* _Rootnode)
    {
        std.dd._Node* pointer = _Rootnode;
        if ((int)*(sbyte*)((IntPtr)_Rootnode + 21) != 0)
            return;
        do
        {
            Module1.EraseSetTree(e, (std.dd._Node*)*(int*)((IntPtr)pointer + 8));
            pointer = (std.dd._Node*)*(int*)pointer;
            delete((void*)_Rootnode);
            _Rootnode = pointer;
        }
        while ((int)*(sbyte*)((IntPtr)pointer + 21) == 0);
    }

    internal static unsafe std.dd._Node** GetSetHeadNode(std.cf* e)
    {
        return (std.dd._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    internal static unsafe List<string> GetStringListFromHandle(nl* e)
    {
        // The first word holds a GCHandle stored as an IntPtr. A zero word makes
        // GCHandle.FromIntPtr throw InvalidOperationException, and a target that is not a
        // List<string> makes the cast throw InvalidCastException.
        return (List<string>)GCHandle.FromIntPtr(new IntPtr(*(int*)e)).Target;
    }

    internal static unsafe CRuntimeClass* GetUpdateRuntimeClass()
    {
        return fey();
    }

    internal static unsafe void ExchangeUpdateData(CUpdateDeviceProfileDlg* e, CDataExchange* pDX)
    {
    }

    internal static unsafe AFX_MSGMAP* GetUpdateMessageMap(CUpdateDeviceProfileDlg* e)
    {
        return ejt();
    }

    /// <summary>
    /// The byte at offset 116 is shared by SetShowAgainFlag, GetShowAgainFlag and
    /// UpdateShowAgainCheck.
    /// </summary>
    internal static unsafe void SetShowAgainFlag(CUpdateDeviceProfileDlg* e, [MarshalAs(UnmanagedType.U1)] bool bShowAgain)
    {
        *(bool*)((IntPtr)e + 116) = bShowAgain;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetShowAgainFlag(CUpdateDeviceProfileDlg* e)
    {
        // Any nonzero byte reads as true, not only 1.
        return *(byte*)((IntPtr)e + 116) != 0;
    }

    internal static unsafe void UpdateShowAgainCheck(CUpdateDeviceProfileDlg* e)
    {
        // Looks up control 2140 through feq and queries it through the handle at offset 32 of the
        // returned object. The stored flag is the inverse of the reply: nonzero stores 0, and zero
        // stores 1.
        CWnd* pCheckBox = feq((CWnd*)e, 2140);
        if (SendMessageA(*(int*)((IntPtr)pCheckBox + 32), 240U, 0U, 0) != 0)
            *(sbyte*)((IntPtr)e + 116) = (sbyte)0;
        else
            *(sbyte*)((IntPtr)e + 116) = (sbyte)1;
    }

    internal static unsafe void EndWithYes(CUpdateDeviceProfileDlg* e)
    {
        // Passes result code 6 to ffl; EndWithNo passes 7.
        ffl((CDialog*)e, 6);
    }

    internal static unsafe void EndWithNo(CUpdateDeviceProfileDlg* e)
    {
        ffl((CDialog*)e, 7);
    }

    /// <summary>
    /// Zeroes only the words at offsets 60, 80 and 84; all other fields keep whatever the memory
    /// held.
    /// </summary>
    internal static unsafe MwtUtlAccess* InitializeAccess(MwtUtlAccess* e)
    {
        *(int*)((IntPtr)e + 60) = 0;
        *(int*)((IntPtr)e + 80) = 0;
        *(int*)((IntPtr)e + 84) = 0;
        return e;
    }

    internal static unsafe void ReleaseAccess(MwtUtlAccess* e)
    {
        // The word at offset 0 is a module handle, passed to FreeLibrary only when it is nonzero.
        // The words at offsets 4 through 80 are then zeroed, while offsets 0 and 84 keep their
        // values.
        uint num = (uint)*(int*)e;
        if ((int)num != 0)
            FreeLibrary(num);
        *(int*)((IntPtr)e + 4) = 0;
        *(int*)((IntPtr)e + 8) = 0;
        *(int*)((IntPtr)e + 12) = 0;
        *(int*)((IntPtr)e + 16) = 0;
        *(int*)((IntPtr)e + 20) = 0;
        *(int*)((IntPtr)e + 24) = 0;
        *(int*)((IntPtr)e + 28) = 0;
        *(int*)((IntPtr)e + 48) = 0;
        *(int*)((IntPtr)e + 52) = 0;
        *(int*)((IntPtr)e + 56) = 0;
        *(int*)((IntPtr)e + 60) = 0;
        *(int*)((IntPtr)e + 64) = 0;
        *(int*)((IntPtr)e + 32) = 0;
        *(int*)((IntPtr)e + 36) = 0;
        *(int*)((IntPtr)e + 44) = 0;
        *(int*)((IntPtr)e + 40) = 0;
        *(int*)((IntPtr)e + 68) = 0;
        *(int*)((IntPtr)e + 72) = 0;
        *(int*)((IntPtr)e + 76) = 0;
        *(int*)((IntPtr)e + 80) = 0;
    }

    internal static unsafe CNetVar* CreateNetVar()
    {
        // Allocates 16 bytes and runs eky on them. flag is set only after eky returns, so the
        // finally block frees the memory only when eky throws. A null allocation returns null
        // without calling eky.
        CNetVar* pNetVar = (CNetVar*)@new(16U);
        bool flag = false;
        CNetVar* result;
        try
        {
            if ((IntPtr)pNetVar != (IntPtr)0)
            {
                result = Module1.eky(pNetVar);
                flag = true;
            }
            else
            {
                result = (CNetVar*)0;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
                delete((void*)pNetVar);
        }
        return result;
    }

    internal static unsafe void FreeCollection(std.cn* e)
    {
        delete((void*)*(int*)e);
    }

    /// <summary>
    /// Same erase walk as EraseMapTree, except that fdj is called on the field at offset 12 of each
    /// node before it is deleted.
    /// </summary>
    internal static unsafe void EraseCollectionTree(std.n* e, std.cv._Node* _Rootnode)
    {
        std.cv._Node* pointer = _Rootnode;
        if ((int)*(sbyte*)((IntPtr)_Rootnode + 21) != 0)
            return;
        do
        {
            Module1.EraseCollectionTree(e, (std.cv._Node*)*(int*)((IntPtr)pointer + 8));
            pointer = (std.cv._Node*)*(int*)pointer;
            fdj((ATL.NativeString*)((IntPtr)_Rootnode + 12));
            delete((void*)_Rootnode);
            _Rootnode = pointer;
        }
        while ((int)*(sbyte*)((IntPtr)pointer + 21) == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCollectionIteratorNotEqual(std.n.const_iterator* e, std.n.const_iterator* _Right)
    {
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        // Checks the owner words as IsMapIteratorNotEqual does, but returns true when the position
        // words are equal.
        return *(int*)((IntPtr)e + 4) == *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe std.cv._Node** GetCollectionHeadNode(std.n* e)
    {
        return (std.cv._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    internal static unsafe sbyte* GetCollectionNodeValue(std.cv._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 20);
    }

    internal static unsafe void ClearListElement(std.dp* allocator)
    {
        fdj((ATL.NativeString*)allocator);
    }

    internal static unsafe void ClearListNode(std.dh* allocator, std.cv._Node* _Ptr)
    {
        fdj((ATL.NativeString*)((IntPtr)_Ptr + 12));
    }

    internal static unsafe sbyte* GetCollectionNodeNilFlag(std.cv._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 21);
    }

    internal static unsafe std.cv._Node** GetCollectionLeftLink(std.cv._Node* _Pnode)
    {
        return (std.cv._Node**)_Pnode;
    }

    internal static unsafe std.cv._Node** GetCollectionParentLink(std.cv._Node* _Pnode)
    {
        return (std.cv._Node**)((IntPtr)_Pnode + 4);
    }

    internal static unsafe std.cv._Node** GetCollectionRightLink(std.cv._Node* _Pnode)
    {
        return (std.cv._Node**)((IntPtr)_Pnode + 8);
    }

    internal static unsafe void FreeCollectionNode(std.dh* allocator, std.cv._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The three pointers are cleared first, so capacity 0 leaves an empty vector and returns
    /// false. Above 268435455 it calls emf. That limit times the 16-byte element size is
    /// 4294967280, the largest such product below 2^32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveCapacity(std.IterRange* e, uint _Capacity)
    {
        *(int*)((IntPtr)e + 12) = 0;
        *(int*)((IntPtr)e + 16) = 0;
        *(int*)((IntPtr)e + 20) = 0;
        if (_Capacity == 0U)
            return false;
        if (268435455U < _Capacity)
            Module1.emf();
        // Allocation goes through the allocator at offset 8. Begin and end both start at the new
        // block, and capacity-end is begin + capacity * 16; for example, 4 elements at 0x1000 end
        // at 0x1040.
        NetVarSpace.StElemType* ptr = Module1.emg((std.NativeTraits*)((IntPtr)e + 8), _Capacity);
        *(int*)((IntPtr)e + 12) = (int)ptr;
        *(int*)((IntPtr)e + 16) = (int)ptr;
        *(int*)((IntPtr)e + 20) = (int)((IntPtr)ptr + (int)_Capacity * 16);
        return true;
    }

    internal static unsafe void FreeVectorStorage(std.cq* e)
    {
        delete((void*)*(int*)e);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStoreIteratorEqual(std.o.const_iterator* e, std.o.const_iterator* _Right)
    {
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) == *(int*)((IntPtr)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStoreIteratorNotEqual(std.o.const_iterator* e, std.o.const_iterator* _Right)
    {
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) != *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe std.cw._Node** GetStoreHeadNode(std.o* e)
    {
        return (std.cw._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    internal static unsafe sbyte* GetStoreNodeValue(std.cw._Node* _Pnode)
    {
        // For this node kind the value begins at offset 40, and its flag is at 41 (see
        // GetMapNodeFlag).
        return (sbyte*)((IntPtr)_Pnode + 40);
    }

    internal static unsafe void FreeDequeStorage(std.du* e)
    {
        delete((void*)*(int*)e);
    }

    /// <summary>
    /// Calls fdj on each 4-byte element in [_First, _Last) but frees no memory; an empty range does
    /// nothing.
    /// </summary>
    internal static unsafe void DestroyElementRange(std.ElementVector* e, ATL.NativeString* _First, ATL.NativeString* _Last)
    {
        ATL.NativeString* element = _First;
        if (_First == _Last)
            return;
        do
        {
            fdj(element);
            element = (ATL.NativeString*)((IntPtr)element + 4);
        }
        while (element != _Last);
    }

    internal static unsafe void FreeElementBlock(std.NativeEntry* allocator, ATL.NativeString* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void ClearElementVector(std.ElementVector* e)
    {
        // A zero begin pointer skips both the per-element fdj calls and the delete, but the three
        // pointers are zeroed either way.
        uint num1 = (uint)*(int*)((IntPtr)e + 12);
        if (num1 != 0U)
        {
            ATL.NativeString* pEnd = (ATL.NativeString*)*(int*)((IntPtr)e + 16);
            ATL.NativeString* ahPtr = (ATL.NativeString*)num1;
            if (ahPtr != pEnd)
            {
                do
                {
                    fdj(ahPtr);
                    ahPtr = (ATL.NativeString*)((IntPtr)ahPtr + 4);
                }
                while (ahPtr != pEnd);
            }
            delete((void*)*(int*)((IntPtr)e + 12));
        }
        *(int*)((IntPtr)e + 12) = 0;
        *(int*)((IntPtr)e + 16) = 0;
        *(int*)((IntPtr)e + 20) = 0;
    }

    internal static unsafe void EraseMapNode(std.dj* allocator, std.cw._Node* _Ptr)
    {
        // Hands the node to ena and does nothing else.
        Module1.ena(_Ptr);
    }

    internal static unsafe sbyte* GetMapNodeFlag(std.cw._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 41);
    }

    internal static unsafe std.cw._Node** GetMapNodeLeftLink(std.cw._Node* _Pnode)
    {
        return (std.cw._Node**)_Pnode;
    }

    internal static unsafe std.cw._Node** GetMapNodeParentLink(std.cw._Node* _Pnode)
    {
        return (std.cw._Node**)((IntPtr)_Pnode + 4);
    }

    internal static unsafe std.cw._Node** GetMapNodeRightLink(std.cw._Node* _Pnode)
    {
        return (std.cw._Node**)((IntPtr)_Pnode + 8);
    }

    internal static unsafe void FreeMapNodeBlock(std.dj* allocator, std.cw._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeSetHolder(std.cr* e)
    {
        delete((void*)*(int*)e);
    }

    /// <summary>
    /// Same erase walk as EraseCollectionTree: fdj on offset 12, then delete, going right by
    /// recursion and left by the loop.
    /// </summary>
    internal static unsafe void EraseTreeNodes(std.TaskVector* e, std.cz._Node* _Rootnode)
    {
        std.cz._Node* pointer = _Rootnode;
        if ((int)*(sbyte*)((IntPtr)_Rootnode + 21) != 0)
            return;
        do
        {
            Module1.EraseTreeNodes(e, (std.cz._Node*)*(int*)((IntPtr)pointer + 8));
            pointer = (std.cz._Node*)*(int*)pointer;
            fdj((ATL.NativeString*)((IntPtr)_Rootnode + 12));
            delete((void*)_Rootnode);
            _Rootnode = pointer;
        }
        while ((int)*(sbyte*)((IntPtr)pointer + 21) == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTreeIteratorNotEqual(std.TaskVector.const_iterator* e, std.TaskVector.const_iterator* _Right)
    {
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        // Despite its name, returns true when the position words are equal, after the same
        // owner-word check.
        return *(int*)((IntPtr)e + 4) == *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe std.cz._Node** GetTreeRootNode(std.TaskVector* e)
    {
        // Same head lookup as GetMapHeadNode: the word at container offset 24 plus 4.
        return (std.cz._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    internal static unsafe sbyte* GetTreeNodeValueField(std.cz._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 20);
    }

    internal static unsafe void ClearTreeElement(std.dr* allocator)
    {
        fdj((ATL.NativeString*)allocator);
    }

    internal static unsafe void ClearTreeNode(std.dk* allocator, std.cz._Node* _Ptr)
    {
        fdj((ATL.NativeString*)((IntPtr)_Ptr + 12));
    }

    internal static unsafe sbyte* GetTreeNodeFlag(std.cz._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 21);
    }

    internal static unsafe std.cz._Node** GetTreeLeftLinkB(std.cz._Node* _Pnode)
    {
        return (std.cz._Node**)_Pnode;
    }

    internal static unsafe std.cz._Node** GetTreeParentLinkB(std.cz._Node* _Pnode)
    {
        return (std.cz._Node**)((IntPtr)_Pnode + 4);
    }

    internal static unsafe std.cz._Node** GetTreeRightLinkB(std.cz._Node* _Pnode)
    {
        return (std.cz._Node**)((IntPtr)_Pnode + 8);
    }

    internal static unsafe void FreeTreeNodeBlock(std.dk* allocator, std.cz._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeListHolder(std.cs* e)
    {
        delete((void*)*(int*)e);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsListIteratorNotEqual(std.s.const_iterator* e, std.s.const_iterator* _Right)
    {
        // Returns true when the position words are equal, after the owner-word check.
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) == *(int*)((IntPtr)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsListIteratorEqual(std.s.const_iterator* e, std.s.const_iterator* _Right)
    {
        // Returns true when the position words differ, after the same owner-word check.
        int num1 = *(int*)e;
        int num2 = num1 != 0 ? 1 : 0;
        if (num2 == 0 || num1 != *(int*)_Right)
            _invalid_parameter_noinfo();
        return *(int*)((IntPtr)e + 4) != *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe std.da._Node** GetListHeadNode(std.s* e)
    {
        return (std.da._Node**)(*(int*)((IntPtr)e + 24) + 4);
    }

    internal static unsafe sbyte* GetListNodeValue(std.da._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 40);
    }

    internal static unsafe void FreeSequenceHolder(std.cp* e)
    {
        delete((void*)*(int*)e);
    }

    internal static unsafe void FillElementRange(std.IterRange* e, NetVarSpace.StElemType* _First, NetVarSpace.StElemType* _Last)
    {
        std._Nonscalar_ptr_iterator_tag val = default(std._Nonscalar_ptr_iterator_tag);
        // Passes the range and the allocator at offset 8 to eov with a default-constructed tag.
        Module1.eov(_First, _Last, (std.NativeTraits*)((IntPtr)e + 8), val);
    }

    internal static unsafe void FreeElementArray(std.NativeTraits* allocator, NetVarSpace.StElemType* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void ClearElementArray(std.IterRange* e)
    {
        // Processes [begin, end) with eov, then frees the block at begin. The three pointers are
        // zeroed whether or not a block was present.
        uint num = (uint)*(int*)((IntPtr)e + 12);
        if (num != 0U)
        {
            std._Nonscalar_ptr_iterator_tag val = default(std._Nonscalar_ptr_iterator_tag);
            Module1.eov((NetVarSpace.StElemType*)num, (NetVarSpace.StElemType*)*(int*)((IntPtr)e + 16), (std.NativeTraits*)((IntPtr)e + 8), val);
            delete((void*)*(int*)((IntPtr)e + 12));
        }
        *(int*)((IntPtr)e + 12) = 0;
        *(int*)((IntPtr)e + 16) = 0;
        *(int*)((IntPtr)e + 20) = 0;
    }

    internal static unsafe void FreeLinkedNode(std.dl* allocator, std.da._Node* _Ptr)
    {
        // Hands the node to epb and does nothing else.
        Module1.epb(_Ptr);
    }

    internal static unsafe sbyte* GetLinkedNodeFlag(std.da._Node* _Pnode)
    {
        // This node kind keeps its flag byte at offset 41, after a value that starts at 40.
        return (sbyte*)((IntPtr)_Pnode + 41);
    }

    internal static unsafe std.da._Node** GetLinkedLeftLink(std.da._Node* _Pnode)
    {
        return (std.da._Node**)_Pnode;
    }

    internal static unsafe std.da._Node** GetLinkedParentLink(std.da._Node* _Pnode)
    {
        return (std.da._Node**)((IntPtr)_Pnode + 4);
    }

    internal static unsafe std.da._Node** GetLinkedRightLink(std.da._Node* _Pnode)
    {
        return (std.da._Node**)((IntPtr)_Pnode + 8);
    }

    internal static unsafe void FreeLinkedNodeBlock(std.dl* allocator, std.da._Node* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void FreeNameHolder(std.ct* e)
    {
        delete((void*)*(int*)e);
    }
}
