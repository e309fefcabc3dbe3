namespace JalsaRix
{
	using System.Iec61131Lib;
	using Eclr.Pcos;

	#region ApplicationName
	/// <summary>
	/// defining some string constants in a struct file. This is necessary
	/// because string constants are not CLS compliant (i.e. can't be used
	/// in eCLR and eCOS)
	/// </summary>
	public struct ApplicationName
	{
		/// <summary>
		/// containing the project name entered in the IDE
		/// </summary>
		public static IecString80 ProjectName;
		/// <summary>
		/// containing the used configuration name
		/// </summary>
		public static IecString80 ConfigurationName;
		/// <summary>
		/// containing the used resource name
		/// </summary>
		public static IecString80 ResourceName;

		/// <summary>
		/// Sets each name's capacity to 80, matching the IecString80 type, before the static fields
		/// are used. A name longer than 80 cannot be held.
		/// </summary>
		static ApplicationName()
		{
			ProjectName.s.maximumLength = 80;
			ConfigurationName.s.maximumLength = 80;
			ResourceName.s.maximumLength = 80;
		}
	}
	#endregion

	#region StringConstants
	/// <summary>
	/// defining the global string constant defined in the IDE. Since string constants
	/// are not CLS compliant (i.e. can't be used in eCLR and eCOS) this variable contains
	/// all the string constants used in the CoDeSys Project. 
	/// </summary>
	public class __StringConstants
	{
		/// <summary>
		/// located at index StringConstantIndex in the string constant layout
		/// variable scl (processed by the communication layer)
		/// </summary>
		public static __StringConstantLayout scl;
	}
	#endregion

	#region 资源
	/// <summary>
	/// comprising all declarations of all global variables and tasks defined
	/// in the CoDeSys resource object.
	/// </summary>
	[RESOURCE]
	public class __资源
	{
		/// <summary>
		/// the task internally triggering the execution process of all programms assigned to
		/// the task "test".
		/// </summary>
		[TASK]
		static __test test;
		/// <summary>
		/// the task internally triggering the execution process of all programms assigned to
		/// the task "default".
		/// </summary>
		[TASK]
		static __default @default;


		/// <summary>
		/// calls the task specific process of the overall execution process. It is called
		/// by the POU "test" being generated for each task. Do call the pre- and post cycle
		/// method that they are called in the right order!
		/// </summary>
		static void __Process_test()
		{
			// Every cycle of this task is framed by Resource.PreCycle and Resource.PostCycle
			// around the task's processing. The two must stay in this order and stay paired, as in
			// __Process_default.
			Resource.PreCycle();
			test.__Process();
			Resource.PostCycle();
		}

		/// <summary>
		/// calls the task specific process of the overall execution process. It is called
		/// by the POU "default" being generated for each task. Do call the pre- and post cycle
		/// method that they are called in the right order!
		/// </summary>
		static void __Process_default()
		{
			// Uses the same PreCycle, process, PostCycle order as __Process_test, so that each
			// task cycle is framed the same way.
			Resource.PreCycle();
			@default.__Process();
			Resource.PostCycle();
		}
		
		/// <summary>
		/// This hook is empty, so inputs and outputs get no extra preparation before
		/// initialization.
		/// </summary>
		public static void __PreInitializeIOs()
		{
		}
	}
	#endregion
}
