namespace Zalroto.Common.Interop
{
    /// <summary>
    /// Win32 error codes (winerror.h), as GetLastError returns them.
    /// </summary>
    public enum Win32Error
    {
        ERROR_SUCCESS = 0,
    }

    /// <summary>
    /// A COM HRESULT: bit 31 set on failure, the facility in bits 16-26, the code in the low 16 bits.
    /// </summary>
    public struct HResult
    {
        public enum Facility
        {
            Win32 = 7,
        }

        public readonly int Value;

        public HResult(int value)
        {
            Value = value;
        }

        public HResult(bool success, Facility facility, Win32Error code)
        {
            Value = (success ? 0 : unchecked((int)0x80000000)) | (int)facility << 16 | (int)code & 0xffff;
        }
    }
}
