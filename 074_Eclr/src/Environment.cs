namespace Eclr
{
    using System;

    public static class Environment
    {
        // although this member is documented and initialized, it only gets its final value by dongeneration process
        [Managed]
        unsafe public static void* AppDomainHandle;

        // NOICE: Managed static constructor -> for non-Clr and Clr
        [Managed]
        unsafe static Environment()
        {
            // AppDomainHandle is only accesible via Clr. Currently, it is no FCall but still we get the value from Clr.
            Object appDomainHandle = System.AppDomain.CurrentDomain.GetData("ECLR_APPDOMAIN_HANDLE");
            // Outside the runtime the key is absent and the handle stays null, which native stubs
            // must tolerate.
            if (appDomainHandle != null)
                AppDomainHandle = ((System.IntPtr)appDomainHandle).ToPointer();
        }

        public static UInt32 GetMicroTickCount()
        {
            // Ticks are 100 ns, so dividing by 10 gives microseconds; for example 25 ticks become
            // 2 µs. The cast to 32 bits wraps about every 71.6 minutes.
            return (UInt32) (DateTime.Now.Ticks / 10);
        }

        public static Boolean IsThreading()
        {
            return true;
        }

        public static Boolean IsEclr()
        {
            // False because this body only runs in the host environment.
            return false;
        }

        public static void SetInitialCulture(CultureId cultureId)
        {
        }

        /// <summary>
        /// Setting the culture has no effect here, so the getter always reports Invariant.
        /// </summary>
        public static CultureId GetInitialCulture()
        {
            return CultureId.Invariant;
        }
    }
}
