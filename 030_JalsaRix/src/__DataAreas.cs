/*
 * Caches each data area's base address as a static void pointer. ctor fills all six from the
 * GetMemPtr of the class that declares the area. ResGlobalVars.ctor only casts and offsets these
 * values, so this ctor has to run first.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	
	    public class __DataAreas
	    {
	        public static unsafe void* M1_00000000_00000010;
	        public static unsafe void* M1_000007d0_00000040;
	        public static unsafe void* M1_00000bb8_00000080;
	        public static unsafe void* M1_00001388_00000080;
	        public static unsafe void* M1_00001408_00000080;
	        public static unsafe void* M2_00000000_00000004;
	        
	        [System.Runtime.CompilerServices.SpecialName]
	        public static unsafe void ctor()
	        {
	            M1_00000000_00000010 = M1_1.GetMemPtr();
	            M1_000007d0_00000040 = M1_2.GetMemPtr();
	            M1_00000bb8_00000080 = M1_3.GetMemPtr();
	            M1_00001388_00000080 = __TInfo0.GetMemPtr();
	            M1_00001408_00000080 = __TInfoDummy.GetMemPtr();
	            M2_00000000_00000004 = M2_1.GetMemPtr();
	        }
	    }
}
