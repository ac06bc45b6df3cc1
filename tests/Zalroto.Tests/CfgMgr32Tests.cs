using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;
using Zalroto.Common.Interop;
using static Zalroto.Common.Interop.CfgMgr32Dll;

namespace Zalroto.Tests
{
    public class CfgMgr32Tests
    {
        // The virtual display adapter of the CfgMgr32 stand-in; each test uses keys of its own.
        private const string Adapter = @"ROOT\DISPLAY\0000";

        /// <summary>
        /// A new GUID with property id 2 gives a key no other test has used.
        /// </summary>
        private static DevPropKey NewKey() => new DevPropKey(Guid.NewGuid(), 2);

        /// <summary>
        /// Collects every trace message so a test can look for the wrapper's error line.
        /// </summary>
        private class Recorder : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) => Lines.Add(message);
            public override void WriteLine(string message) => Lines.Add(message);
        }

        [Fact]
        public void TypedPropertiesRoundTripThroughTheAdapter()
        {
            DevPropKey name = NewKey(), flags = NewKey(), present = NewKey(), container = NewKey(), installed = NewKey();
            var id = Guid.NewGuid();
            var when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);

            Assert.True(SetDevicePropertyString(Adapter, name, "Virtual Display"));
            Assert.True(SetDevicePropertyUInt32(Adapter, flags, 0x400));
            Assert.True(SetDevicePropertyBoolean(Adapter, present, true));
            Assert.True(SetDevicePropertyGuid(Adapter, container, id));
            Assert.True(SetDevicePropertyFileTime(Adapter, installed, when));

            Assert.True(GetDevicePropertyString(Adapter, name, out string s) && s == "Virtual Display");
            Assert.True(GetDevicePropertyUInt32(Adapter, flags, out uint u) && u == 0x400);
            Assert.True(GetDevicePropertyBoolean(Adapter, present, out bool b) && b);
            Assert.True(GetDevicePropertyGuid(Adapter, container, out Guid g) && g == id);
            Assert.True(GetDevicePropertyFileTime(Adapter, installed, out DateTime t) && t == when);
        }

        // The bytes that a typed set stored, as the Configuration Manager hands them back.
        private static byte[] StoredBytes(DevPropKey key)
        {
            Assert.Equal(ConfigRet.Success, CM_Locate_DevNode(out DEVINST devInst, Adapter, CmLocateDevnodeFlags.Normal));
            // The first call passes no buffer and size 0 so the Configuration Manager fills in the
            // size needed; its result is not checked.
            uint size = 0;
            CM_Get_DevNode_Property(devInst, key, out _, IntPtr.Zero, ref size, 0);
            var bytes = new byte[size];
            // The second call reads into a buffer of exactly that size.
            Assert.Equal(ConfigRet.Success, CM_Get_DevNode_Property(devInst, key, out _, bytes, ref size, 0));
            return bytes;
        }

        [Fact]
        public void TypedSetsStoreTheWindowsLayoutOfTheirTypeAndReadItBack()
        {
            DevPropKey unsigned = NewKey(), signed = NewKey(), text = NewKey(), number = NewKey();
            Assert.True(SetDevicePropertyByte(Adapter, unsigned, 7));
            Assert.True(SetDevicePropertySbyte(Adapter, signed, -1));
            Assert.True(SetDevicePropertyString(Adapter, text, "ab"));
            Assert.True(SetDevicePropertyDecimal(Adapter, number, -1.5m));

            // A byte is stored as its one byte, and sbyte -1 as its two's complement 0xFF.
            Assert.Equal(new byte[] { 7 }, StoredBytes(unsigned));
            Assert.Equal(new byte[] { 0xFF }, StoredBytes(signed));
            Assert.Equal(new byte[] { (byte)'a', 0, (byte)'b', 0, 0, 0 }, StoredBytes(text)); // UTF-16 with its NUL
            // DECIMAL: wReserved 0, scale 1, sign 0x80, Hi32 0, Lo64 15.
            Assert.Equal(new byte[] { 0, 0, 1, 0x80, 0, 0, 0, 0, 15, 0, 0, 0, 0, 0, 0, 0 }, StoredBytes(number));
            Assert.True(GetDevicePropertyDecimal(Adapter, number, out decimal value));
            Assert.Equal(-1.5m, value);
        }

        [Fact]
        public void ReadingAnotherTypeFailsWithAnErrorTrace()
        {
            var key = NewKey();
            Assert.True(SetDevicePropertyString(Adapter, key, "text"));
            // The recorder is removed in finally, so it is gone even when the assert throws.
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            try
            {
                Assert.False(GetDevicePropertyUInt32(Adapter, key, out _));
            }
            finally
            {
                Trace.Listeners.Remove(recorder);
            }
            // The mismatch is reported as an ERROR trace naming the expected and the actual
            // property type.
            Assert.Contains(recorder.Lines, l => l.StartsWith("ERROR: ") && l.Contains("Expected: Uint32, Actual: String"));
        }

        [Fact]
        public void StringListIsSplitAtEachNul()
        {
            var key = NewKey();
            // The list is stored NUL-separated and read back as the same three strings in order.
            Assert.True(SetDevicePropertyStringList(Adapter, key, new[] { @"ROOT\DISPLAY", "DISPLAY", "GENERIC" }));
            Assert.True(GetDevicePropertyStringList(Adapter, key, out string[] list));
            Assert.Equal(new[] { @"ROOT\DISPLAY", "DISPLAY", "GENERIC" }, list);
        }

        [Fact]
        public void PropertyNeverSetIsNotFound()
        {
            // A missing key gives false and an empty string, not null, in the out value.
            Assert.False(GetDevicePropertyString(Adapter, NewKey(), out string value));
            Assert.Equal(string.Empty, value);
        }

        [Fact]
        public void CoercionReadsAStringListAsCommaSeparatedString()
        {
            var key = NewKey();
            Assert.True(SetDevicePropertyStringList(Adapter, key, new[] { "a", "b" }));
            // With allowCoercion a string list reads as one string joined by commas, so a and b
            // become "a,b".
            Assert.True(GetDevicePropertyString(Adapter, key, out string value, allowCoercion: true));
            Assert.Equal("a,b", value);
        }

        [Fact]
        public void RegistryPropertiesRoundTripAndTheKeyListHoldsWhatIsSet()
        {
            var empty = NewKey();
            Assert.True(SetDeviceRegistryPropertyFriendlyName(Adapter, "Virtual Display"));
            Assert.True(SetDeviceRegistryPropertyHardwareId(Adapter, new[] { @"ROOT\Display", "Display" }));
            Assert.True(SetDeviceRegistryPropertyConfigFlags(Adapter, 0x400));
            // A zero-length binary value still counts as set: it reads back as an empty array and
            // its key appears in GetDevicePropertyKeys.
            Assert.True(SetDevicePropertyBinary(Adapter, empty, new byte[0]));

            Assert.True(GetDeviceRegistryPropertyFriendlyName(Adapter, out string name) && name == "Virtual Display");
            Assert.True(GetDeviceRegistryPropertyHardwareId(Adapter, out string[] ids));
            Assert.Equal(new[] { @"ROOT\Display", "Display" }, ids);
            Assert.True(GetDeviceRegistryPropertyConfigFlags(Adapter, out uint flags) && flags == 0x400);
            Assert.True(GetDevicePropertyBinary(Adapter, empty, out byte[] bytes) && bytes.Length == 0);
            Assert.True(GetDevicePropertyKeys(Adapter, out DevPropKey[] keys));
            Assert.Contains(empty, keys);

            // A registry property that the device lacks is answered false, by handle and by path.
            Assert.Equal(ConfigRet.Success, CM_Locate_DevNode(out DEVINST handle, Adapter, CmLocateDevnodeFlags.Normal));
            Assert.False(GetDeviceRegistryPropertyMfg(handle, out string _));
            Assert.False(GetDeviceRegistryPropertySecurity(Adapter, out byte[] _));
        }

        [Fact]
        public void DisabledAdapterSaysSoUntilEnabledAndTheIdListHoldsTheDevices()
        {
            const CmStatusFlags state = CmStatusFlags.HasProblem | CmStatusFlags.Started;
            // After a polite disable the adapter has a problem and is not started.
            Assert.True(DisableDevice(Adapter, CmLocateDevnodeFlags.Normal, CmDisableFlags.Polite));
            Assert.True(GetDeviceStatus(Adapter, CmLocateDevnodeFlags.Normal, out CmStatusFlags status, out CmProblem problem));
            Assert.Equal((CmStatusFlags.HasProblem, 22u), (status & state, (uint)problem)); // CM_PROB_DISABLED
            // Enabling clears the problem code to 0 and starts the adapter again.
            Assert.True(EnableDevice(Adapter, CmLocateDevnodeFlags.Normal));
            Assert.True(GetDeviceStatus(Adapter, CmLocateDevnodeFlags.Normal, out status, out problem));
            Assert.Equal((CmStatusFlags.Started, 0u), (status & state, (uint)problem));

            Assert.True(GetDeviceIds(out string[] all));
            // Unfiltered, the list holds the root device and the adapter in that order.
            Assert.Equal(new[] { @"HTREE\ROOT\0", Adapter }, all);
            // Filtering by the ROOT enumerator leaves only the adapter.
            Assert.True(GetDeviceIds(out string[] root, "ROOT", (CmGdidlFlags)0x1)); // CM_GETIDLIST_FILTER_ENUMERATOR
            Assert.Equal(new[] { Adapter }, root);
        }
    }
}
