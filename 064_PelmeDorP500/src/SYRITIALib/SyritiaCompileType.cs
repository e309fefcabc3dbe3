using System.Runtime.InteropServices;

namespace SYRITIALib 
{
	[TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaCompileType")]
	public enum SyritiaCompileType
	{
		/// <summary>
		/// Numbering starts at 1, so the implicit members are 2 to 5, e.g. syritiaCtWorksheet is 4.
		/// These values must match the COM library.
		/// </summary>
		syritiaCtMake = 1,
		syritiaCtBuild,
		syritiaCtPatch,
		syritiaCtWorksheet,
		syritiaCtDataTypes
	}
}
