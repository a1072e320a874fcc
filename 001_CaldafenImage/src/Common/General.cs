using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Caldafen.Common
{
    public static class General
    {
        /// <summary>
        /// Shift-JIS, code page 932.
        /// </summary>
        public static Encoding shiftJisEncoding
        {
            get { return Encoding.GetEncoding(932); }
        }

        public static bool IsEnumMember([In] Type enumType, [In] int value)
        {
            return Enum.IsDefined(enumType, value);
        }

        public static double ToRadian([In] double degree)
        {
            return degree * Math.PI / 180.0;
        }

        public static double ToDegree([In] double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        /// <summary>
        /// The nearest integer, halves away from zero.
        /// </summary>
        public static int Round([In] double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The folder of the program that runs.
        /// </summary>
        public static string GetExecutingPath()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return Path.GetDirectoryName(assembly.Location);
        }

        public static string CombineExecutingPathAndFileName([In] string fileName)
        {
            return Path.Combine(GetExecutingPath(), fileName);
        }

        /// <summary>
        /// The smallest and the largest value of the data.
        /// </summary>
        public static RangeD GetMinAndMaxValues([In] double[] data)
        {
            RangeD range = new RangeD(double.MaxValue, double.MinValue);
            foreach (double value in data)
            {
                range.Lower = Math.Min(range.Lower, value);
                range.Upper = Math.Max(range.Upper, value);
            }
            return range;
        }
    }
}
