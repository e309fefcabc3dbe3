/*
 * Reads and writes one value named by a text path through a DebugValueInternal. The constructor
 * encodes the path to UTF-8 once and reads straight away, so TypeCode holds a value from the
 * start. Each access pins the path bytes and passes them, with the app-domain handle, to the
 * internal object. After a read, that object reports the type code, an out-of-memory flag and a
 * raw value pointer.
 */
namespace Eclr
{
    using System;
    using System.Text;

    [Managed]
    public class DataAccessValue
    {
        private DebugValueInternal m_valueInternal;
        private byte[] m_pathUTF8;
        private object m_value;
        private TypeCode m_type;

        public DataAccessValue(string accessPath)
        {
            m_valueInternal = new DebugValueInternal();
            // The path must not be empty, because pinning element 0 of a zero-length array in
            // ReadValue throws IndexOutOfRangeException.
            m_pathUTF8 = Encoding.UTF8.GetBytes(accessPath);
            ReadValue();
        }

        unsafe public object ReadValue()
        {
            fixed (byte* pathPointer = &m_pathUTF8[0])
            {
                // call DataAccessValueStorage to read the value:
                m_value = m_valueInternal.ReadValue(
                    Environment.AppDomainHandle,
                    m_value,
                    pathPointer,
                    m_pathUTF8.Length
                );
            }
            // Queried after each read so that m_type describes the value just returned.
            m_type = (TypeCode)m_valueInternal.GetTypeCode();

            // A null result is returned normally unless the internal flag also reports memory
            // exhaustion.
            if (m_value == null  &&  m_valueInternal.IsOutOfMemoryError())
            {
                throw new OutOfMemoryException();
            }

            return m_value;
        }

        // Reads the value from the data access path.
        // Returns 0 if the value is not an integral of at most 32 bit.
        unsafe public int ReadInt()
        {
            // Re-reading first keeps the raw pointer and m_type in step with the current value.
            ReadValue();

            int returnValue = 0;
            void* pRawValue = m_valueInternal.GetValueRef();
            if (pRawValue != null)
            {
                // Each case widens by its own signedness, so an SByte of -1 gives -1 and a Byte of
                // 255 gives 255. Any other code leaves 0, so check TypeCode to tell a real 0
                // apart.
                switch (m_type)
                {
                    case TypeCode.SByte:
                        returnValue = *(SByte*)pRawValue;
                        break;
                    case TypeCode.Byte:
                        returnValue = *(Byte*)pRawValue;
                        break;
                    case TypeCode.Int16:
                        returnValue = *(Int16*)pRawValue;
                        break;
                    case TypeCode.UInt16:
                    case TypeCode.Char:
                        returnValue = *(UInt16*)pRawValue;
                        break;
                    case TypeCode.Int32:
                        returnValue = *(Int32*)pRawValue;
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only forwards the value; m_value and m_type keep the last read until ReadValue runs
        /// again.
        /// </summary>
        unsafe public bool WriteValue(object value)
        {
            bool retVal = false;
            fixed (byte* pathPointer = &m_pathUTF8[0])
            {
                // call DataAccessValueStorage to write the value:
                retVal = m_valueInternal.WriteValue(
                    Environment.AppDomainHandle,
                    value,
                    pathPointer,
                    m_pathUTF8.Length
                );
            }

            return retVal;
        }

        public TypeCode TypeCode
        {
            get { return m_type; }
        }
    }

    /// <summary>
    /// Its methods report on the most recent ReadValue call: GetTypeCode, IsOutOfMemoryError and
    /// GetValueRef.
    /// </summary>
    [Native]
    internal class DebugValueInternal
    {
        public DebugValueInternal()
        {
        }

        /// <summary>
        /// This class is implemented within eclr->kernel (dataaccess.cpp)
        /// All methods used here are implemented there as well.
        /// </summary>
        unsafe public object ReadValue(void* appDomainHandle, object value, byte* pPath, int pathLength)
        {
            return null;
        }

        unsafe public bool WriteValue(void* appDomainHandle, object value, byte* pPath, int pathLength)
        {
            return false;
        }

        public bool IsOutOfMemoryError()
        {
            return false;
        }

        public int GetTypeCode()
        {
            return 0; // 0 == TypeCode.Empty
        }

        unsafe public void* GetValueRef()
        {
            return null;
        }
    }
}
