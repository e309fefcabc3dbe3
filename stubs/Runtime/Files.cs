// Stand-in for the controller runtime's file system and C string services: the native bodies of
// Eclr.File (Open, Read, Write, Seek, Tell, Close, Delete) on files of the current directory, and
// Eclr.Helper.StrCmp, StrStr, Move, StoF2, StoD2 and DTNow.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Runtime
{
    static unsafe class Files
    {
        static readonly Dictionary<Eclr.File, FileStream> open = new Dictionary<Eclr.File, FileStream>();

        public static void Install()
        {
            Type file = typeof(Eclr.File), helper = typeof(Eclr.Helper);
            foreach (string name in new[] { "Open", "Read", "Write", "Seek", "Tell", "Close", "Delete" })
                Services.Patch(file.GetMethod(name), typeof(Files), name);
            foreach (string name in new[] { "StrCmp", "StrStr", "Move", "StoF2", "StoD2", "DTNow" })
                Services.Patch(helper.GetMethod(name), typeof(Files), name);
        }

        static string Text(byte* s)
        {
            int n = 0;
            while (s[n] != 0) n++;
            return new string((sbyte*)s, 0, n);
        }

        static FileStream Stream(Eclr.File file)
        {
            lock (open)
            {
                FileStream stream;
                return open.TryGetValue(file, out stream) ? stream : null;
            }
        }

        // Eclr.File.Open(byte* pathName, ushort fileMode): 0 creates the file anew, 1 opens it
        static bool Open(Eclr.File __instance, ref bool __result, byte* pathName, ushort fileMode)
        {
            Close(__instance, ref __result);
            string path = Text(pathName);
            try
            {
                FileStream stream;
                if (fileMode == (ushort)Eclr.FileMode.Create) stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                else
                {
                    try { stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite); }
                    catch (UnauthorizedAccessException) { stream = new FileStream(path, FileMode.Open, FileAccess.Read); }
                }
                lock (open) open[__instance] = stream;
                byte[] name = new byte[path.Length + 1];
                for (int i = 0; i < path.Length; i++) name[i] = (byte)path[i];
                __instance.FileName = (byte*)Marshal.AllocHGlobal(name.Length);
                Marshal.Copy(name, 0, (IntPtr)__instance.FileName, name.Length);
                __instance.IsUsed = true;
                __result = true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                __result = false;
            }
            return false;
        }

        // Eclr.File.Read(void* buffer, uint offset, uint count): bytes read, -1 on failure
        static bool Read(Eclr.File __instance, ref int __result, void* buffer, uint offset, uint count)
        {
            FileStream stream = Stream(__instance);
            __result = -1;
            if (stream == null || !stream.CanRead) return false;
            byte[] data = new byte[count];
            int total = 0, n;
            while (total < count && (n = stream.Read(data, total, (int)count - total)) > 0) total += n;
            Marshal.Copy(data, 0, (IntPtr)((byte*)buffer + offset), total);
            __result = total;
            return false;
        }

        // Eclr.File.Write(void* buffer, uint offset, uint count): bytes written, -1 on failure
        static bool Write(Eclr.File __instance, ref int __result, void* buffer, uint offset, uint count)
        {
            FileStream stream = Stream(__instance);
            __result = -1;
            if (stream == null || !stream.CanWrite) return false;
            byte[] data = new byte[count];
            Marshal.Copy((IntPtr)((byte*)buffer + offset), data, 0, (int)count);
            stream.Write(data, 0, data.Length);
            stream.Flush();
            __result = (int)count;
            return false;
        }

        // Eclr.File.Seek(int offset, ushort origin): the new position, -1 when it cannot seek
        static bool Seek(Eclr.File __instance, ref int __result, int offset, ushort origin)
        {
            FileStream stream = Stream(__instance);
            __result = -1;
            if (stream == null) return false;
            SeekOrigin from = origin == (ushort)Eclr.FileSeekOrigin.Begin ? SeekOrigin.Begin
                : origin == (ushort)Eclr.FileSeekOrigin.End ? SeekOrigin.End : SeekOrigin.Current;
            try { __result = (int)stream.Seek(offset, from); }
            catch (IOException) { }
            return false;
        }

        // Eclr.File.Tell(): the position, -1 without an open file
        static bool Tell(Eclr.File __instance, ref int __result)
        {
            FileStream stream = Stream(__instance);
            __result = stream == null ? -1 : (int)stream.Position;
            return false;
        }

        // Eclr.File.Close(): false when no file was open
        static bool Close(Eclr.File __instance, ref bool __result)
        {
            FileStream stream;
            lock (open)
            {
                stream = Stream(__instance);
                open.Remove(__instance);
            }
            __result = stream != null;
            if (stream != null)
            {
                stream.Dispose();
                __instance.IsUsed = false;
            }
            return false;
        }

        // Eclr.File.Delete(byte* pathName): an open file of that name is closed and its slot freed
        static bool Delete(ref bool __result, byte* pathName)
        {
            string path = Text(pathName);
            for (ushort slot = 1; slot <= 8; slot++)
            {
                Eclr.File file = Eclr.File.GetFileAtSlot(slot);
                bool closed = false;
                if (file != null && file.IsUsed && Text(file.FileName) == path)
                {
                    Close(file, ref closed);
                    file.IsReserved = false;
                }
            }
            __result = File.Exists(path);
            if (__result) File.Delete(path);
            return false;
        }

        // Eclr.Helper.StrCmp(byte* string1, byte* string2)
        static bool StrCmp(ref int __result, byte* string1, byte* string2)
        {
            while (*string1 != 0 && *string1 == *string2) { string1++; string2++; }
            __result = *string1 - *string2;
            return false;
        }

        // Eclr.Helper.StrStr(byte* buffer, byte* search): the first occurrence, or null
        static bool StrStr(ref byte* __result, byte* buffer, byte* search)
        {
            int at = Text(buffer).IndexOf(Text(search), StringComparison.Ordinal);
            __result = at < 0 ? null : buffer + at;
            return false;
        }

        // Eclr.Helper.Move(void* dst, void* src, UInt32 size): a copy that may overlap
        static bool Move(void* dst, void* src, uint size)
        {
            byte* d = (byte*)dst, s = (byte*)src;
            if (d > s) for (uint i = size; i > 0; i--) d[i - 1] = s[i - 1];
            else for (uint i = 0; i < size; i++) d[i] = s[i];
            return false;
        }

        // Eclr.Helper.StoF2(byte* buffer, Boolean* bConversionPerformed)
        static bool StoF2(ref float __result, byte* buffer, bool* bConversionPerformed)
        {
            double value = 0;
            *bConversionPerformed = double.TryParse(Text(buffer).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            __result = (float)value;
            return false;
        }

        // Eclr.Helper.StoD2(byte* buffer, Boolean* bConversionPerformed)
        static bool StoD2(ref double __result, byte* buffer, bool* bConversionPerformed)
        {
            double value = 0;
            *bConversionPerformed = double.TryParse(Text(buffer).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            __result = value;
            return false;
        }

        // Eclr.Helper.DTNow(ref System.DateTime dateTime): the controller's clock
        static bool DTNow(ref DateTime dateTime)
        {
            dateTime = DateTime.Now;
            return false;
        }
    }
}
