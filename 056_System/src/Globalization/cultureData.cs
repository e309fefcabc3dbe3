/*
 * Keeps a six-slot table of supported cultures, each pairing fixed descriptive CultureInfoData
 * with a factory that builds the fuller CultureData on demand. The static constructor fills the
 * table. Lookups by LCID or name turn into a slot index, and neutral names resolve to a specific
 * culture. GetSupportedCultureData then builds each slot's CultureData once under a fast mutex and
 * hands the same instance to all later callers.
 */
using System;
using System.Internal;
using System.Runtime.CompilerServices;

namespace System.Globalization
{
    internal partial class CultureData
    {
        /// <summary>
        /// One table slot: info is fixed at construction, while data stays null until
        /// GetSupportedCultureData first runs createData, then is shared.
        /// </summary>
        private class CacheItem
        {
            internal CultureInfoData info;
            internal CultureData.FactoryMethod createData;
            internal CultureData data;

            internal CacheItem(CultureData.FactoryMethod factoryMethod, CultureInfoData info)
            {
                this.info = info;
                this.createData = factoryMethod;
            }
        }

        /// <summary>
        /// Length of the cache and bound of every linear scan; adding a culture needs this raised
        /// and the new slot filled in the static constructor, or scans reach a null slot.
        /// </summary>
        internal const int s_supportedCulturesCount = 6;

        private delegate CultureData FactoryMethod (CultureInfo cultureInfo);

        private static CacheItem[] cache;

        internal readonly CultureInfoData Data;

        internal readonly NumberFormatInfo NumberFormat;

        internal readonly TextInfo TextInfo;

        internal readonly DateTimeFormatInfo DateTimeFormat;

        internal readonly CompareInfo CompareInfo;

        internal Calendar Calendar;

        /// <summary>
        /// The array position is the CultureIndex used by the lookups, and each ParentLCID matches
        /// another slot's LCID, e.g. de-DE's 0x007 is the de entry's LCID.
        /// </summary>
        static CultureData () {
            cache = new CacheItem[s_supportedCulturesCount];
            CultureData.cache[0] = new CacheItem(new FactoryMethod(CreateInvariant), new CultureInfoData
                (
                0x007f, 0x007f, "", "iv", "IVL", "IVL", "Invariante Sprache (Invariantes Land)",
                "Invariant Language (Invariant Country)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures
                )
            );

            CultureData.cache[1] =
                    new CacheItem(new FactoryMethod(CultureData_de.Create), new CultureInfoData
                (0x007, 0x007f, "de", "deu", "Deutsch",
                  "German", CultureTypes.NeutralCultures));
            CultureData.cache[2] =
                    new CacheItem(new FactoryMethod(CultureData_de_DE.Create), new CultureInfoData
                (0x0407, 0x007, "de-DE", "deu", "Deutsch (Deutschland)",
                  "German (Germany)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures));

            CultureData.cache[3] =
                    new CacheItem(new FactoryMethod(CultureData_en.Create), new CultureInfoData
                (0x009, 0x007f, "en", "eng", "ENU", "Englisch",
                  "English", CultureTypes.NeutralCultures));
            CultureData.cache[4] =
                    new CacheItem(new FactoryMethod(CultureData_en_US.Create), new CultureInfoData
                (0x0409, 0x009, "en-US", "eng", "ENU", "Englisch (USA)",
                  "English (United States)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures));
            CultureData.cache[5] =
                    new CacheItem(new FactoryMethod(CultureData_en_GB.Create), new CultureInfoData
                (0x0809, 0x009, "en-GB", "eng", "ENG", "Englisch (Großbritannien)",
                  "English (United Kingdom)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures));
        } /* .cctor */

        /// <summary>
        /// Only Data and CompareInfo depend on the arguments; the format, text and calendar objects
        /// are fresh defaults, with a Gregorian calendar.
        /// </summary>
        internal CultureData(CultureInfo cultureInfo, CultureInfoData data)
        {
            this.Data = data;

            this.NumberFormat = new NumberFormatInfo();
            this.TextInfo = new TextInfo();
            this.DateTimeFormat = new DateTimeFormatInfo();
            this.CompareInfo = new CompareInfo(cultureInfo);
            this.Calendar = new GregorianCalendar();
        }

        internal CultureData(CultureInfo cultureInfo) : this(cultureInfo, GetSupportedCultureInfo(CultureIndex.Invariant))
        {
        }

        internal static CultureData CreateInvariant(CultureInfo cultureinfo) {
            return new CultureData(cultureinfo);
        }


        /// <summary>
        /// The factory runs outside the mutex, so racing threads may each build one; the re-check
        /// keeps only the first stored. Later cultureInfo arguments are ignored once the slot is
        /// filled.
        /// </summary>
        internal unsafe static CultureData GetSupportedCultureData(CultureIndex id, CultureInfo cultureInfo) {
            CacheItem item = cache[(int)id];
            if (item.data == null) {

                // Things don't work correctly if multiple people try to initialize at the same time.
                // We use a FastMutex here as our lock, because monitors are slow to init
                CultureData temp = item.createData(cultureInfo);
                void* handle = GCInternal.GCHeapHandle;
                MonitorInternal.FastMutexEnter(handle);

                // check again just in case someone got ahead of us
                if (item.data == null)
                        item.data = temp;
                MonitorInternal.FastMutexLeave(handle);
            }
            return item.data;
        }

        /// <summary>
        /// Neutral names become their first specific culture before the shared slot data is
        /// returned.
        /// </summary>
        internal static CultureData GetSpecificCultureData(String name, CultureInfo cultureInfo)
        {
            CultureIndex i = GetSpecificCultureId(name);
            if (i == CultureIndex.None) {
                throw new CultureNotFoundException();
            }
            return GetSupportedCultureData(i, cultureInfo);
        }


        internal static CultureInfoData GetSupportedCultureInfo(CultureIndex id)
        {
            return cache[(int)id].info;
        }

        internal static CultureInfoData GetSpecificCultureInfo(String name)
        {
            CultureIndex i = GetSpecificCultureId(name);
            if (i == CultureIndex.None) {
                throw new CultureNotFoundException();
            }
            return GetSupportedCultureInfo(i);
        }

        /// <summary>
        /// First slot whose LCID matches wins; null means no supported culture has that LCID.
        /// </summary>
        internal static String GetSupportedCultureName(int lcid)
        {
            for (int i = 0; i < s_supportedCulturesCount; i++) {
                if (cache[i].info.LCID == lcid) {
                    return cache[i].info.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as GetSupportedCultureName, returning the slot position or CultureIndex.None.
        /// </summary>
        internal static CultureIndex GetSupportedCultureId(int lcid)
        {
            for (int i = 0; i < s_supportedCulturesCount; i++) {
                if (cache[i].info.LCID == lcid) {
                    return (CultureIndex)i;
                }
            }

            return CultureIndex.None;
        }

        /// <summary>
        /// A neutral name gets a hyphen and the first slot starting with it wins: "en" becomes
        /// "en-", matching en-US at slot 4 before en-GB at slot 5. The invariant entry is flagged
        /// specific, so it returns unchanged.
        /// </summary>
        internal static CultureIndex GetSpecificCultureId(string name)
        {
            CultureIndex id = GetSupportedCultureId(name);
            if (id == CultureIndex.None) {
                throw new CultureNotFoundException();
            }
            CultureInfoData data = GetSupportedCultureInfo(id);
            if ((data.CultureType & CultureTypes.NeutralCultures) == CultureTypes.NeutralCultures) {
                string name2 = name + "-";
                for (int i = 0; i < s_supportedCulturesCount; i++) {
                    if (cache[i].info.Name.StartsWith(name2)) {
                        id = (CultureIndex)i;
                        break;
                    }
                }
            }
            return id;
        }
    }
}
