/*
 * Lists registry access-mask values as uint constants.
 */
namespace Zalroto.Common.Interop
{
    /*
     The following define the Win32 API registry access mask.
     Documented here:
     http://msdn.microsoft.com/en-us/library/ms724878(VS.85).aspx
    */
     
    public enum RegSam : uint
    {
        QueryValue          = 0x00000001,
        SetValue            = 0x00000002,
        CreateSubKey        = 0x00000004,
        EnumerateSubKeys    = 0x00000008,
        Notify              = 0x00000010,
        CreateLink          = 0x00000020,
        Write               = 0x00020006,
        /// <summary>
        /// Read combines 0x00020000 with QueryValue, EnumerateSubKeys and Notify (0x1 + 0x8 + 0x10
        /// = 0x19); Execute has the same value, so the two names are interchangeable.
        /// </summary>
        Read                = 0x00020019,
        Execute             = 0x00020019,
        AllAccess           = 0x000f003f,
    }
}
