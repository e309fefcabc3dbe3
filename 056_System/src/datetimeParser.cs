/*
 * Helpers that inspect a date or time string at a given position and report, through num_parsed,
 * how many characters they matched, or -1 on failure. Name and separator matching all go through
 * ParseString, which compares case-insensitively under the invariant culture.
 */
namespace System
  {
using System;
  using System.Globalization;
   
    internal class DateTimeParser
      {
    /*Get an integer value from a string. If successful,
    *pos will be adjusted to point to the first space following
    *the number parsed.  
    */
    private static int ParseNumber(String s, int valuePos,
      int min_digits, int digits, bool leadingzero, bool sloppy_parsing, out int num_parsed)
          {
       int num = 0;
       
   	  if (sloppy_parsing)
   	    leadingzero = false;

       int i;
       // Without a required leading zero, digits shrinks to the run of digits present, up to the
       // limit: with a limit of 2, "7:30" gives 1 and "12:30" gives 2; min_digits then decides if
       // the run is long enough.
       if (! leadingzero)
       	 {
         int ndigits = 0;
         for (i = valuePos; i < s.Length && i < digits + valuePos; i++)
               {
           if (!Char.IsDigit(s[i]))
         	 break;
           ndigits++;
               }
         digits = ndigits;
         }
       
       if (digits < min_digits)  {
         num_parsed = -1;
         return 0;
       }
   
       // With leading zeros required, the full width must still remain in the string.
       if (s.Length - valuePos < digits)  {
         num_parsed = -1;
         return 0;
       }
   
       for (i = valuePos; i < digits + valuePos; i++)
        {
         char c = s[i];
   
         if (!Char.IsDigit(c)) {
      	   num_parsed = -1;
         return 0;
         }
   
         num = num*10 + (byte)(c - '0');
       }
   
       num_parsed = digits;
       
       return num;
    } /* ParseNumber */

    /*pos will be adjusted to point to the first space following the month name*/
    private static int ParseEnum(String s, int sPos, String[] values,
          	 	      String[] invValues,
          	 	      bool exact,
          	     	      out int num_parsed) {
    	// Scans from the last entry down and returns the first index that matches; when not exact
    	// and the invariant name is longer, it is tried before the culture's name, and empty
    	// entries are skipped.
    	for (int i = values.Length-1; i >= 0; i--)
      {
        if (!exact && invValues[i].Length > values[i].Length)
          {
            if (invValues[i].Length > 0 &&
                   ParseString(s, sPos, 0, invValues[i], out num_parsed))
              {
                return (i);
              }

            if (values[i].Length > 0 &&
                   ParseString(s, sPos, 0, values[i], out num_parsed))
              {
                return (i);
              }
          }
        else
          {
            if (values[i].Length > 0 &&
                   ParseString(s, sPos, 0, values[i], out num_parsed))
              {
                return (i);
              }
            
            if (!exact && invValues[i].Length > 0 &&
                   ParseString(s, sPos, 0, invValues[i], out num_parsed))
              {
                return (i);
              }
          }
      }
    num_parsed = -1;
    return -1;
}

    private static bool ParseString(String s, int sPos, int maxlength, String value, out int num_parsed) {
      // Zero or less means compare the whole value, which needs that many characters left at sPos.
      if (maxlength <= 0)
        maxlength = value.Length;
    
      if (sPos + maxlength <= s.Length
       && String.Compare(s, sPos, value, 0, maxlength, true, CultureInfo.InvariantCulture) == 0)
        {
          num_parsed = maxlength;
          return true;
        }
      num_parsed = -1;
      return false;
    }

    private static bool ParseTimeSeparator(String s, int sPos, DateTimeFormatInfo dfi, bool exact, out
int num_parsed) {
      // Outside exact mode a plain colon is accepted besides the culture's separator.
      return	  (ParseString(s, sPos, 0, dfi.TimeSeparator, out num_parsed)
    	  || (! exact && ParseString(s, sPos, 0, ":", out num_parsed)));
    }

    private static bool ParseDateSeparator(String s, int sPos, DateTimeFormatInfo dfi, bool exact, out int
num_parsed) {
      // sPos must index a character of s; any single non-separator, non-digit, non-letter counts,
      // but exact mode accepts only a slash.
      num_parsed = -1;
      if (exact && (s[sPos] != '/'))
        return false;
      
      if ((ParseTimeSeparator(s, sPos, dfi, exact, out num_parsed))
       || Char.IsDigit(s[sPos]) || Char.IsLetter(s[sPos]))
        return false;
          
      num_parsed = 1;
      return true;
    }

    private static bool IsLetter(String s, int pos) {
      if (pos < s.Length)
      {
        return Char.IsLetter(s[pos]);
      }

      return false;
}
    }
}
