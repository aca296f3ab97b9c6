/*
 * Truncates a string to at most size characters and passes null through; ("abcdef", 3) gives
 * "abc", ("ab", 3) gives "ab", and a negative size makes Substring throw.
 */
using System;

namespace PinPointWebService.Util
{
    class StringUtil
    {
        public static String getSubstring(string value, int size)
        {
            if (value != null)
            {
                if (value.Length >= size)
                {
                    return value.Substring(0, size);
                }
                else
                {
                    return value;
                }
            }
            else
            {
                return value; 
            }
        }
    }
}
