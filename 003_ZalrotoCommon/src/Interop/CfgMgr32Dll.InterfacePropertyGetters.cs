/*
 * Reads and writes Plug and Play device properties through the Configuration Manager API and turns
 * raw property bytes into .NET values. The private registry-property helpers each find a device
 * node by its instance path. They then either read the property, by first asking for its size and
 * then fetching it into a buffer of exactly that size, or encode a value and write it as UTF-16
 * text, a null-separated string list or a 4-byte integer. The public typed interface getters take
 * their raw bytes and reported DevPropType from GetInterfaceProperty, and most of them accept
 * exactly one type. GetInterfacePropertyString can also render other types as text. Most methods
 * report failure as a false result rather than an exception, so callers must check the bool before
 * trusting the out value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using static Zalroto.Common.Interop.CfgMgr32Dll;

namespace Zalroto.Common.Interop
{
    /// <summary>
    /// CfgMgr32.dll Interop Wrapper Class.
    /// https://msdn.microsoft.com/en-us/library/windows/hardware/ff541332%28v=vs.85%29.aspx
    /// </summary>
    public static partial class CfgMgr32Dll
    {
        #region DeviceRegistryProperty

        /// <summary>
        /// Reads a registry-backed device property as text. It finds the node, asks for the size
        /// with no buffer, then reads into a buffer of the reported length. It returns false if the
        /// node is not found, if the property has no value, or if either call fails.
        /// </summary>
        private static bool GetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, out string value)
        {
            // The out value must be assigned before any early return, so a failed lookup leaves an
            // empty string rather than null.
            value = string.Empty;

            // The Phantom flag lets the lookup also find device nodes that are registered but not
            // currently present. Without it, properties of unplugged devices could not be read or
            // written.
            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            // A length of zero together with a null buffer turns the first call into a size query.
            // The API writes the byte count it needs back into requiredLength.
            uint requiredLength = 0;

            // The property type returned here is not checked, so the caller must pass a key whose
            // stored data really is UTF-16 text.
            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                out uint propertyType,
                IntPtr.Zero,
                ref requiredLength, 0);

            // A property that was never set is an expected case, so it is traced only as a warning
            // and reported as false, without breaking into the debugger.
            if (result == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: {nameof(ConfigRet.NoSuchValue)} (0x{(uint)result:x8})", "WARNING");
                return false;
            }

            // With no buffer, BufferSmall is the normal answer that carries the size. Any other
            // result, including an unexpected Success, is treated as an error.
            if (result != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            // The buffer is sized from the first call. If the property grows between the two
            // calls, the second call fails and false is returned.
            byte[] propertyBuffer = new byte[requiredLength];

            // The same requiredLength variable is passed by reference again, so it both tells the
            // API how big the buffer is and receives the number of bytes actually written.
            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                IntPtr.Zero,
                propertyBuffer,
                ref requiredLength, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get value, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            // The bytes are decoded as UTF-16 and trailing terminators are cut off. For example,
            // the bytes of "PCI\0" become "PCI".
            value = Encoding.Unicode.GetString(propertyBuffer).TrimEnd('\0');
            return true;
        }

        /// <summary>
        /// Same two-call read as the string overload, but it decodes a null-separated list of
        /// strings. On any failure the out value is an empty array, not null.
        /// </summary>
        private static bool GetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, out string[] stringArray)
        {
            stringArray = Array.Empty<string>();

            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            uint requiredLength = 0;

            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                out uint propertyType,
                IntPtr.Zero,
                ref requiredLength, 0);

            if (result == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: {nameof(ConfigRet.NoSuchValue)} (0x{(uint)result:x8})", "WARNING");
                return false;
            }

            if (result != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            byte[] propertyBuffer = new byte[requiredLength];

            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                IntPtr.Zero,
                propertyBuffer,
                ref requiredLength, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get string[] value, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            // The terminators at the end are trimmed first so that Split does not produce trailing
            // empty entries. For example, "a\0b\0\0" becomes ["a","b"]. If the list stored is
            // empty, the trimmed text is "" and Split returns one empty string, not an empty
            // array.
            stringArray = Encoding.Unicode.GetString(propertyBuffer).TrimEnd('\0').Split('\0');
            return true;
        }

        /// <summary>
        /// Same two-call read, but it decodes a 32-bit unsigned number. Unlike the string
        /// overloads, a missing value here also breaks into an attached debugger.
        /// </summary>
        private static bool GetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, out uint value)
        {
            value = 0;

            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            uint requiredLength = 0;

            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                out uint propertyType,
                IntPtr.Zero,
                ref requiredLength, 0);

            if (result == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: {nameof(ConfigRet.NoSuchValue)} (0x{(uint)result:x8})", "WARNING");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            if (result != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            byte[] propertyBuffer = new byte[requiredLength];

            result = CM_Get_DevNode_Registry_Property(
                devInst,
                propertyKey,
                IntPtr.Zero,
                propertyBuffer,
                ref requiredLength, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get uint value, result={result}", "ERROR");
                Debugger.Break();
                return false;
            }

            // Only the first four bytes are read, in the machine's byte order. BitConverter throws
            // if the property returned fewer than four bytes.
            value = BitConverter.ToUInt32(propertyBuffer, 0);
            return true;
        }

        /// <summary>
        /// Writes raw bytes to a device registry property exactly as given, with their length taken
        /// from the array. It returns false if the node cannot be found or the write fails.
        /// </summary>
        private static bool SetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, byte[] byteArray)
        {
            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            // The final argument is passed as zero, so no extra flags change how the write
            // behaves.
            result = CM_Set_DevNode_Registry_Property(
                devInst,
                propertyKey,
                byteArray,
                (uint)byteArray.Length, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set byte[] value, result={result}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a string property as UTF-16. It returns false if the node lookup or the write
        /// fails.
        /// </summary>
        private static bool SetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, string value)
        {
            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            // An explicit terminator is appended so that the stored data is null-terminated. For
            // example, "ab" becomes 6 bytes: 61 00 62 00 00 00.
            byte[] byteArray = Encoding.Unicode.GetBytes(value + "\0");

            result = CM_Set_DevNode_Registry_Property(
                devInst,
                propertyKey,
                byteArray,
                (uint)byteArray.Length, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string value, result={result}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a 32-bit unsigned property as exactly 4 bytes.
        /// </summary>
        private static bool SetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, uint value)
        {
            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            // GetBytes uses the machine's byte order. This matches how the uint reader above
            // decodes the value with ToUInt32.
            byte[] byteArray = BitConverter.GetBytes(value);

            result = CM_Set_DevNode_Registry_Property(
                devInst,
                propertyKey,
                byteArray,
                (uint)byteArray.Length, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string value, result={result}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a list of strings as one buffer in which each string is followed by a UTF-16
        /// null, and the whole list ends with one more null.
        /// </summary>
        private static bool SetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, IReadOnlyList<string> stringArray)
        {
            ConfigRet result = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom);

            if (result != ConfigRet.Success)
            {
                return false;
            }

            // In the first pass, the code records where each string starts and how many bytes it
            // needs, so that the second pass can copy into a buffer of the right size.
            int byteCount = 0;
            int[] offset = new int[stringArray.Count];
            int[] byteCountArray = new int[stringArray.Count];

            for (int i = 0; i < stringArray.Count; i++)
            {
                offset[i] = byteCount;
                byteCountArray[i] = Encoding.Unicode.GetByteCount(stringArray[i]);

                // The extra 2 bytes leave room for each string's UTF-16 terminator. The terminator
                // is never written explicitly; it stays zero because new arrays are zero-filled.
                byteCount += byteCountArray[i] + 2;
            }

            // These 2 bytes are the final terminator that ends the list. For example, ["ab","c"]
            // gives offsets 0 and 6 and a total of 4+2+2+2+2 = 12 bytes. An empty list gives 2
            // bytes, which is a single terminator.
            byteCount += 2;

            // Define byte array of size byteCount
            byte[] byteArray = new byte[byteCount];

            // Copy from string segments into byte array
            for (int i = 0; i < stringArray.Count; i++)
            {
                // Each string is encoded a second time here. The copy length comes from the byte
                // counts saved in the first pass, so the layout matches the offsets calculated
                // there.
                Buffer.BlockCopy(
                    Encoding.Unicode.GetBytes(stringArray[i]), 0,
                    byteArray, offset[i],
                    byteCountArray[i]);
            }

            // The whole buffer, including every terminator, is written in one call.
            result = CM_Set_DevNode_Registry_Property(
                devInst,
                propertyKey,
                byteArray,
                (uint)byteArray.Length, 0);

            if (result != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string[], result={result}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        #endregion DeviceRegistryProperty

        #region DriverInterface

        /// <summary>
        /// Lists the property keys set on a device interface, using the same pattern: ask for the
        /// count first, then fill an array of that size. On success the out array holds the keys,
        /// and it is empty when the interface has none.
        /// </summary>
        public static bool GetInterfacePropertyKeys(string deviceItfName, out DevPropKey[] devPropKeyArray)
        {
            // The out array is null if the first call fails. If only the second call fails, the
            // allocated but unfilled array is left in place, so callers must rely on the bool and
            // not on the array being null.
            devPropKeyArray = null;
            uint requiredCount = 0;

            // A null array with a count of zero asks only for how many keys exist.
            ConfigRet result = CM_Get_Device_Interface_Property_Keys(deviceItfName, null, ref requiredCount, 0);

            switch (result)
            {
                // Success is accepted here as well as BufferSmall, because an interface with no
                // keys can report Success with a count of zero.
                case ConfigRet.Success:
                case ConfigRet.BufferSmall:
                    // The array is allocated even when the count is zero, so an interface with no
                    // keys returns an empty array and true.
                    devPropKeyArray = new DevPropKey[requiredCount];

                    // A second call is made only when there is something to fetch. It passes the
                    // same count by reference as the array capacity.
                    if (requiredCount > 0)
                    {
                        result = CM_Get_Device_Interface_Property_Keys(deviceItfName, devPropKeyArray, ref requiredCount, 0);

                        if (result != ConfigRet.Success)
                        {
                            Trace.WriteLine($"CM_Get_Device_Interface_Property_Keys failed to get value, result={result}", "WARNING");
                            return false;
                        }
                    }

                    return true;

                // Any other result from the count query, for example an interface name that does
                // not exist, is traced and reported as false.
                default:
                    Trace.WriteLine($"CM_Get_Device_Interface_Property_Keys failed to get type and size, result={result}", "WARNING");
                    return false;
            }
        }

        /// <summary>
        /// Returns the raw bytes of a property whose type is Binary. The out array is filled by
        /// GetInterfaceProperty before the type check, so a false result caused by a type mismatch
        /// can still hand back a non-empty array.
        /// </summary>
        public static bool GetInterfacePropertyBinary(string deviceItfName, DevPropKey propertyKey, out byte[] byteArray)
        {
            // GetInterfaceProperty supplies both the bytes and the type that was reported. Every
            // typed getter below follows the same order: fetch first, then check the type, then
            // decode.
            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byteArray, out var devPropType))
            {
                return false;
            }

            // The type must match exactly. No conversion is attempted, so for example a Byte
            // property is rejected here.
            if (devPropType != DevPropType.Binary)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Binary}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a Boolean-typed interface property. On any failure the out value is false, which a
        /// caller cannot tell apart from a stored false without checking the result.
        /// </summary>
        public static bool GetInterfacePropertyBoolean(string deviceItfName, DevPropKey propertyKey, out bool value)
        {
            value = false;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Boolean)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Boolean}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // ToBoolean looks only at the first byte and returns true for any non-zero value.
            value = BitConverter.ToBoolean(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a single unsigned byte property.
        /// </summary>
        public static bool GetInterfacePropertyByte(string deviceItfName, DevPropKey propertyKey, out byte value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Byte)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Byte}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Only the first byte of the buffer is used.
            value = buffer[0];
            return true;
        }

        /// <summary>
        /// Reads a Currency-typed property and returns it as the raw scaled 64-bit integer, not as
        /// a money amount. To get the amount, the value must be divided by 10,000, for example with
        /// decimal.FromOACurrency, which is how the string getter formats it.
        /// </summary>
        public static bool GetInterfacePropertyCurrency(string deviceItfName, DevPropKey propertyKey, out long value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Currency)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Currency}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // For example, a stored value of 12345 is returned as 12345 here, while the string
            // getter renders it as "1.2345".
            value = BitConverter.ToInt64(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a Date-typed property stored as an OLE Automation date. On failure the out value
        /// is DateTime.MinValue.
        /// </summary>
        public static bool GetInterfacePropertyDate(string deviceItfName, DevPropKey propertyKey, out DateTime value)
        {
            value = DateTime.MinValue;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Date)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Date}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The 8-byte double counts days. Its whole part is the day number and its fraction is
            // the time of day, so 1.5 means noon on day 1. FromOADate throws if the number is
            // outside the range it accepts.
            value = DateTime.FromOADate(BitConverter.ToDouble(buffer, 0));
            return true;
        }

        /// <summary>
        /// Reads a Decimal-typed property. The bytes are turned into a decimal by
        /// ByteArrayToDecimal, which is also used by the string coercion path.
        /// </summary>
        public static bool GetInterfacePropertyDecimal(string deviceItfName, DevPropKey propertyKey, out decimal value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Decimal)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Decimal}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = ByteArrayToDecimal(buffer);
            return true;
        }

        /// <summary>
        /// Reads a property whose value is itself a property key. On failure the out value is a key
        /// with an empty GUID and pid 0.
        /// </summary>
        public static bool GetInterfacePropertyDevPropKey(string deviceItfName, DevPropKey propertyKey, out DevPropKey value)
        {
            value = new DevPropKey(Guid.Empty, 0);

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.DevPropKey)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.DevPropKey}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The buffer is read into the DevPropKey structure by BytesToStructure, which is the
            // same conversion the string coercion path uses.
            value = BytesToStructure<DevPropKey>(buffer);
            return true;
        }

        /// <summary>
        /// Reads a property whose value is a DevPropType code. On failure the out value is
        /// DevPropType.Empty.
        /// </summary>
        public static bool GetInterfacePropertyDevPropType(string deviceItfName, DevPropKey propertyKey, out DevPropType value)
        {
            value = DevPropType.Empty;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.DevPropType)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.DevPropType}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The first four bytes are read as an unsigned code and cast to the enum. A code that
            // the enum does not name still becomes a value of the enum type.
            value = (DevPropType)BitConverter.ToUInt32(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a Double-typed property from the first eight bytes of the buffer.
        /// </summary>
        public static bool GetInterfacePropertyDouble(string deviceItfName, DevPropKey propertyKey, out double value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Double)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Double}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BitConverter.ToDouble(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a property of type Error as a Win32Error code. On failure the out value is
        /// ERROR_SUCCESS, so a failed read looks like a stored success code unless the bool is
        /// checked.
        /// </summary>
        public static bool GetInterfacePropertyError(string deviceItfName, DevPropKey propertyKey, out Win32Error value)
        {
            value = Win32Error.ERROR_SUCCESS;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Error)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Error}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The four bytes are read as a signed integer and cast, so a code that is not named in
            // Win32Error keeps its numeric value.
            value = (Win32Error)BitConverter.ToInt32(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a FileTime-typed property. On failure the out value is DateTime.MinValue.
        /// </summary>
        public static bool GetInterfacePropertyFileTime(string deviceItfName, DevPropKey propertyKey, out DateTime value)
        {
            value = DateTime.MinValue;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.FileTime)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.FileTime}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The 64-bit value is a count of 100-nanosecond ticks. FromFileTime converts it to
            // local time, so the result depends on the time zone of the machine.
            value = DateTime.FromFileTime(BitConverter.ToInt64(buffer, 0));
            return true;
        }

        /// <summary>
        /// Reads a Float-typed property from the first four bytes, as a single-precision number.
        /// </summary>
        public static bool GetInterfacePropertyFloat(string deviceItfName, DevPropKey propertyKey, out float value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Float)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Float}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BitConverter.ToSingle(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a Guid-typed property. On failure the out value is Guid.Empty.
        /// </summary>
        public static bool GetInterfacePropertyGuid(string deviceItfName, DevPropKey propertyKey, out Guid value)
        {
            value = Guid.Empty;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Guid)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Guid}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // This Guid constructor requires exactly 16 bytes and throws for any other length, so
            // a buffer of a different size raises an exception rather than returning false.
            value = new Guid(buffer);
            return true;
        }

        public static bool GetInterfacePropertyInt16(string deviceItfName, DevPropKey propertyKey, out short value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Int16)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Int16}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The first two bytes are read in the machine's byte order. Any further bytes are
            // ignored.
            value = BitConverter.ToInt16(buffer, 0);
            return true;
        }

        public static bool GetInterfacePropertyInt32(string deviceItfName, DevPropKey propertyKey, out int value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Int32)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Int32}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The first four bytes are read as a signed 32-bit value.
            value = BitConverter.ToInt32(buffer, 0);
            return true;
        }

        public static bool GetInterfacePropertyInt64(string deviceItfName, DevPropKey propertyKey, out long value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Int64)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Int64}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The first eight bytes are read as a signed 64-bit value.
            value = BitConverter.ToInt64(buffer, 0);
            return true;
        }

        /// <summary>
        /// Reads a property of type NtStatus. On failure the out value is NtStatus.Success, so
        /// callers must check the bool before trusting the code.
        /// </summary>
        public static bool GetInterfacePropertyNtStatus(string deviceItfName, DevPropKey propertyKey, out NtStatus value)
        {
            value = NtStatus.Success;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.NtStatus)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.NtStatus}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The four bytes are read as a signed integer, so status codes with the high bit set
            // come out negative before they are cast.
            value = (NtStatus)BitConverter.ToInt32(buffer, 0);
            return true;
        }

        public static bool GetInterfacePropertySbyte(string deviceItfName, DevPropKey propertyKey, out sbyte value)
        {
            value = 0;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Sbyte)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Sbyte}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The unchecked cast reinterprets the byte as signed. For example, 0xFF becomes -1 and
            // 0x7F stays 127.
            value = (sbyte)buffer[0];
            return true;
        }

        /// <summary>
        /// Returns the binary security descriptor bytes unchanged. The out value is the same array
        /// that GetInterfaceProperty produced, and on failure it is an empty array.
        /// </summary>
        public static bool GetInterfacePropertySecurityDescriptor(string deviceItfName, DevPropKey propertyKey, out byte[] value)
        {
            value = Array.Empty<byte>();

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.SecurityDescriptor)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.SecurityDescriptor}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = buffer;
            return true;
        }

        /// <summary>
        /// Resulting value is in Security Descriptor Definition Language (SDDL) format.
        /// </summary>
        public static bool GetInterfacePropertySecurityDescriptorString(string deviceItfName, DevPropKey propertyKey, out string value)
        {
            // On failure the out value is an empty string. On success it is the UTF-16 text with
            // its trailing nulls removed.
            value = "";

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.SecurityDescriptorString)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.SecurityDescriptorString}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');
            return true;
        }

        /// <summary>
        /// Returns a String-typed property as text. When allowCoercion is true, it also formats any
        /// other recognised type as text instead of rejecting it, so one call can display any
        /// property.
        /// </summary>
        public static bool GetInterfacePropertyString(string deviceItfName, DevPropKey propertyKey, out string value, bool allowCoercion = false)
        {
            value = "";

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            // A real String type always succeeds, whatever the allowCoercion setting, and takes
            // priority over the coercion path below.
            if (devPropType == DevPropType.String)
            {
                value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');
                return true;
            }

            // Without coercion, any type other than String is a mismatch and is reported the same
            // way as in the other typed getters.
            if (allowCoercion == false)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.String}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Each case decodes the buffer the same way as the matching typed getter, then formats
            // the result. The integer and Boolean cases use ToString without a culture, while the
            // floating-point, decimal, currency and date cases use InvariantCulture.
            switch (devPropType)
            {
                // The two types that carry no data return fixed placeholder text and still count
                // as success.
                case DevPropType.Empty:
                    value = "(Empty)";
                    break;

                case DevPropType.Null:
                    value = "(Null)";
                    break;

                // These cases read only as many leading bytes as their type needs, so any extra
                // bytes in the buffer are ignored.
                case DevPropType.Sbyte:
                    value = ((sbyte)buffer[0]).ToString();
                    break;

                case DevPropType.Byte:
                    value = buffer[0].ToString();
                    break;

                case DevPropType.Int16:
                    value = BitConverter.ToInt16(buffer, 0).ToString();
                    break;

                case DevPropType.Uint16:
                    value = BitConverter.ToUInt16(buffer, 0).ToString();
                    break;

                case DevPropType.Int32:
                    value = BitConverter.ToInt32(buffer, 0).ToString();
                    break;

                case DevPropType.Uint32:
                    value = BitConverter.ToUInt32(buffer, 0).ToString();
                    break;

                case DevPropType.Int64:
                    value = BitConverter.ToInt64(buffer, 0).ToString();
                    break;

                case DevPropType.Uint64:
                    value = BitConverter.ToUInt64(buffer, 0).ToString();
                    break;

                // InvariantCulture keeps a period as the decimal point, so for example 1.5 is
                // shown as "1.5" on every machine.
                case DevPropType.Float:
                    value = BitConverter.ToSingle(buffer, 0).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Double:
                    value = BitConverter.ToDouble(buffer, 0).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Decimal:
                    value = ByteArrayToDecimal(buffer).ToString(CultureInfo.InvariantCulture);
                    break;

                // The default Guid text has no braces, so they are added here. The result looks
                // like "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
                case DevPropType.Guid:
                    value = $"{{{new Guid(buffer)}}}";
                    break;

                // FromOACurrency divides the stored integer by 10,000, so 12345 is shown as
                // "1.2345".
                case DevPropType.Currency:
                    value = decimal.FromOACurrency(BitConverter.ToInt64(buffer, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                // Both date cases are formatted with InvariantCulture. The FileTime case is
                // converted to local time first.
                case DevPropType.Date:
                    value = DateTime.FromOADate(BitConverter.ToDouble(buffer, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.FileTime:
                    value = DateTime.FromFileTime(BitConverter.ToInt64(buffer, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                // The result is "True" or "False", and any non-zero first byte counts as "True".
                case DevPropType.Boolean:
                    value = BitConverter.ToBoolean(buffer, 0).ToString();
                    break;

                // The list is trimmed and split the same way as the registry string-list reader,
                // then joined with commas. For example, "a\0b\0\0" becomes "a,b".
                case DevPropType.StringList:
                    value = string.Join(",", Encoding.Unicode.GetString(buffer).TrimEnd('\0').Split('\0'));
                    break;

                // The binary types are shown as hex byte pairs separated by hyphens. For example,
                // the bytes 01 AB become "01-AB".
                case DevPropType.SecurityDescriptor:
                    value = BitConverter.ToString(buffer);
                    break;

                case DevPropType.SecurityDescriptorString:
                    value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');
                    break;

                case DevPropType.DevPropKey:
                    value = BytesToStructure<DevPropKey>(buffer).ToString();
                    break;

                // The enum name is used when one exists. Otherwise Enum.ToString falls back to the
                // number.
                case DevPropType.DevPropType:
                    value = ((DevPropType)BitConverter.ToUInt32(buffer, 0)).ToString();
                    break;

                case DevPropType.Binary:
                    value = BitConverter.ToString(buffer);
                    break;

                case DevPropType.Error:
                    value = ((Win32Error)BitConverter.ToInt32(buffer, 0)).ToString();
                    break;

                case DevPropType.NtStatus:
                    value = ((NtStatus)BitConverter.ToInt32(buffer, 0)).ToString();
                    break;

                // An indirect string is returned as the stored text, without any lookup of what it
                // refers to.
                case DevPropType.StringIndirect:
                    value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');
                    break;

                // An unrecognised type ends in an exception, not a false result. This is the only
                // path in these getters that throws on purpose.
                default:
                    Debugger.Break();
                    throw new ArgumentOutOfRangeException(nameof(devPropType), $"Unrecognized DevPropType value: {(int)devPropType}");
            }

            return true;
        }

        /// <summary>
        /// Reads a StringIndirect-typed property as its raw UTF-16 text. On failure the out value
        /// is an empty string.
        /// </summary>
        public static bool GetInterfacePropertyStringIndirect(string deviceItfName, DevPropKey propertyKey, out string value)
        {
            value = string.Empty;

            if (!GetInterfaceProperty(deviceItfName, propertyKey, out byte[] buffer, out var devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.StringIndirect)
            {
                Trace.WriteLine(
                    $"Device property " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.StringIndirect}, " +
                    $"Actual: {devPropType}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The text is returned with trailing nulls removed and is not resolved any further
            // here.
            value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');
            return true;
        }

        #endregion DriverInterface
    }
}
