/*
 * Filters log messages against a configured level before passing them on to AddMessageEx.
 */
namespace Syritia.Eclr
{
    public partial class MSILv2ErrorLogger
    {
        private string m_sResourceName;
        private string m_sPathOfResFiles;
        private int m_nLoggingLevel;


        public void AddMessage(string sMessage, int nLoggingLevel)
        {
            // A configured level of 0 turns logging off. Otherwise a message passes only if its
            // level is at least the configured one; with a setting of 2, level 1 is dropped and
            // level 3 is kept.
            if (m_nLoggingLevel != 0)  // if != Off
            {
                if (nLoggingLevel >= m_nLoggingLevel)
                {
                    AddMessageEx(sMessage);
                }
            }
        }

        public void AddMessage(string sMessage)
        {
            // Messages without a level are treated as errors.
            AddMessage(sMessage, (int)T_eLoggingLevel.Errors);
        }
    }
}
