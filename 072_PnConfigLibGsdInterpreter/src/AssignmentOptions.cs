namespace PnConfigLib.Gsd.Interpreter
{
	/// <summary>
	/// Zero (New) is also the default of an uninitialised field, so an unset option behaves as New.
	/// </summary>
	internal enum AssignmentOptions
	{
		/// <summary>
		/// New
		/// </summary>
		New = 0,
		/// <summary>
		/// LanguageChange
		/// </summary>
		LanguageChange = 1,
		/// <summary>
		/// ModelChange
		/// </summary>
		ModelChange = 2,
	}
}
