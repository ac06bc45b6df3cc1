/*
 * Wraps CM_Get_Class_Property, CM_Set_Class_Property and CM_Get_DevNode_Property_Keys in typed
 * helpers for device class properties and device property keys. Each Get helper reads the raw
 * bytes and the reported DevPropType through GetClassProperty, which asks first for the size and
 * then for the data. It then checks that the type matches and decodes the bytes. Each Set helper
 * encodes its value, writes it with SetClassProperty, then reads the stored type back through
 * GetClassPropertyType and fails if it differs. Failures give false and a trace line, and the out
 * value keeps the default it was given first.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalroto.Common.Interop
{
    public static partial class CfgMgr32Dll
    {
        // ==============================================================================================================
        // Helper functions with native managed types
        // ==============================================================================================================

        #region Get...() with native managed types

        public static bool GetClassPropertyInt32(Guid classGuid, DevPropKey propertyKey, out int value)
        {
            // Preset so that every failure path returns 0 in value.
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            // False here covers both a missing property and a failed native call. GetClassProperty
            // has already traced which one it was.
            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            // Only an exact Int32 type is accepted. An Int16 or Uint32 property is rejected, not
            // widened or converted.
            if (devPropType != DevPropType.Int32)
            {
                // The doubled braces are literal braces in string.Format. A Uint32 property with
                // pid 4 gives "Device property {pid: 4, fmtid: …} has wrong type; Expected: Int32,
                // Actual: Uint32".
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Int32) +
                                $"Actual: {devPropType}", "ERROR");
                // Breaks only when a debugger is attached. Otherwise the trace line and the false
                // return are the only signal.
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // BitConverter reads the first four bytes in machine byte order and ignores any bytes
            // after them. It throws if the buffer holds fewer than four bytes.
            value = BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyInt64(Guid classGuid, DevPropKey propertyKey, out long value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Int64)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Int64) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Same as the Int32 reader, but takes the first eight bytes.
            value = BitConverter.ToInt64(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyNtStatus(Guid classGuid, DevPropKey propertyKey, out NtStatus value)
        {
            // NtStatus.Success is the value left in place when the read fails, so callers must
            // check the return value and not the status.
            value = NtStatus.Success;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.NtStatus)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.NtStatus) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The 32-bit value is cast straight to NtStatus. A code with no named member still
            // casts and prints as its number.
            value = (NtStatus)BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertySbyte(Guid classGuid, DevPropKey propertyKey, out sbyte value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Sbyte)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Sbyte) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The first byte is reinterpreted as signed, so 0xFF reads as -1 and 0x7F as 127.
            value = (sbyte)byteArray[0];
            return true;
        }

        public static bool GetClassPropertySecurityDescriptor(
            Guid classGuid, DevPropKey propertyKey, out byte[] value)
        {
            // On failure this gives an empty array, not null.
            value = Array.Empty<byte>();
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.SecurityDescriptor)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.SecurityDescriptor) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // The raw descriptor bytes are returned unparsed, and the buffer is returned as is
            // rather than copied.
            value = byteArray;
            return true;
        }

        public static bool GetClassPropertySecurityDescriptorString(
            Guid classGuid, DevPropKey propertyKey, out string value)
        {
            value = string.Empty;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.SecurityDescriptorString)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.SecurityDescriptorString) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Decodes UTF-16 and trims trailing NUL characters. For example, the bytes of "D:P"
            // plus a NUL terminator give "D:P".
            value = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0);
            return true;
        }

        /// <summary>
        /// With allowCoercion false, only a String property is accepted. With true, any known
        /// DevPropType is turned into display text, and an unknown type code throws.
        /// </summary>
        public static bool GetClassPropertyString(
            Guid classGuid, DevPropKey propertyKey, out string value, bool allowCoercion = false)
        {
            value = string.Empty;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            // A real String property succeeds whatever allowCoercion is set to.
            if (devPropType == DevPropType.String)
            {
                value = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0);
                return true;
            }
                
            if (!allowCoercion)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.String) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Renders each known type as text. Float, Double, Decimal, Currency, Date and FileTime
            // use the invariant culture, so a decimal point is always '.'.
            switch (devPropType)
            {
                case DevPropType.Empty:
                    // Empty and Null carry no data, so fixed placeholder text is used and no bytes
                    // are read.
                    value = "(Empty)";
                    break;
                    
                case DevPropType.Null:
                    value = "(Null)";
                    break;
                    
                case DevPropType.Sbyte:
                    value = ((sbyte)byteArray[0]).ToString();
                    break;
                    
                case DevPropType.Byte:
                    value = byteArray[0].ToString();
                    break;
                    
                case DevPropType.Int16:
                    value = BitConverter.ToInt16(byteArray, 0).ToString();
                    break;

                case DevPropType.Uint16:
                    value = BitConverter.ToUInt16(byteArray, 0).ToString();
                    break;

                case DevPropType.Int32:
                    value = BitConverter.ToInt32(byteArray, 0).ToString();
                    break;

                case DevPropType.Uint32:
                    value = BitConverter.ToUInt32(byteArray, 0).ToString();
                    break;

                case DevPropType.Int64:
                    value = BitConverter.ToInt64(byteArray, 0).ToString();
                    break;

                case DevPropType.Uint64:
                    value = BitConverter.ToUInt64(byteArray, 0).ToString();
                    break;

                case DevPropType.Float:
                    value = BitConverter.ToSingle(byteArray, 0).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Double:
                    value = BitConverter.ToDouble(byteArray, 0).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Decimal:
                    value = ByteArrayToDecimal(byteArray).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Guid:
                    // The triple braces put literal braces around the default GUID format, giving
                    // "{xxxxxxxx-xxxx-…}".
                    value = $"{{{new Guid(byteArray)}}}";
                    break;

                case DevPropType.Currency:
                    // FromOACurrency treats the long as scaled by 10000. For example, 123450000
                    // becomes 12345.
                    value = decimal.FromOACurrency(BitConverter.ToInt64(byteArray, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Date:
                    // The double counts days from 1899-12-30. For example, 2.5 becomes 1900-01-01
                    // 12:00.
                    value = DateTime.FromOADate(BitConverter.ToDouble(byteArray, 0))
                        .ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.FileTime:
                    // FromFileTime reads 100-nanosecond ticks since 1601 UTC and converts them to
                    // local time, so the text depends on the machine's time zone.
                    value = DateTime.FromFileTime(BitConverter.ToInt64(byteArray, 0))
                        .ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Boolean:
                    // BitConverter.ToBoolean is true for any nonzero first byte.
                    value = BitConverter.ToBoolean(byteArray, 0).ToString();
                    break;

                case DevPropType.StringList:
                    // Trailing NULs are trimmed, then the parts are joined with commas. For
                    // example, "a\0b\0\0" becomes "a,b".
                    value = string.Join(",", Encoding.Unicode.GetString(byteArray).TrimEnd('\0').Split('\0'));
                    break;

                case DevPropType.SecurityDescriptor:
                    // BitConverter.ToString gives hex pairs with dashes, such as "01-AB" for the
                    // bytes 0x01 and 0xAB. Binary below uses the same format.
                    value = BitConverter.ToString(byteArray);
                    break;

                case DevPropType.SecurityDescriptorString:
                    value = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0);
                    break;

                case DevPropType.DevPropKey:
                    value = BytesToStructure<DevPropKey>(byteArray).ToString();
                    break;

                case DevPropType.DevPropType:
                    // The stored type code is read as a 32-bit unsigned value and shown by its
                    // enum name, or as a number if it has none.
                    value = ((DevPropType)BitConverter.ToUInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.Binary:
                    value = BitConverter.ToString(byteArray);
                    break;

                case DevPropType.Error:
                    // The 32-bit value is cast to Win32Error and shown by name, or as a number if
                    // it has no name.
                    value = ((Win32Error)BitConverter.ToInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.NtStatus:
                    value = ((NtStatus)BitConverter.ToInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.StringIndirect:
                    // The indirect string is returned as stored text and is not resolved.
                    value = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0);
                    break;

                // This is the only path in the file that throws for a type instead of returning
                // false. The exception message carries the numeric type code.
                default:
                    Debugger.Break();
                    throw new ArgumentOutOfRangeException(
                        nameof(devPropType), $"Unrecognized DevPropType value: {(int)devPropType}");
            }

            return true;
        }

        public static bool GetClassPropertyStringIndirect(Guid classGuid, DevPropKey propertyKey, out string value)
        {
            value = string.Empty;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.StringIndirect)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.StringIndirect) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Decoded exactly like a String. The stored reference text comes back unresolved.
            value = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0);
            return true;
        }

        public static bool GetClassPropertyStringList(Guid classGuid, DevPropKey propertyKey, out string[] stringArray)
        {
            // On failure this gives null, unlike the string helpers, which give an empty string.
            stringArray = null;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.StringList)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.StringList) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            // The DEVPROP_TYPE_STRING_LIST has a byte array with possible embedded NUL bytes after the string
            // so chomp them all off and let string.Split create separated items in an array
            stringArray = Encoding.Unicode.GetString(byteArray).TrimEnd((char)0).Split((char)0);
            // For example, "a\0b\0\0" gives ["a", "b"]. An all-NUL buffer trims to "" and splits
            // into one empty string, not an empty array.
            return true;
        }

        public static bool GetClassPropertyUInt16(Guid classGuid, DevPropKey propertyKey, out ushort value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Uint16)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Uint16) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            // Takes the first two bytes in machine byte order.
            value = BitConverter.ToUInt16(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyUInt32(Guid classGuid, DevPropKey propertyKey, out uint value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Uint32)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Uint32) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
  
            // Takes the first four bytes in machine byte order.
            value = BitConverter.ToUInt32(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyUInt64(Guid classGuid, DevPropKey propertyKey, out ulong value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;

            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out devPropType))
            {
                return false;
            }

            if (devPropType != DevPropType.Uint64)
            {
                Trace.WriteLine("Device property " +
                                string.Format("{{pid: {0}, ", propertyKey.pid) +
                                string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid) +
                                string.Format("Expected: {0}, ", DevPropType.Uint64) +
                                $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BitConverter.ToUInt64(byteArray, 0);
            return true;
        }
        #endregion

        #region Set...() with native managed types
        /// <summary>
        /// All Set helpers follow this pattern. The write must succeed, and then the stored type
        /// read back must equal the one just written, or the helper returns false.
        /// </summary>
        public static bool SetClassPropertyBinary(Guid classGuid, DevPropKey propertyKey, byte[] byteArray)
        {
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Binary))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Binary)
            {
                // Traced as a warning, for example "Changing type of {pid: 3, fmtid: …} from
                // String to Binary)".
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Binary)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyBoolean(Guid classGuid, DevPropKey propertyKey, bool value)
        {
            // BitConverter.GetBytes(bool) yields a single byte, 1 or 0.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Boolean))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Boolean)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Boolean)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyByte(Guid classGuid, DevPropKey propertyKey, byte value)
        {
            // Stored as a one-byte buffer with no conversion.
            byte[] byteArray = new[] { value };
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Byte))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Byte)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Byte)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyCurrency(Guid classGuid, DevPropKey propertyKey, long value)
        {
            // The long is written as it is. Callers pass the amount already scaled by 10000, which
            // matches the FromOACurrency read in GetClassPropertyString.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Currency))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Currency)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Currency)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyDate(Guid classGuid, DevPropKey propertyKey, DateTime value)
        {
            // Stored as an OLE Automation date double, the same format GetClassPropertyString
            // decodes with FromOADate.
            byte[] byteArray = BitConverter.GetBytes(value.ToOADate());
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Date))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Date)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Date)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyDecimal(Guid classGuid, DevPropKey propertyKey, decimal value)
        {
            byte[] byteArray = DecimalToByteArray(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Decimal))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Decimal)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Decimal)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyDevPropKey(Guid classGuid, DevPropKey propertyKey, DevPropKey value)
        {
            byte[] byteArray = StructureToByteArray(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.DevPropKey))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.DevPropKey)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to DevPropKey)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyDevPropType(Guid classGuid, DevPropKey propertyKey, DevPropType value)
        {
            // The type code is written as a 32-bit unsigned value, matching the ToUInt32 read in
            // GetClassPropertyString.
            byte[] byteArray = BitConverter.GetBytes((uint)value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.DevPropType))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.DevPropType)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to DevPropType)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyDouble(Guid classGuid, DevPropKey propertyKey, double value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Double))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Double)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Double)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyError(Guid classGuid, DevPropKey propertyKey, Win32Error value)
        {
            // The error code is written as a 32-bit signed value, matching the Int32 read in
            // GetClassPropertyString.
            byte[] byteArray = BitConverter.GetBytes((int)value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Error))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Error)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Error)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyFloat(Guid classGuid, DevPropKey propertyKey, float value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Float))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Float)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Float)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyInt16(Guid classGuid, DevPropKey propertyKey, short value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Int16))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int16)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Int16)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyInt32(Guid classGuid, DevPropKey propertyKey, int value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Int32))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int32)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Int32)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyInt64(Guid classGuid, DevPropKey propertyKey, long value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Int64))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int64)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Int64)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertySbyte(Guid classGuid, DevPropKey propertyKey, sbyte value)
        {
            // The sign bits are kept, so -1 is stored as 0xFF and reads back as -1 through
            // GetClassPropertySbyte.
            byte[] byteArray = new[] { (byte)value };
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Sbyte))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Sbyte)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Sbyte)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyString(Guid classGuid, DevPropKey propertyKey, string value)
        {
            // A NUL terminator is added before UTF-16 encoding. "ab" becomes six bytes, 61 00 62
            // 00 00 00, and the readers trim that terminator off again.
            byte[] byteArray = Encoding.Unicode.GetBytes(value + "\0");
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.String))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.String)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to String)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyUInt16(Guid classGuid, DevPropKey propertyKey, ushort value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Uint16))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint16)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Uint16)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyUInt32(Guid classGuid, DevPropKey propertyKey, uint value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Uint32))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint32)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Uint32)", "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetClassPropertyUInt64(Guid classGuid, DevPropKey propertyKey, ulong value)
        {
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetClassProperty(classGuid, propertyKey, byteArray, DevPropType.Uint64))
            {
                return false;
            }

            DevPropType devPropType;
            GetClassPropertyType(classGuid, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint64)
            {
                Trace.WriteLine($"Changing type of {{pid: {propertyKey.pid}, fmtid: {propertyKey.fmtid}}}" +
                                $" from {devPropType} to Uint64)", "WARNING");
                return false;
            }

            return true;
        }
        #endregion

        // ==============================================================================================================
        // Helper functions with the double call approach
        // ==============================================================================================================

        #region Get/Set Property helper functions

        private static bool GetClassProperty(
            Guid classGuid, DevPropKey propertyKey, out byte[] byteArray, out DevPropType devPropType)
        {
            // Null on every failure path before the buffer is allocated.
            byteArray = null;

            uint bufferSize = 0;
            // The first call passes no buffer and a size of 0, to learn the property's type and
            // byte size. BufferSmall is the expected answer, and bufferSize then holds the needed
            // length.
            ConfigRet configRet = CM_Get_Class_Property(ref classGuid, propertyKey, out devPropType, IntPtr.Zero, ref bufferSize, 0);
            // A missing property is only a warning, since callers may probe for optional
            // properties.
            if (configRet == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_Class_Property returned: NoSuchValue (0x{(uint)configRet:x8})", "WARNING");
                return false;
            }
            // Any result other than NoSuchValue or BufferSmall counts as a failure to get the type
            // and size.
            if (configRet != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_Class_Property failed to get type and size, result={configRet}", "ERROR");
                Debugger.Break();
                return false;
            }
            // The buffer is sized exactly to the length the first call reported.
            byteArray = new byte[bufferSize];

            // The second call fills the buffer and reports devPropType again, so the type the
            // callers check comes from this call.
            configRet = CM_Get_Class_Property(
                ref classGuid, propertyKey, out devPropType, byteArray, ref bufferSize, 0);
            if (configRet != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_Class_Property failed to get value, result={configRet}", "ERROR");
                Debugger.Break();
                return false;
            }
            return true;
        }

        private static bool SetClassProperty(
            Guid classGuid, DevPropKey propertyKey, byte[] byteArray, DevPropType devPropType)
        {
            // The size is taken from the array length, so the whole array is written, including
            // any terminator the caller added.
            ConfigRet configRet = CM_Set_Class_Property(
                ref classGuid, ref propertyKey, devPropType, byteArray, (uint)byteArray.Length, 0);
            if (configRet != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_Class_Property failed to set value, result={configRet}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            return true;
        }

        private static bool GetClassPropertyType(Guid classGuid, DevPropKey propertyKey, out DevPropType devPropType)
        {
            // This is a probe with no buffer. Success and BufferSmall both count as success,
            // because only the type is wanted and the data itself is not read.
            uint bufferSize = 0;
            ConfigRet configRet =
                CM_Get_Class_Property(ref classGuid, propertyKey, out devPropType, IntPtr.Zero, ref bufferSize, 0);
            if (configRet != ConfigRet.Success && configRet != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_Class_Property failed to get value, result={configRet}", "ERROR");
                Debugger.Break();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same two-call pattern as GetClassProperty. The first call with a null array
        /// gets the key count, and the second fills an array of exactly that size.
        /// </summary>
        public static bool GetDevicePropertyKeys(DEVINST hDevInst, out DevPropKey[] devPropKeyArray)
        {
            devPropKeyArray = null;

            uint propKeyCount = 0;
            ConfigRet configRet = CM_Get_DevNode_Property_Keys(hDevInst, null, ref propKeyCount, 0);
            switch (configRet)
            {
                case ConfigRet.Success:
                case ConfigRet.BufferSmall:
                    devPropKeyArray = new DevPropKey[propKeyCount];
                    // With zero keys, the second call is skipped and an empty array is returned
                    // with true.
                    if (propKeyCount > 0)
                    {
                        configRet = CM_Get_DevNode_Property_Keys(hDevInst, devPropKeyArray, ref propKeyCount, 0);
                        if (configRet != ConfigRet.Success)
                        {
                            Trace.WriteLine(
                                $"CM_Get_DevNode_Property_Keys failed to get value, result={configRet}", "WARNING");
                            return false;
                        }
                    }
                    return true;
            }

            // Reached for any first-call result other than Success or BufferSmall. devPropKeyArray
            // stays null.
            Trace.WriteLine(
                $"CM_Get_DevNode_Property_Keys failed to get type and size, result={configRet}", "WARNING");
            return false;
        }

        /// <summary>
        /// Finds the device node from its instance path using the Normal flag. The &amp;&amp; means
        /// keys are read only when the node was found; otherwise the result is false and the array
        /// stays null.
        /// </summary>
        public static bool GetDevicePropertyKeys(string deviceInstancePath, out DevPropKey[] devPropKeyArray)
        {
            devPropKeyArray = null;
            ConfigRet configRet = CM_Locate_DevNode(out var hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Normal);
            return configRet == ConfigRet.Success && GetDevicePropertyKeys(hDevInst, out devPropKeyArray);
        }
        #endregion
    }
}
