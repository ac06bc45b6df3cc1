/*
 * Reads and writes typed properties of a device interface, named by its interface path string,
 * through the Configuration Manager calls declared in CfgMgr32Dll.cs. Each getter calls
 * GetInterfaceProperty, which makes two native calls: one to learn the stored type and byte size,
 * and one to fill a buffer of that size. The getter then checks that the stored type is the one it
 * expects and decodes the bytes. Each setter encodes its value into the byte layout for its
 * DevPropType and writes it with SetInterfaceProperty. It then asks GetInterfacePropertyType for
 * the stored type and reports false if that type differs from the one it requested. Every public
 * method reports failure only through its bool result and Trace output; none of them throws on a
 * native error code.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;

namespace Zalroto.Common.Interop
{
    public static partial class CfgMgr32Dll
    {
        // GetProperty methods
        public static bool GetInterfacePropertyStringList(string deviceItfName, DevPropKey propertyKey, out string[] stringArray)
        {
            // The out array is set to null first, so every false return leaves the caller with
            // null and not a partial list.
            stringArray = null;
            byte[] byteArray;
            DevPropType devPropType;
            bool result = GetInterfaceProperty(deviceItfName, propertyKey, out byteArray, out devPropType);
            if (result == false)
            {
                return false;
            }
            // A property of any other type is refused even if its bytes could be decoded; the
            // caller gets false and stringArray stays null.
            if (devPropType != DevPropType.StringList)
            {
                Trace.WriteLine(
                    $"Device property {{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.StringList}, " +
                    $"Actual: {devPropType}", "ERROR");
                // The break happens only when a debugger is attached, so a type mismatch costs
                // nothing extra in an unattended run.
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            // The buffer holds UTF-16 strings, each ending in a NUL, with one more NUL after the
            // last. For "A\0B\0\0", TrimEnd removes the trailing NULs to leave "A\0B", and Split
            // gives ["A", "B"]. A list holding only "\0" trims to "" and splits to one empty
            // string, not to an empty array.
            stringArray = Encoding.Unicode.GetString(byteArray).TrimEnd('\0').Split('\0');
            return true;
        }

        public static bool GetInterfacePropertyUInt16(string deviceItfName, DevPropKey propertyKey, out UInt16 value)
        {
            // Zero is the value left in the out parameter on every failure path.
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;
            bool result = GetInterfaceProperty(deviceItfName, propertyKey, out byteArray, out devPropType);
            if (result == false)
            {
                return false;
            }
            if (devPropType != DevPropType.Uint16)
            {
                Trace.WriteLine(
                    $"Device property {{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Uint16}, " +
                    $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            // BitConverter reads the first two bytes in the machine's byte order, which is
            // little-endian on Windows. It throws ArgumentException if the buffer is shorter than
            // two bytes.
            value = BitConverter.ToUInt16(byteArray, 0);
            return true;
        }
        public static bool GetInterfacePropertyUInt32(string deviceItfName, DevPropKey propertyKey, out UInt32 value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;
            bool result = GetInterfaceProperty(deviceItfName, propertyKey, out byteArray, out devPropType);
            if (result == false)
            {
                return false;
            }
            if (devPropType != DevPropType.Uint32)
            {
                Trace.WriteLine(
                    $"Device property {{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Uint32}, " +
                    $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            // Reads four bytes from offset 0, for example 2A 00 00 00 gives 42. Any extra bytes in
            // the buffer are ignored.
            value = BitConverter.ToUInt32(byteArray, 0);
            return true;
        }
        public static bool GetInterfacePropertyUInt64(string deviceItfName, DevPropKey propertyKey, out UInt64 value)
        {
            value = 0;
            byte[] byteArray;
            DevPropType devPropType;
            bool result = GetInterfaceProperty(deviceItfName, propertyKey, out byteArray, out devPropType);
            if (result == false)
            {
                return false;
            }
            if (devPropType != DevPropType.Uint64)
            {
                Trace.WriteLine(
                    $"Device property {{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} has wrong type; " +
                    $"Expected: {DevPropType.Uint64}, " +
                    $"Actual: {devPropType}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            // Reads eight bytes from offset 0. A buffer shorter than eight bytes makes
            // BitConverter throw rather than return false.
            value = BitConverter.ToUInt64(byteArray, 0);
            return true;
        }

        // SetProperty methods
        public static bool SetInterfacePropertyBinary(string deviceItfName, DevPropKey propertyKey, byte[] byteArray)
        {
            // The caller's array is passed as is, with its full length as the property size.
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Binary);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            // The stored type is read back after the write succeeds. The bool result of this call
            // is not checked; only the type it writes out is compared.
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Binary)
            {
                // The message reports the type read back from the device next to the type that was
                // requested. Reaching this branch returns false even though the native write
                // itself returned Ok.
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Binary)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyBoolean(string deviceItfName, DevPropKey propertyKey, Boolean value) { 
            // BitConverter.GetBytes(bool) yields a single byte, 1 for true and 0 for false.
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Boolean);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Boolean)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Boolean)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyByte(string deviceItfName, DevPropKey propertyKey, Byte value)
        {
            // A Byte property is one raw byte, with no conversion needed.
            var byteArray = new[] { value };
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Byte);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Byte)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Byte)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyCurrency(string deviceItfName, DevPropKey propertyKey, long value)
        {
            // Currency is stored as the raw 8-byte signed integer the caller supplies. No scaling
            // is applied here, so the caller must already hold the scaled value.
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Currency);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Currency)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Currency)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyDate(string deviceItfName, DevPropKey propertyKey, DateTime value)
        {
            // The date is stored as an OLE Automation double, counting days from 30 December 1899.
            // For example, 1 January 1900 at midnight becomes 2.0, and noon on that day becomes
            // 2.5. GetClassPropertyDate reverses this with DateTime.FromOADate.
            var byteArray = BitConverter.GetBytes(value.ToOADate());
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Date);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Date)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Date)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyDecimal(string deviceItfName, DevPropKey propertyKey, decimal value)
        {
            // DecimalToByteArray reorders decimal.GetBits into flags, hi, lo, mid, giving 16
            // bytes. ByteArrayToDecimal reads the same layout back.
            var byteArray = DecimalToByteArray(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Decimal);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Decimal)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Decimal)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyDevPropKey(string deviceItfName, DevPropKey propertyKey, DevPropKey value)
        {
            // StructureToByteArray marshals the key into unmanaged memory of Marshal.SizeOf bytes
            // and copies those bytes out. The property therefore holds the key's marshalled
            // layout.
            var byteArray = StructureToByteArray(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.DevPropKey);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.DevPropKey)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to DevPropKey)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyDevPropType(string deviceItfName, DevPropKey propertyKey, DevPropType value)
        {
            // The enum is widened to its 4-byte unsigned value. GetClassPropertyDevPropType reads
            // it back with ToUInt32.
            var byteArray = BitConverter.GetBytes((uint)value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.DevPropType);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.DevPropType)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to DevPropType)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyDouble(string deviceItfName, DevPropKey propertyKey, Double value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Double);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Double)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Double)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyError(string deviceItfName, DevPropKey propertyKey, Win32Error value)
        {
            // The error code is stored as a 4-byte signed integer, matching the ToInt32 read in
            // GetClassPropertyError.
            var byteArray = BitConverter.GetBytes((Int32)value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Error);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Error)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Error)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyFloat(string deviceItfName, DevPropKey propertyKey, Single value)
        {
            // Single is stored as its 4-byte IEEE 754 pattern.
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Float);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Float)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Float)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyInt16(string deviceItfName, DevPropKey propertyKey, Int16 value)
        {
            // Int16 gives two bytes in little-endian order, so -2 becomes FE FF.
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Int16);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int16)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Int16)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyInt32(string deviceItfName, DevPropKey propertyKey, Int32 value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Int32);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int32)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Int32)", "WARNING");
                return false;
            }
            return true;
        }
        
        public static bool SetInterfacePropertyInt64(string deviceItfName, DevPropKey propertyKey, Int64 value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Int64);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Int64)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Int64)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertySbyte(string deviceItfName, DevPropKey propertyKey, SByte value)
        {
            // The cast keeps the bit pattern in the default unchecked context, so -1 is stored as
            // 0xFF and 127 as 0x7F.
            var byteArray = new[] { (byte)value };
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Sbyte);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Sbyte)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Sbyte)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyString(string deviceItfName, DevPropKey propertyKey, string value)
        {
            // The string is stored in UTF-16 with an explicit terminating NUL, so "ab" becomes 6
            // bytes. A null value concatenates to "\0" and is written as a 2-byte empty string.
            var byteArray = Encoding.Unicode.GetBytes(value + "\0");
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.String);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.String)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to String)", "WARNING");
                return false;
            }
            return true;
        }

        public static bool SetInterfacePropertyUInt16(string deviceItfName, DevPropKey propertyKey, UInt16 value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Uint16);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint16)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Uint16)", "WARNING");
                return false;
            }
            return true;
        }
        
        public static bool SetInterfacePropertyUInt32(string deviceItfName, DevPropKey propertyKey, UInt32 value)
        {
            // UInt32 gives four little-endian bytes, so 1 becomes 01 00 00 00.
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Uint32);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint32)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Uint32)", "WARNING");
                return false;
            }
            return true;
        }
        
        public static bool SetInterfacePropertyUInt64(string deviceItfName, DevPropKey propertyKey, UInt64 value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var result = SetInterfaceProperty(deviceItfName, propertyKey, byteArray, DevPropType.Uint64);
            if (result == false)
            {
                return false;
            }
            DevPropType devPropType;
            GetInterfacePropertyType(deviceItfName, propertyKey, out devPropType);
            if (devPropType != DevPropType.Uint64)
            {
                Trace.WriteLine(
                    $"Changing type of " +
                    $"{{pid: {propertyKey.pid}, " +
                    $"fmtid: {propertyKey.fmtid}}} from " +
                    $"{devPropType} to Uint64)", "WARNING");
                return false;
            }
            return true;
        }

        private static bool GetInterfaceProperty(string deviceItfName, DevPropKey propertyKey, out byte[] byteArray, out DevPropType devPropType)
        {
            // byteArray stays null on the first two failure paths. If the second native call
            // fails, it already holds the allocated buffer while the method returns false.
            byteArray = null;
            UInt32 bufferSize = 0;
            // The first call passes no buffer and a size of zero, only to learn the type and the
            // required size. A present property is expected to answer BufferSmall, with bufferSize
            // set to the number of bytes needed.
            ConfigRet cfgResult = CM_Get_Device_Interface_Property(deviceItfName, propertyKey, out devPropType, IntPtr.Zero, ref bufferSize, 0);
            // NoSuchValue means the property is not set on this interface. It is logged only as a
            // warning, without a debugger break.
            if (cfgResult == ConfigRet.NoSuchValue) {
                Trace.WriteLine($"CM_Get_Device_Interface_Property returned: NoSuchValue (0x{(uint)cfgResult:x8})", "WARNING");
                return false;
            }
            // Any result other than BufferSmall is treated as a failure here, including Ok. Unlike
            // the public getters, the following Debugger.Break call is not guarded by
            // Debugger.IsAttached.
            if (cfgResult != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_Device_Interface_Property failed to get type and size, result={cfgResult}", "ERROR");
                Debugger.Break();
                return false;
            }
            byteArray = new byte[bufferSize];
            // The second call fills the buffer sized by the first call and writes devPropType
            // again. bufferSize is passed by ref, so it holds the byte count the call reports.
            cfgResult = CM_Get_Device_Interface_Property(deviceItfName, propertyKey, out devPropType, byteArray, ref bufferSize, 0);
            if (cfgResult != ConfigRet.Ok)
            {
                Trace.WriteLine($"CM_Get_Device_Interface_Property failed to get value, result={cfgResult}", "ERROR");
                Debugger.Break();
                return false;
            }
            return true;
        }

        private static bool SetInterfaceProperty(string deviceItfName, DevPropKey propertyKey, byte[] byteArray, DevPropType devPropType)
        {
            // The key is passed by ref as the native signature requires. The size comes from
            // byteArray.Length, so a null array throws before any native call is made.
            ConfigRet result = CM_Set_Device_Interface_Property(deviceItfName, ref propertyKey, devPropType, byteArray, (UInt32)byteArray.Length, 0);
            if (result != ConfigRet.Ok)
            {
                Trace.WriteLine($"CM_Set_Device_Interface_Property failed to set value, result={result}", "ERROR");
                // The break is guarded by Debugger.IsAttached, so a failed write only logs when no
                // debugger is attached.
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            return true;
        }

        private static bool GetInterfacePropertyType(string deviceItfName, DevPropKey propertyKey, out DevPropType devPropType)
        {
            UInt32 bufferSize = 0;
            // The query passes no buffer and only wants the type. A zero-sized buffer normally
            // yields BufferSmall when the property has data, which is why that result counts as
            // success alongside Ok.
            ConfigRet cfgResult = CM_Get_Device_Interface_Property(deviceItfName, propertyKey, out devPropType, IntPtr.Zero, ref bufferSize, 0);
            // Any other result, such as NoSuchValue for a missing property, is logged as an error
            // and returns false. The setters above still compare whatever type this call wrote
            // out.
            if (cfgResult != ConfigRet.Ok && cfgResult != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_Device_Interface_Property failed to get value, result={cfgResult}", "ERROR");
                Debugger.Break();
                return false;
            }
            return true;
        }
    }
}
