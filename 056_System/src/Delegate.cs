/*
 * Holds a target object and a method handle, and classifies the handle as static or virtual when
 * the delegate is built, using MethodInfoInternal. Combine and Remove manage an invocation list
 * stored on the first delegate. Combine fills the first null slot or grows the array by four.
 * Remove nulls the entries that match. Equality compares target and handle by reference.
 */
using System;

namespace System
{

    // A Delegate is a callable entity. The CLI provides
    // gereral support for the creation of and manipulation 
    // of such objects, but imposes no semantic meaning on them
    // other than requiring them to be catagorized into callable
    // and non-callable sets.  We define callable to include 
    // static and virtual methods, closures, and instance
    // delegates. Non callable would include abstract and interface
    // methods.

    public abstract class Delegate
    {
        /// <summary>
        /// The object the method is bound to; Equals compares it by reference.
        /// </summary>
        protected internal object m_target;
        [CLSCompliant(false)]
        protected internal unsafe void* m_methodHndl;
        /// <summary>
        /// Further delegates to call; null entries are free places that Remove creates and Combine
        /// reuses.
        /// </summary>
        protected internal Delegate[] m_invokeList;
        [CLSCompliant(false)]
        protected internal ushort m_vslot;
        protected internal bool m_isStatic;
        protected internal bool m_isVirtual;

        [CLSCompliant(false)]
        protected unsafe Delegate(object target, void *methodHndl)
        {
            m_target = target;
            m_methodHndl = methodHndl;
            // The checks exclude each other, so a static handle never gets a virtual slot, and
            // m_vslot stays 0 unless the handle is virtual.
            if (MethodInfoInternal.IsStatic(m_methodHndl))
            {
                m_isStatic = true;
            }
            else if (MethodInfoInternal.IsVirtual(m_methodHndl))
            {
                m_isVirtual = true;

                // The cast keeps only the low 16 bits of the slot number.
                m_vslot = (ushort)MethodInfoInternal.GetVirtualSlot(m_methodHndl);
            }
        }

        public static Delegate Combine(Delegate a, Delegate b)
        {
            if (a == null)
                return b;
            if (b == null)
                return a;

            // i ends as the current list length (0 when a has no list) and is the index where b
            // goes if no free slot is found.
            int i = 0;

            if (a.m_invokeList != null)
            {
                i = a.m_invokeList.Length;
                for (int j = 0; j < i; j++)
                    if (a.m_invokeList[j] == null)
                    {
                        // Fills a slot emptied by Remove; a itself is changed and returned, and no
                        // new delegate is made.
                        a.m_invokeList[j] = b;
                        return a;
                    }
            }

            // Grows the list by four so the next three Combine calls fill null slots without
            // reallocating; for example, a list of length 4 becomes length 8 with b at index 4.
            Delegate[] invokeList = new Delegate[i + 4];
            for (int j = 0; j < i; j++)
                invokeList[j] = a.m_invokeList[j];

            invokeList[i] = b;
            a.m_invokeList = invokeList;

            return a;
        }

        public static Delegate Remove(Delegate source, Delegate value)
        {
            if (source == null)
                return null;
            if (value == null)
                return source;
            // When source itself is being removed, the first non-null entry of its list becomes
            // the delegate that is returned.
            if (source.Equals(value))
            {
                if (source.m_invokeList != null)
                {
                    for (int i = source.m_invokeList.Length, j = 0; j < i; j++)
                    {
                        Delegate slot = source.m_invokeList[j];
                        if (slot != null)
                        {
                            for (int k = j + 1; k < i; k++)
                            {
                                Delegate newSlot = source.m_invokeList[k];
                                // Appends each later entry to slot's own list, changing slot in
                                // place; Combine returns early when newSlot is null.
                                Delegate.Combine(slot, newSlot);
                            }
                            return slot;
                        }
                        else
                            continue;
                    }

                }
                // Source matched and its list held no non-null entries, so nothing remains.
                return null;
            }

            if (source.m_invokeList != null)
            {
                for (int i = source.m_invokeList.Length, j = 0; j < i; j++)
                {
                    Delegate slot = source.m_invokeList[j];
                    // Matches are set to null rather than shifted out, which leaves holes that
                    // Combine later refills; every match is cleared, not only the first.
                    if (slot != null && slot.Equals(value))
                        source.m_invokeList[j] = null;
                }
            }
            return source;
        }

        public override bool Equals(Object obj)
        {
            // Casts obj to Delegate, so an argument of another type throws InvalidCastException,
            // and null gives false.
            return Equals((Delegate)obj);
        }

        public override unsafe int GetHashCode()
        {
            // Hashes only the handle, truncated to int, so delegates that are equal by target and
            // handle share a hash.
            int hash = (int)m_methodHndl;
            return hash;
        }

        private unsafe bool Equals(Delegate d)
        {
            if (d == null)
                return false;

            // Reference comparison on the target; the invocation list and the flags play no part
            // in equality.
            if (m_target == d.m_target && m_methodHndl == d.m_methodHndl)
                return true;

            return false;
        }
    }
}
