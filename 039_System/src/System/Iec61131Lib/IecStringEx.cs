namespace System.Iec61131Lib
{
    public partial struct IecStringEx
    {
        /// <summary>
        /// The characters follow the two length fields directly, zero terminated.
        /// </summary>
        public unsafe byte* GetIecString()
        {
            fixed (IecStringEx* p = &this)
            {
                return (byte*)(p + 1);
            }
        }
    }
}
