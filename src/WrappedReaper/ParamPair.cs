/*
 * Key/value string pair laid out sequentially, both fields marshalled as wide-character string
 * pointers for native calls.
 */
namespace WrappedReaper {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    public struct ParamPair
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Key;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Value;
    }
}
