/*
 * Wraps an untyped pointer in a struct. Both the constructor and the explicit cast from void*
 * store the pointer exactly as given.
 */
namespace System {
    using System;
    using System.Runtime.CompilerServices;

    [CLSCompliant(false)]
    public struct UIntPtr {
        unsafe void* m_value; /* must be the only instance field*/

        public static readonly UIntPtr  Zero = new UIntPtr(); /* fills with zeros*/

        [CLSCompliant(false)]
        public unsafe UIntPtr(void* pointer) {
            m_value = pointer;
        }

        /// <summary>
        /// An explicit cast, so converting a void* needs a visible cast at the call site.
        /// </summary>
        public unsafe static explicit operator UIntPtr(void* pointer) {
            return new UIntPtr(pointer);
        }
        /// <summary>
        /// The hash is the pointer converted to int, so two instances holding the same pointer hash
        /// equally.
        /// </summary>
        public unsafe override int GetHashCode()
        {
            return (int) m_value;
        }
    }
}
