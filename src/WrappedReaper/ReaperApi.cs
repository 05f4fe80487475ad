/*
 * Binds managed methods to exports of the native library reaper_u.dll through P/Invoke, each with
 * the Cdecl calling convention. The class holds no state and checks no arguments, so every call
 * goes straight to native code, and any call order rests with callers and the library. Methods
 * that take strings use CharSet.Auto, which applies the platform's default string marshalling.
 */
namespace WrappedReaper {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class is internal, so Initialize's public modifier still gives access only within this
    /// assembly.
    /// </summary>
    internal static class ReaperApi {
        [DllImport(@"reaper_u.dll", EntryPoint = "initialize", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Initialize(IntPtr hwnd, string path);

        /// <summary>
        /// A bool return is marshalled by default as a 4-byte Win32 BOOL, where any nonzero value
        /// reads as true, so the native export must return an int-sized value.
        /// </summary>
        [DllImport(@"reaper_u.dll", EntryPoint = "isTrackerInitialized", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IsTrackerInitialized();

        [DllImport(@"reaper_u.dll", EntryPoint = "enableTrack", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetTrackEnable();

        [DllImport(@"reaper_u.dll", EntryPoint = "disableTrack", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetTrackDisable();

        /// <summary>
        /// The array is passed to native code as a pointer to its first element with no length
        /// attached, so the native side learns its size only from the other arguments.
        /// </summary>
        [DllImport(@"reaper_u.dll", EntryPoint = "trackEvent2", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TrackEvent2(string category, string action, string label, int number, int count, ParamPair[] pairs);

        [DllImport(@"reaper_u.dll", EntryPoint = "terminate", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Terminate();

        [DllImport(@"reaper_u.dll", EntryPoint = "setChannel", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetChannel(string channel);

        [DllImport(@"reaper_u.dll", EntryPoint = "setAppVersion", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetAppVersion(string version);

        /// <summary>
        /// uint is marshalled as a 32-bit unsigned value.
        /// </summary>
        [DllImport(@"reaper_u.dll", EntryPoint = "setVersionCode", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetVersionCode(uint code);

        [DllImport(@"reaper_u.dll", EntryPoint = "setTerminateTimeouts", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetTerminateTimeouts(int resolve, int connect, int send, int receive);

        [DllImport(@"reaper_u.dll", EntryPoint = "setTerminateTimeoutsMs", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetTerminateTimeoutsMs(int resolve, int connect, int send, int receive);
    }
}
