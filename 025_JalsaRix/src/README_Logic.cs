namespace JalsaRix
{
	using System.Iec61131Lib;

	/// <summary>
	/// The project's README program: a program that holds the project's notes and no code, so each
	/// cycle does nothing.
	/// </summary>
	[System.Iec61131Lib.PROGRAM()]
	public class README_Logic
	{
		public void __Init()
		{
		}

		public void __RInit()
		{
		}

		public void rctor()
		{
		}

		public void __Process()
		{
		}
	}
}
