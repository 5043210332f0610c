// The C runtime and Windows calls of Module1, handed on to this machine's C library or to .NET.
using System;
using System.Runtime.InteropServices;
using System.Text;

internal unsafe partial class Module1
{
    [DllImport("libc")] internal static extern void* malloc(uint size);
    [DllImport("libc")] internal static extern void free(void* p);
    internal static void free(int p) => free((void*)p);
    [DllImport("libc")] internal static extern void* memcpy(void* dst, void* src, uint n);
    [DllImport("libc")] internal static extern uint strlen(sbyte* s);
    [DllImport("libc")] internal static extern sbyte* strncpy(sbyte* dst, sbyte* src, uint n);
    [DllImport("libc")] internal static extern int isspace(int c);
    [DllImport("libc", EntryPoint = "getcwd")] internal static extern sbyte* _getcwd(sbyte* buf, int size);
    [DllImport("libc")] internal static extern int open(sbyte* path, int flags);
    [DllImport("libc", SetLastError = true)] internal static extern _iobuf* fopen(sbyte* path, sbyte* mode);

    internal static void delete(sbyte* p) => free(p);
    internal static double sqrt(double x) => Math.Sqrt(x);
    internal static double fabs(double x) => Math.Abs(x);
    internal static double sin(double x) => Math.Sin(x);
    internal static double cos(double x) => Math.Cos(x);
    internal static double atan(double x) => Math.Atan(x);
    internal static double acos(double x) => Math.Acos(x);
    // Milliseconds, as clock() counts them on Windows.
    internal static int clock() => Environment.TickCount;

    internal static long _time64(long* t)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (t != null) *t = now;
        return now;
    }

    internal static int fopen_s(_iobuf** fp, sbyte* path, sbyte* mode)
    {
        *fp = fopen(path, mode);
        return *fp == null ? Marshal.GetLastWin32Error() : 0;
    }

    // The wide calls take UTF-16 paths; the C library here takes UTF-8.
    private static byte[] Utf8Z(char* s) => Encoding.UTF8.GetBytes(new string(s) + "\0");

    internal static int _wopen(char* path, int flags, int pmode)
    {
        fixed (byte* p = Utf8Z(path)) return open((sbyte*)p, flags);
    }

    internal static _iobuf* _wfopen(char* path, char* mode)
    {
        fixed (byte* p = Utf8Z(path)) fixed (byte* m = Utf8Z(mode)) return fopen((sbyte*)p, (sbyte*)m);
    }

    internal static int _wfopen_s(_iobuf** fp, char* path, char* mode)
    {
        *fp = _wfopen(path, mode);
        return *fp == null ? 1 : 0;
    }

    // Only UTF-8 (65001) is asked for. A length of -1 takes the string with its null; a null
    // output asks for the size.
    internal static int MultiByteToWideChar(uint codePage, int flags, sbyte* src, int srcLen, char* dst, int dstLen)
    {
        int n = srcLen < 0 ? (int)strlen(src) + 1 : srcLen;
        int size = Encoding.UTF8.GetCharCount((byte*)src, n);
        if (dst == null) return size;
        return size > dstLen ? 0 : Encoding.UTF8.GetChars((byte*)src, n, dst, dstLen);
    }
}
