/*
 * Converts between strings and bool, byte, short, int and decimal through Convert, with bool held
 * as "1" or "0".
 */
using System;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    //型変換を担います。
    static class TypeConversionExtensions
    {
        //bool
        public static bool ToBooleanExt(this string src)
        {
            // Any non-zero integer string is true, so "2" gives true; a null string converts to 0
            // and so to false, while empty or non-numeric text throws FormatException.
            return (Convert.ToInt32(src) == 0) ? false : true;
        }

        //byte
        public static byte ToByteExt(this string src)
        {
            // Values outside 0 to 255, such as "256", throw OverflowException.
            return Convert.ToByte(src);
        }

        //short
        public static short ToInt16Ext(this string src)
        {
            return Convert.ToInt16(src);
        }

        //int
        public static int ToInt32Ext(this string src)
        {
            return Convert.ToInt32(src);
        }

        //decimal
        public static decimal ToDecimalExt(this string src)
        {
            // Parsing here and formatting in the decimal ToStringExt use the current culture, so
            // the decimal separator follows the thread's culture.
            return Convert.ToDecimal(src);
        }

        //string
        public static string ToStringExt(this bool src)
        {
            // Inverse of ToBooleanExt: true becomes "1" and false "0".
            return src ? "1" : "0";
        }

        public static string ToStringExt(this byte src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this short src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this int src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this decimal src)
        {
            return Convert.ToString(src);
        }

        public static string ToStringExt(this string src)
        {
            // Null becomes an empty string; every other value is returned unchanged.
            return (string.IsNullOrEmpty(src)) ? string.Empty : src;
        }
    }
}
