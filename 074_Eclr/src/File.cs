namespace Eclr
{
    using System;
    using System.IO;

    /// <summary>
    /// File handle backed by one of a fixed number of shared slots; the I/O bodies are placeholders
    /// for runtime code.
    /// </summary>
    [Obsolete("Please use class 'System.IO.File' instead")]
    public class File
    {
        #region constants

        //-----------------------------------------------------------------------

        [Managed]
        const ushort nFileSlot = 8;

        #endregion //constants

        #region fields

        //-----------------------------------------------------------------------

        [Managed]
        [ArrayShape(nFileSlot)]
        static File[] FileSlotList;



        /// <summary>
        /// Null-terminated byte string compared by IsAlreadyOpen.
        /// </summary>
        public unsafe byte* FileName;        //!< backup of pathname

        /// <summary>
        /// A 1-based slot number, where 0 means no slot; the slot index is TableEntry-1.
        /// </summary>
        public ushort TableEntry;     //!< slot in FileSlotList

        /// <summary>
        /// Only files with this flag set count in IsAlreadyOpen.
        /// </summary>
        public bool IsUsed;           //!< true if handle has been used by this File instance

        /// <summary>
        /// Set while a caller holds the slot; GetFreeFileSlot never hands out a reserved slot.
        /// </summary>
        public bool IsReserved;		//!< true if mmEntry is reserved

        #endregion //fields

        #region construction

        //------------------------------------------------------------------------
        /// <summary>
        /// Creates the File object
        /// </summary>
        [Managed]
        public File()
        {
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Destroys the File object
        /// </summary>
        [Managed]
        ~File()
        {
            // The finalizer closes the file so the handle is released even if the caller forgot.
            Close();
        }



        #endregion

        #region methods

        //------------------------------------------------------------------------
        /// <summary>
        /// Opens or creates the named file according to fileMode
        /// </summary>
        /// <param name="pathName">
        /// Pointer to the null terminated string that identifies a file to open or create.
        /// </param>
        /// <param name="fileMode">
        /// Indicates how this file should be opened.
        /// </param>
        /// <returns>True, if the file could be open; otherwise false</returns>
        unsafe public bool Open(byte* pathName, ushort fileMode)
        {
            // Stub; returns false, so the file is never opened here.
            return false;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Reads count bytes from the file store it into buffer at position offset
        /// </summary>
        /// <param name="buffer">Pointer to the data buffer</param>
        /// <param name="offset">Target position in buffer where data are copied at</param>
        /// <param name="count">Number of bytes to read</param>
        /// <returns>Number of bytes copied</returns>
        unsafe public int Read(void* buffer, uint offset, uint count)
        {
            // Data lands at buffer + offset; the caller must size the buffer for offset + count
            // bytes.
            return 0;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Writes count bytes of buffer at position offset to the file
        /// </summary>
        /// <param name="buffer">Pointer to the data buffer</param>
        /// <param name="offset">Source position in buffer where the data should copied from</param>
        /// <param name="count">Number of bytes to write</param>
        /// <returns>Number of bytes written</returns>
        unsafe public int Write(void* buffer, uint offset, uint count)
        {
            // Reads from buffer + offset.
            return 0;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Changes the filepointer by offset to a new position depending on origin
        /// </summary>
        /// <param name="offset">number of bytes to move</param>
        /// <param name="origin">Direction to move: if negativ or positiv</param>
        /// <returns>The new filepointer or if origin == End the file size</returns>
        public int Seek(int offset, ushort origin)
        {
            // Origin takes FileSeekOrigin values: 0 is the beginning, 1 the current position and 2
            // the end.
            return 0;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Returns the current position of the file pointer
        /// </summary>
        /// <returns>The current position of the file pointer</returns>
        public int Tell()
        {
            return 0;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Closes the file
        /// </summary>
        /// <remarks>
        /// It is also called by Destructor if file was not yet closed
        /// </remarks>
        /// <returns>True if the file could be successfully closed</returns>
        public bool Close()
        {
            // Stub; returns false. The finalizer also calls it.
            return false;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Deletes the file
        /// </summary>
        /// <param name="pathName"> Pointer to the name of the file to be deleted</param>
        /// <returns>True, if the file could be successfully deleted</returns>
        unsafe public static bool Delete(byte* pathName)
        {
            // Stub; no file is removed.
            return false;
        }

        #endregion

        #region static methods

        /// <summary>
        /// The table is created once with eight empty slots before any slot method runs.
        /// </summary>
        [Managed]
        static File()
        {
            FileSlotList = new File[nFileSlot];
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Gets the next free slot in file mount table
        /// </summary>
        [Managed]
        public static File GetFreeFileSlot()
        {
            // Null is returned when all eight slots are reserved.
            File zFile = null;
            File[] syncRoot;

            // The slot table itself is the lock, so the reservation state is checked and changed
            // atomically.
            lock(syncRoot = FileSlotList)
            {
                bool bReserved = false;
                // loop over all entries
                for (ushort i = 0; i < nFileSlot; i++)
                {
                    // First reuse an existing File whose reservation has been released, before
                    // allocating a new one.
                    zFile = FileSlotList[i];
                    // check reserved entries
                    if ((zFile != null) && !zFile.IsReserved)
                    {
                        zFile.IsReserved = true;
                        bReserved = true;
                        break;
                    }
                    // Cleared so that a non-matching entry is never returned.
                    zFile = null;
                }

                // allocate a new slot
                if (!bReserved)
                {
                    for (ushort i = 0; i < nFileSlot; i++)
                    {
                        if (FileSlotList[i] == null)
                        {
                            zFile = new File();
                            // Slots are stored 1-based, so array index 0 becomes table entry 1.
                            zFile.TableEntry = (ushort)(i + 1);
                            zFile.IsReserved = true;
                            FileSlotList[i] = zFile;
                            break;
                        }
                    }
                }
            }
            return zFile;
        }


        //----------------------------------------------------------------
        /// <summary>
        /// Gets the file instance that is representing the file
        /// at table entry nTableEntry
        /// </summary>
        /// <param name="nTableEntry">Position in file mount table</param>
        /// <returns>Object of file or null if no file could be found</returns>
        [Managed]
        public static File GetFileAtSlot(ushort nTableEntry)
        {
            File zFile = null;
            File[] syncRoot;

            lock(syncRoot = FileSlotList)
            {
                // Because of the 1-based numbering, entry 0 is rejected and entries 1 to 8 map to
                // indices 0 to 7; nTableEntry is promoted to int, so 0-1 is -1, not a wrapped
                // value.
                if (((nTableEntry-1) >= 0) && ((nTableEntry-1) < nFileSlot))
                {
                    zFile = FileSlotList[nTableEntry-1];
                }
            }
            return zFile;
        }


        //----------------------------------------------------------------
        /// <summary>
        /// Returns wether the filename is already used in currently open files
        /// </summary>
        /// <param name="fileName">The filename to check</param>
        /// <returns>True if an open file uses the filename</returns>
        [Managed]
        unsafe public static bool IsAlreadyOpen(byte* fileName)
        {
            bool isUsed = false;
            File[] syncRoot;

            lock(syncRoot = FileSlotList)
            {
            for(ushort i = 0; i < nFileSlot; i++)
            {
                // Reserved slots that are not in use are ignored, and the name is compared byte by
                // byte as a null-terminated string.
                if ( (FileSlotList[i] != null) &&
                        FileSlotList[i].IsUsed &&     // look into IsUsed or IsReserved
                         (Helper.StrCmp(FileSlotList[i].FileName, fileName) == 0) )
                {
                    isUsed = true;
                    break;
                }
            }
            }

            return isUsed;
        }

        #endregion
    }
}
