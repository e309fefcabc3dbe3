/*
 * Holds the project, configuration and resource names as three shared static IEC strings, each
 * capped at 80 characters.
 */
namespace JalsaRix
{
    using System.Runtime.CompilerServices;
    using System.Iec61131Lib;
    
    public struct ApplicationName
    {
        public static System.Iec61131Lib.IecString80 ProjectName;

        public static System.Iec61131Lib.IecString80 ConfigurationName;

        public static System.Iec61131Lib.IecString80 ResourceName;
        
        /// <summary>
        /// Runs once before any static field is first accessed, so each cap is set before a name is
        /// stored.
        /// </summary>
        static  ApplicationName()
        {
            ApplicationName.ProjectName.s.maximumLength = 80;
            ApplicationName.ConfigurationName.s.maximumLength = 80;
            ApplicationName.ResourceName.s.maximumLength = 80;
        }
    }
}
