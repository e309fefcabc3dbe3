/*
 * String codes "0" to "2" for read-only, write-only and read-write access.
 */
using System;

namespace PelmeDor.Common
{
    public static class SytavikMQTTIOTypeEnum
    {
        public const String ReadOnly = "0";
        public const String WriteOnly = "1";
        public const String ReadAndWrite = "2";
    }
}
