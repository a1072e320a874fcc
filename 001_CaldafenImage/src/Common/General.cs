using System;
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    public static class General
    {
        public static bool IsEnumMember([In] Type enumType, [In] int value)
        {
            return Enum.IsDefined(enumType, value);
        }

        public static double ToRadian([In] double degree)
        {
            return degree * Math.PI / 180.0;
        }
    }
}
