/*
 * Checks the Common extension methods: quoting paths with blanks, matching file extensions,
 * comparing and swapping size orientation, and escaping control characters. The Win32Error tests
 * map code 5 to an HRESULT and an NTSTATUS, and check its message text and exception.
 */
using System.ComponentModel;
using System.Drawing;
using Xunit;
using Zalroto.Common.Extensions;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void SafeEnquoteQuotesOnlyUnquotedTextWithBlanks()
        {
            Assert.Equal("\"C:\\Program Files\\a.exe\"", @"C:\Program Files\a.exe".SafeEnquote());
            // Text already wrapped in quotes is returned unchanged, even though it contains a
            // blank.
            Assert.Equal("\"a b\"", "\"a b\"".SafeEnquote());
            Assert.Equal("a.exe", "a.exe".SafeEnquote());
        }

        [Fact]
        public void IsExtensionMatchesAnyListedExtensionIgnoringCaseAndDot()
        {
            Assert.True("log.ZIP".IsExtension("txt|.zip"));
            // Only the last extension counts, so ".bak" matches neither entry.
            Assert.False("log.zip.bak".IsExtension("txt|zip"));
        }

        [Fact]
        public void OrientationHelpersSwapSidesAndCompareEitherWay()
        {
            var size = new Size(1080, 1920);
            Assert.True(size.IsPortrait());
            // 800×600 is landscape, so the portrait 1080×1920 is turned into 1920×1080.
            Assert.Equal(new Size(1920, 1080), size.MatchOrientationOf(new Size(800, 600)));
            Assert.True(size.IsEqualOrientationInsensitive(new Size(1920, 1080)));
        }

        [Fact]
        public void EscapeWritesControlCharactersAsEscapes()
        {
            Assert.Equal(@"a\\b\n\t\v\u0001", "a\\b\n\t\v\u0001".Escape());
        }

        [Fact]
        public void ToHResultMapsPositiveErrorsIntoFacilityWin32()
        {
            // Code 5 gets the severity bit and facility 7 (Win32) in its high word: 0x80000000 |
            // 0x00070000 | 5 = 0x80070005. Success stays 0.
            Assert.Equal(unchecked((int)0x80070005), ((Win32Error)5).ToHResult().Value);
            Assert.Equal(0, Win32Error.ERROR_SUCCESS.ToHResult().Value);
        }

        [Fact]
        public void ToNtStatusMapsPositiveErrorsIntoTheWin32ErrorStatus()
        {
            // Same code, but under the error status prefix 0xC0070000, giving 0xC0070005.
            Assert.Equal(unchecked((int)0xC0070005), (int)((Win32Error)5).ToNtStatus());
            Assert.Equal(NtStatus.Success, Win32Error.ERROR_SUCCESS.ToNtStatus());
        }

        [Fact]
        public void GetMessageIsTheTextFormatMessageGivesForTheCode()
        {
            Assert.Equal("Win32 error 5 (0x00000005).\r\n", ((Win32Error)5).GetMessage());
        }

        [Fact]
        public void GetExceptionKeepsTheCodeAndUsesAGivenMessage()
        {
            var e = ((Win32Error)5).GetException("denied");
            Assert.Equal(5, e.NativeErrorCode);
            Assert.Equal("denied", e.Message);
            // A blank message falls back to the framework's default text for the code.
            Assert.Equal(new Win32Exception(5).Message, ((Win32Error)5).GetException(" ").Message);
        }
    }
}
