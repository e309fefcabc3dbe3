/*
 * Keeps a native language DLL pointer and forwards a help request for a help ID to Module1.dyj,
 * with 0 as third argument.
 */
using System;
using Syritia.Components;

namespace Syritia.Eclr
{
    public class LangDLLWrapper
    {
        private unsafe CUtlLanguageDLL* m_pLangDLL;

        public unsafe LangDLLWrapper(CUtlLanguageDLL* pLangDLL)
        {
            m_pLangDLL = pLangDLL;
        }

        public unsafe bool GetHelp(UInt32 uHlpId)
        {
            return Module1.dyj(m_pLangDLL, uHlpId, 0);
        }
    }
}
