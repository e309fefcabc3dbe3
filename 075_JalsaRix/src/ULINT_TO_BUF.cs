/*
 * Copies BUF_CNT bytes from SRC into BUFFER at offset BUF_OFFS on each rising edge of REQ,
 * reversing each 8-byte group when the byte order must change. __Process validates in a fixed
 * order and returns at the first failure with ERROR true, DONE false and a STATUS code; otherwise
 * it copies and sets DONE. lastVal holds REQ from one call to the next, so the outputs persist
 * until REQ falls and are then cleared.
 */
using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class ULINT_TO_BUF
    {

        [VAR_INPUT("BOOL")]   public bool REQ;
        [VAR_INPUT("BOOL")]   public bool BUF_FORMAT; 
        [VAR_INPUT("DINT")]   public int BUF_OFFS;
        [VAR_INPUT("DINT")]   public int BUF_CNT; 

        /// <summary>
        /// Previous REQ. It is set before the checks, so a failing request uses up its rising edge
        /// and is not retried each cycle.
        /// </summary>
        public bool lastVal;

        [VAR_OUTPUT("BOOL")]   public bool DONE; 
        [VAR_OUTPUT("BOOL")]   public bool ERROR; 
        [VAR_OUTPUT("INT")]    public short STATUS;  

        [VAR_IN_OUT("ANY")] public Any SRC;
        [VAR_IN_OUT("ANY")] public Any BUFFER;

public ULINT_TO_BUF()
        {
        }
        public void __Init()
        {
        }


        public unsafe void __Process()
        {

            if(REQ && (!lastVal ))
            {
                int sizeOfBaseType = sizeof(UInt64);
                lastVal = REQ;

                // STATUS codes in order: 1 null pointer, 11 same start address, 3 buffer range, 2
                // source too short, 5 count not a multiple of 8.
                if((SRC.pValue==null)||(BUFFER.pValue==null))
                {
                    ERROR = true;
                    DONE = false;
                    STATUS = 1;
                    return;
                }
                
                if(SRC.pValue==BUFFER.pValue)
                {
                    ERROR = true;
                    DONE = false;
                    STATUS = 11;
                    return;
                }
                // A negative count or offset is rejected here as too long.
                if((BUF_CNT<0)||(BUF_OFFS<0)||(BUFFER.nLength<(uint)(BUF_CNT+BUF_OFFS)))
                {
                    ERROR = true;
                    DONE = false;
                    STATUS = 3;
                    return;
                }
                // Tested after the BUFFER range, so STATUS 3 wins when both lengths are too short.
                if(SRC.nLength<(uint)BUF_CNT)
                {
                    ERROR = true;
                    DONE = false;
                    STATUS = 2;
                    return;
                }
                    
                bool changeOrder = false;
                
                // Reversal happens exactly when Helper.IsLittleEndian() equals BUF_FORMAT.
                if((Helper.IsLittleEndian()==BUF_FORMAT))
                {
                    changeOrder = true;
                }
                
                // Holds for the plain copy too: BUF_CNT 8 passes, while 9 gives STATUS 5.
                if((BUF_CNT % sizeOfBaseType)!=0)
                {
                    ERROR = true;
                    DONE = false;
                    STATUS = 5;
                    return;
                }
             
                byte * pSrc = (byte*)SRC.pValue;
                byte * pDest = (byte*)BUFFER.pValue;

                if(changeOrder)
                {
                    int size = BUF_CNT / sizeOfBaseType;
                    for (int i = 0; i < size; i++)
                    {
                        for (int j = 0; j < sizeOfBaseType; j++)
                        {
                            // Byte j of each group comes from byte 7 - j of the matching source
                            // group, so the second value's source bytes 8 to 15 are written to
                            // BUF_OFFS + 8 onward in reverse order.
                            pDest[BUF_OFFS +( i * sizeOfBaseType) + j] = pSrc[(i*sizeOfBaseType)+((sizeOfBaseType-1)-j)];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < BUF_CNT; i++)
                    {
                        pDest[BUF_OFFS + i]=pSrc[i];
                    }                    
                }
                
                ERROR = false;
                DONE = true;
                STATUS = 0;                
            }
            
            // Outputs are reset on the falling edge, so results are visible only while REQ stays
            // TRUE.
            if(!REQ && lastVal)
            {
                DONE = false;
                ERROR = false;
                STATUS = 0;                
            }
            lastVal = REQ;
        }
    }
}
