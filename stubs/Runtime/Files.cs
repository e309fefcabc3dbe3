// Stand-in for the controller runtime's file system: the native bodies of Eclr.File (Open, Read,
// Write, Seek, Tell, Close, Delete) on files of the current directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Runtime
{
    static unsafe class Files
    {
        static readonly Dictionary<Eclr.File, FileStream> open = new Dictionary<Eclr.File, FileStream>();

        public static void Install()
        {
            Type file = typeof(Eclr.File);
            foreach (string name in new[] { "Open", "Read", "Write", "Seek", "Tell", "Close", "Delete" })
                Services.Patch(file.GetMethod(name), typeof(Files), name);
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
            string path = Strings.Text(pathName);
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
            string path = Strings.Text(pathName);
            for (ushort slot = 1; slot <= 8; slot++)
            {
                Eclr.File file = Eclr.File.GetFileAtSlot(slot);
                bool closed = false;
                if (file != null && file.IsUsed && Strings.Text(file.FileName) == path)
                {
                    Close(file, ref closed);
                    file.IsReserved = false;
                }
            }
            __result = File.Exists(path);
            if (__result) File.Delete(path);
            return false;
        }
    }
}
