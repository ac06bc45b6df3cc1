/*
 * Reads and writes Windows device node properties through the configuration manager (CfgMgr32)
 * API. Each path-based overload first resolves a device instance path to a DEVINST handle with
 * CM_Locate_DevNode and then delegates to the handle-based overload of the same name. The typed
 * setters turn a .NET value into a byte array and write it through SetDeviceProperty tagged with a
 * DevPropType. They then read the stored type back through GetDevicePropertyType and return false
 * if it does not match. Reads use a two-call pattern: the first call asks for the size, then a
 * buffer of that size is allocated and filled. Configuration manager errors come back as false
 * with a Trace message, though some value conversions can still throw before any native call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Security;

namespace Zalroto.Common.Interop
{
    public static partial class CfgMgr32Dll
    {
        #region GetDeviceXXX methods

        /// <summary>
        /// Resolves the instance path to a handle and hands it to the DEVINST overload of the same
        /// name. The Phantom flag lets CM_Locate_DevNode find a node whose device is not currently
        /// present, so properties of disconnected devices can still be read. Every path-based
        /// getter below follows this same locate-then-delegate sequence.
        /// </summary>
        public static bool GetDevicePropertySecurityDescriptor(string deviceInstancePath, DevPropKey propertyKey, out byte[] value)
        {
            // Assigning the out parameter first is required by C# on every return path, and gives
            // callers a defined null when the locate step fails.
            value = null;
            CfgMgr32Dll.DEVINST hDevInst;
            // Any result other than Ok ends the call here, for example when the path names no
            // known node. The property is never touched in that case.
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            // The handle-based overload decides success from here on; this method adds nothing but
            // the lookup.
            if (!GetDevicePropertySecurityDescriptor(hDevInst, propertyKey, out value))
                return false;
            return true;
        }


        /// <summary>
        /// Same lookup as the byte-array version above, but the descriptor comes back in its string
        /// form from the handle-based overload.
        /// </summary>
        public static bool GetDevicePropertySecurityDescriptorString(string deviceInstancePath, DevPropKey propertyKey, out string value)
        {
            value = null;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertySecurityDescriptorString(hDevInst, propertyKey, out value))
                return false;
            return true;
        }

        /// <summary>
        /// allowCoercion is forwarded unchanged; this method does nothing with it beyond the
        /// handle-based call.
        /// </summary>
        public static bool GetDevicePropertyString(string deviceInstancePath, DevPropKey propertyKey, out string value, bool allowCoercion = false)
        {
            value = null;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            // value may already have been set by the handle-based overload even when this returns
            // false, so callers should test the bool before using it.
            if (!GetDevicePropertyString(hDevInst, propertyKey, out value, allowCoercion))
                return false;
            return true;
        }


        /// <summary>
        /// The indirect string is returned as the handle-based overload produces it; no resolution
        /// or post-processing happens at this level.
        /// </summary>
        public static bool GetDevicePropertyStringIndirect(string deviceInstancePath, DevPropKey propertyKey, out string value)
        {
            value = null;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertyStringIndirect(hDevInst, propertyKey, out value))
                return false;

            return true;
        }

        /// <summary>
        /// stringArray stays null when the node cannot be located, so callers must check the bool
        /// before iterating the array.
        /// </summary>
        public static bool GetDevicePropertyStringList(string deviceInstancePath, DevPropKey propertyKey, out string[] stringArray)
        {
            stringArray = null;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertyStringList(hDevInst, propertyKey, out stringArray))
                return false;

            return true;
        }

        /// <summary>
        /// Numeric out values start at 0, which is also a legal property value, so only the bool
        /// result tells whether a read happened.
        /// </summary>
        public static bool GetDevicePropertyUInt16(string deviceInstancePath, DevPropKey propertyKey, out UInt16 value)
        {
            value = 0;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertyUInt16(hDevInst, propertyKey, out value))
                return false;

            return true;
        }

        /// <summary>
        /// Same pattern as the UInt16 reader, with the width decided by the handle-based overload
        /// it calls.
        /// </summary>
        public static bool GetDevicePropertyUInt32(string deviceInstancePath, DevPropKey propertyKey, out UInt32 value)
        {
            value = 0;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertyUInt32(hDevInst, propertyKey, out value))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false with value 0 on a failed lookup, exactly as the narrower integer readers
        /// do.
        /// </summary>
        public static bool GetDevicePropertyUInt64(string deviceInstancePath, DevPropKey propertyKey, out UInt64 value)
        {
            value = 0;
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;
            if (!GetDevicePropertyUInt64(hDevInst, propertyKey, out value))
                return false;

            return true;
        }

        #endregion

        #region SetDeviceXXX methods

        /// <summary>
        /// Writes the bytes as a Binary property, then reads back the stored type. A false result
        /// means either the write failed or the node reports a different type afterward. In the
        /// second case the value has already been written when false comes back. Every typed setter
        /// below repeats this write-then-verify sequence.
        /// </summary>
        public static bool SetDevicePropertyBinary(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, byte[] byteArray)
        {
            // SetDeviceProperty logs and returns false on any configuration manager error, so the
            // type check is skipped after a failed write.
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Binary))
                return false;

            DevPropType checkType;
            // GetDevicePropertyType asks only for the type with a zero-length buffer, so no
            // property data is copied back by this check.
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Binary)
            {
                // The doubled braces are string.Format escapes that print literal braces around
                // pid and fmtid. The message goes to Trace under the WARNING category.
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Binary)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyBoolean(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, bool value)
        {
            // BitConverter.GetBytes(bool) returns one byte, 1 for true and 0 for false, so the
            // stored Boolean payload is a single byte.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Boolean))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Boolean)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Boolean)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyByte(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, byte value)
        {
            // A byte needs no conversion; the one-element array is the entire payload.
            byte[] byteArray = new[] { value };
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Byte))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Byte)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Byte)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyCurrency(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, long value)
        {
            // The long is stored as eight bytes exactly as given, with no scaling, so the caller
            // passes the already-scaled currency amount. BitConverter uses machine byte order; on
            // little-endian Windows the value 1 becomes 01 followed by seven 00 bytes.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Currency))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Currency)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Currency)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyDate(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, DateTime value)
        {
            // ToOADate turns the DateTime into an OLE Automation date. This is a double whose
            // whole part counts days from the OA base and whose fraction is the time of day, so
            // noon on the day after the base is 1.5. The double is then stored as eight bytes.
            byte[] byteArray = BitConverter.GetBytes(value.ToOADate());
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Date))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Date)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Date)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyDecimal(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, decimal value)
        {
            // The byte layout comes entirely from DecimalToByteArray; this method only attaches
            // the Decimal type tag to its result.
            byte[] byteArray = DecimalToByteArray(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Decimal))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Decimal)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Decimal)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyDevPropKey(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, DevPropKey value)
        {
            // StructureToByteArray supplies the bytes of the key being stored as the value.
            // propertyKey still names which property receives it.
            byte[] byteArray = StructureToByteArray(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.DevPropKey))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.DevPropKey)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to DevPropKey)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyDevPropType(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, DevPropType value)
        {
            // The enum is cast to int, so the stored value is four bytes holding the numeric type
            // code, not its name.
            byte[] byteArray = BitConverter.GetBytes((int)value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.DevPropType))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.DevPropType)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to DevPropType)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyDouble(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, double value)
        {
            // A double becomes its eight IEEE 754 bytes in machine byte order.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Double))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Double)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Double)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyError(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, Win32Error value)
        {
            // Win32Error is cast to int, giving a four-byte payload that carries the error code's
            // bits unchanged.
            byte[] byteArray = BitConverter.GetBytes((int)value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Error))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Error)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Error)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyFloat(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, float value)
        {
            // A float becomes four bytes, so it is not interchangeable with the eight-byte Double
            // setter for the same property.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Float))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Float)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Float)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyInt16(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, short value)
        {
            // A short becomes two bytes; on little-endian Windows, -2 is stored as FE FF.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Int16))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Int16)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Int16)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyInt32(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, int value)
        {
            // Four bytes from BitConverter, verified afterward against the Int32 tag.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Int32))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Int32)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Int32)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyInt64(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, long value)
        {
            // Eight bytes, the same size as the Currency payload; only the DevPropType tag passed
            // alongside distinguishes the two.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Int64))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Int64)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Int64)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertySbyte(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, sbyte value)
        {
            // The cast reinterprets the two's-complement bits in the default unchecked context, so
            // -1 is stored as 0xFF and 127 as 0x7F.
            byte[] byteArray = new[] { (byte)value };
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Sbyte))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Sbyte)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Sbyte)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyString(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, string value)
        {
            // The string is encoded as UTF-16LE with a terminating NUL appended, matching the
            // null-terminated form string properties use; "abc" becomes 8 bytes. A null value
            // concatenates to just the terminator, so it is stored as an empty string.
            byte[] byteArray = Encoding.Unicode.GetBytes(value + "\0");
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.String))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.String)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to String)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyUInt16(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, UInt16 value)
        {
            // Two bytes in machine byte order; note that the enum member is spelled Uint16 while
            // the method name uses UInt16.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Uint16))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Uint16)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Uint16)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyUInt32(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, UInt32 value)
        {
            // Four unsigned bytes; the value 0xFFFFFFFF is stored as four FF bytes.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Uint32))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Uint32)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Uint32)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyUInt64(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, UInt64 value)
        {
            // Eight unsigned bytes, checked afterward against the Uint64 tag.
            byte[] byteArray = BitConverter.GetBytes(value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Uint64))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Uint64)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Uint64)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyFileTime(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, DateTime value)
        {
            // ToFileTime first converts Local and Unspecified values to UTC, then counts
            // 100-nanosecond intervals from the file time base. The result is stored as an
            // eight-byte Int64. A DateTime earlier than that base makes ToFileTime throw
            // ArgumentOutOfRangeException before anything is written.
            byte[] byteArray = BitConverter.GetBytes(value.ToFileTime());
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.FileTime))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.FileTime)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to FileTime)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyGuid(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, Guid value)
        {
            // ToByteArray yields 16 bytes in the GUID in-memory order, with the first three fields
            // little-endian. This is the same order the Guid(byte[]) constructor reads back in the
            // bus-type reader below.
            byte[] byteArray = value.ToByteArray();
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.Guid))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.Guid)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to Guid)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyNtStatus(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, NtStatus value)
        {
            // NtStatus is cast to int. Status codes with the high bit set become negative ints,
            // but the four stored bytes keep the same bits.
            byte[] byteArray = BitConverter.GetBytes((int)value);
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.NtStatus))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.NtStatus)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to NtStatus)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertySecurityDescriptor(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, byte[] value)
        {
            // The caller's bytes are forwarded unchanged, tagged as SecurityDescriptor, so any
            // layout the descriptor needs rests with the caller. A null array reaches
            // SetDeviceProperty and throws there.
            byte[] byteArray = value;
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.SecurityDescriptor))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.SecurityDescriptor)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to SecurityDescriptor)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertySecurityDescriptorString(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, string value)
        {
            // Same UTF-16LE plus NUL encoding as the plain string setter; only the type tag marks
            // the text as a descriptor in string form.
            byte[] byteArray = Encoding.Unicode.GetBytes(value + "\0");
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.SecurityDescriptorString))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.SecurityDescriptorString)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to SecurityDescriptorString)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyStringIndirect(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, string value)
        {
            // Encoded like any other string; the StringIndirect tag is what distinguishes this
            // value from a plain String property.
            byte[] byteArray = Encoding.Unicode.GetBytes(value + "\0");
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.StringIndirect))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.StringIndirect)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to StringIndirect)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }

        public static bool SetDevicePropertyStringList(CfgMgr32Dll.DEVINST hDevInst, DevPropKey propertyKey, string[] stringArray)
        {
            // Builds a double-NUL-terminated list: entries are joined by NUL, then two more NULs
            // give the last entry its terminator and close the list. For example {"a","b"} gives
            // "a\0b\0\0", which is 5 chars or 10 bytes. An empty array yields only "\0\0" (4
            // bytes). A null array makes string.Join throw ArgumentNullException before any write.
            // An entry containing NUL would split into extra entries.
            byte[] byteArray = Encoding.Unicode.GetBytes(string.Join("\0", stringArray) + "\0\0");
            if (!SetDeviceProperty(hDevInst, propertyKey, byteArray, DevPropType.StringList))
                return false;

            DevPropType checkType;
            CfgMgr32Dll.GetDevicePropertyType(hDevInst, propertyKey, out checkType);
            if (checkType != DevPropType.StringList)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Changing type of {{pid: {0}, fmtid: {1}}} from {2} to StringList)", propertyKey.pid, propertyKey.fmtid, checkType), "WARNING");
                return false;
            }

            return true;
        }
    
    #endregion

        /// <summary>
        /// Path-based setters locate the node with the Phantom flag and then call the handle-based
        /// setter. They return false both when the node cannot be found and when the write or type
        /// check fails, so the result alone does not tell those cases apart.
        /// </summary>
        public static bool SetDevicePropertyBinary(string deviceInstancePath, DevPropKey propertyKey, byte[] byteArray)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            // Passes the caller's array through; the handle-based method does the write and the
            // type verification.
            if (!SetDevicePropertyBinary(hDevInst, propertyKey, byteArray))
                return false;

            return true;
        }

        /// <summary>
        /// Boolean payload encoding happens in the handle-based overload; this level only resolves
        /// the path.
        /// </summary>
        public static bool SetDevicePropertyBoolean(string deviceInstancePath, DevPropKey propertyKey, bool value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyBoolean(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the single byte unchanged.
        /// </summary>
        public static bool SetDevicePropertyByte(string deviceInstancePath, DevPropKey propertyKey, byte value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyByte(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Currency and Int64 both take a long; which method is called decides the stored type tag,
        /// since the bytes are identical.
        /// </summary>
        public static bool SetDevicePropertyCurrency(string deviceInstancePath, DevPropKey propertyKey, long value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyCurrency(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Date and FileTime both take a DateTime but store different eight-byte encodings, so the
        /// choice must follow the type the property is meant to hold.
        /// </summary>
        public static bool SetDevicePropertyDate(string deviceInstancePath, DevPropKey propertyKey, DateTime value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyDate(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Forwards the decimal unchanged; the byte layout is produced later by DecimalToByteArray.
        /// </summary>
        public static bool SetDevicePropertyDecimal(string deviceInstancePath, DevPropKey propertyKey, decimal value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyDecimal(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// The first key selects the property and the second is the value written into it; swapping
        /// them writes to a different property.
        /// </summary>
        public static bool SetDevicePropertyDevPropKey(string deviceInstancePath, DevPropKey propertyKey, DevPropKey value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyDevPropKey(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Stores a DevPropType code as the property's value, separate from the DevPropType tag
        /// that describes the property's own type.
        /// </summary>
        public static bool SetDevicePropertyDevPropType(string deviceInstancePath, DevPropKey propertyKey, DevPropType value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyDevPropType(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the double to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyDouble(string deviceInstancePath, DevPropKey propertyKey, double value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyDouble(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Forwards the Win32Error; it is cast to int only when it is serialized in the
        /// handle-based overload.
        /// </summary>
        public static bool SetDevicePropertyError(string deviceInstancePath, DevPropKey propertyKey, Win32Error value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyError(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Because ToFileTime can throw for early dates, this method can throw after a successful
        /// lookup, instead of returning false.
        /// </summary>
        public static bool SetDevicePropertyFileTime(string deviceInstancePath, DevPropKey propertyKey, DateTime value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyFileTime(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the float to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyFloat(string deviceInstancePath, DevPropKey propertyKey, float value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyFloat(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Forwards the Guid; the handle-based setter stores its 16-byte form.
        /// </summary>
        public static bool SetDevicePropertyGuid(string deviceInstancePath, DevPropKey propertyKey, Guid value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyGuid(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the short to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyInt16(string deviceInstancePath, DevPropKey propertyKey, short value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyInt16(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the int to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyInt32(string deviceInstancePath, DevPropKey propertyKey, int value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyInt32(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Same long parameter as the Currency setter, but the result is tagged Int64.
        /// </summary>
        public static bool SetDevicePropertyInt64(string deviceInstancePath, DevPropKey propertyKey, long value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyInt64(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the status value to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyNtStatus(string deviceInstancePath, DevPropKey propertyKey, NtStatus value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyNtStatus(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the sbyte; the bit reinterpretation happens in the
        /// handle-based overload.
        /// </summary>
        public static bool SetDevicePropertySbyte(string deviceInstancePath, DevPropKey propertyKey, sbyte value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertySbyte(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// The byte array is not copied or checked at this level before it reaches the handle-based
        /// setter.
        /// </summary>
        public static bool SetDevicePropertySecurityDescriptor(string deviceInstancePath, DevPropKey propertyKey, byte[] value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertySecurityDescriptor(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the descriptor string to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertySecurityDescriptorString(string deviceInstancePath, DevPropKey propertyKey, string value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertySecurityDescriptorString(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// A null value ends up stored as an empty string, because the handle-based setter appends
        /// the terminator to it.
        /// </summary>
        public static bool SetDevicePropertyString(string deviceInstancePath, DevPropKey propertyKey, string value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyString(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the indirect string to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyStringIndirect(string deviceInstancePath, DevPropKey propertyKey, string value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyStringIndirect(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// A null array passes the lookup and then throws from string.Join in the handle-based
        /// overload.
        /// </summary>
        public static bool SetDevicePropertyStringList(string deviceInstancePath, DevPropKey propertyKey, string[] stringArray)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyStringList(hDevInst, propertyKey, stringArray))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the ushort to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyUInt16(string deviceInstancePath, DevPropKey propertyKey, UInt16 value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyUInt16(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the uint to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyUInt32(string deviceInstancePath, DevPropKey propertyKey, UInt32 value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyUInt32(hDevInst, propertyKey, value))
                return false;

            return true;
        }

        /// <summary>
        /// Resolves the path and forwards the ulong to the handle-based setter.
        /// </summary>
        public static bool SetDevicePropertyUInt64(string deviceInstancePath, DevPropKey propertyKey, UInt64 value)
        {
            CfgMgr32Dll.DEVINST hDevInst;
            if (CfgMgr32Dll.CM_Locate_DevNode(out hDevInst, deviceInstancePath, CfgMgr32Dll.CmLocateDevnodeFlags.Phantom) != CfgMgr32Dll.ConfigRet.Ok)
                return false;

            if (!SetDevicePropertyUInt64(hDevInst, propertyKey, value))
                return false;
            
            return true;
        }

        /// <summary>
        /// Reads a property's raw bytes and its type using two native calls: a size query, then the
        /// actual fetch into a buffer of exactly that size. Typed readers can decode the byte array
        /// according to devPropType.
        /// </summary>
        private static bool GetDeviceProperty(DEVINST hDevInst, DevPropKey propertyKey, out byte[] byteArray, out DevPropType devPropType)
        {
            // byteArray stays null on every failure path, because it is only assigned after the
            // size query succeeds.
            byteArray = null;

            uint byteArrayLength = 0;
            // Passing IntPtr.Zero with a length of 0 asks only for the type and the required size.
            // Success is signalled by BufferSmall, with byteArrayLength set to the size needed.
            CfgMgr32Dll.ConfigRet retValue = CfgMgr32Dll.CM_Get_DevNode_Property(hDevInst, propertyKey, out devPropType, IntPtr.Zero, ref byteArrayLength, 0);
            // NoSuchValue means the node has no such property set. That is treated as a warning,
            // without breaking into the debugger.
            if (retValue == CfgMgr32Dll.ConfigRet.NoSuchValue)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Property returned: NoSuchValue (0x{0:x8})", (uint)retValue), "WARNING");
                return false;
            }

            // Any other code counts as an error here, including Ok, because this size query
            // expects only BufferSmall.
            if (retValue != CfgMgr32Dll.ConfigRet.BufferSmall)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Property failed to get type and size, result={0}", retValue), "ERROR");
                // Stops in the debugger so unexpected configuration manager results are seen
                // during development.
                Debugger.Break();
                return false;
            }

            // The buffer is sized exactly to the length reported by the first call.
            byteArray = new byte[byteArrayLength];

            // This call uses the byte[] overload of CM_Get_DevNode_Property and passes the length
            // by ref again; devPropType is refreshed from this second call.
            retValue = CfgMgr32Dll.CM_Get_DevNode_Property(hDevInst, propertyKey, out devPropType, byteArray, ref byteArrayLength, 0);
            // If the value grew between the two calls, this call does not return Ok and the method
            // fails rather than retrying.
            if (retValue != CfgMgr32Dll.ConfigRet.Ok)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Property failed to get value, result={0}", retValue), "ERROR");
                Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes raw bytes with the given type tag. The length sent is the whole array, so any NUL
        /// terminators added by the string setters are part of the stored value.
        /// </summary>
        private static bool SetDeviceProperty(DEVINST hDevInst, DevPropKey propertyKey, byte[] byteArray, DevPropType devPropType)
        {
            // propertyKey is passed by ref because the native call takes a pointer to the key. A
            // null byteArray throws NullReferenceException when evaluating Length, before the
            // native call.
            CfgMgr32Dll.ConfigRet retValue = CfgMgr32Dll.CM_Set_DevNode_Property(hDevInst, ref propertyKey, devPropType, byteArray, (uint)byteArray.Length, 0);
            if (retValue != CfgMgr32Dll.ConfigRet.Ok)
            {
                Trace.WriteLine(string.Format("CM_Set_DevNode_Property failed to set value, result={0}", retValue), "ERROR");
                // Breaks only when a debugger is attached, then reports failure with false.
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fetches just the stored type with a zero-length size query; the type is what the verify
        /// step in every typed setter compares against.
        /// </summary>
        private static bool GetDevicePropertyType(DEVINST hDevInst, DevPropKey propertyKey, out DevPropType devPropType)
        {           
            uint byteArrayLength = 0;
            CfgMgr32Dll.ConfigRet retValue = CfgMgr32Dll.CM_Get_DevNode_Property(hDevInst, propertyKey, out devPropType, IntPtr.Zero, ref byteArrayLength, 0);
            // Both Ok and BufferSmall count as success, since only the type is wanted and the data
            // size does not matter. NoSuchValue falls into the error branch here.
            if (retValue != CfgMgr32Dll.ConfigRet.Ok && retValue != CfgMgr32Dll.ConfigRet.BufferSmall)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Property failed to get value, result={0}", retValue), "ERROR");
                Debugger.Break();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The registry-property accessors pass a CmDrp code to a GetDeviceRegistryProperty
        /// overload chosen by the out parameter's type: uint, string or string[].
        /// </summary>
        public static bool GetDeviceRegistryPropertyAddress(DEVINST hDevInst, out uint value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.Address, out value);
        }

        /// <summary>
        /// The base container identifier is returned as text by the string overload.
        /// </summary>
        public static bool GetDeviceRegistryPropertyBaseContainerId(DEVINST hDevInst, out string value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.BaseContainerId, out value);
        }

        public static bool GetDeviceRegistryPropertyBusNumber(DEVINST hDevInst, out uint value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.BusNumber, out value);
        }

        /// <summary>
        /// Reads the bus type GUID directly with the same two-call pattern as GetDeviceProperty,
        /// but through CM_Get_DevNode_Registry_Property. The raw bytes are then turned into a Guid.
        /// </summary>
        public static bool GetDeviceRegistryPropertyBusTypeGuid(DEVINST hDevInst, out Guid value)
        {
            // Guid.Empty is what callers get on every false return.
            value = Guid.Empty;

            uint byteArrayLength = 0;
            // The first call also reports the registry data type in regDataType, which nothing
            // afterward reads.
            CfgMgr32Dll.ConfigRet retValue = CM_Get_DevNode_Registry_Property(hDevInst, CmDrp.BusTypeGuid, out uint regDataType, IntPtr.Zero, ref byteArrayLength, 0);

            if (retValue == CfgMgr32Dll.ConfigRet.NoSuchValue)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{0:x8})", (uint)retValue), "WARNING");
                return false;
            }

            if (retValue != CfgMgr32Dll.ConfigRet.BufferSmall)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Property failed to get type and size, result={0}", retValue), "ERROR");
                Debugger.Break();
                return false;
            }

            byte[] bytes = new byte[byteArrayLength];
            // The second call passes IntPtr.Zero for the type, since only the bytes are needed
            // now.
            retValue = CM_Get_DevNode_Registry_Property(hDevInst, CmDrp.BusTypeGuid, IntPtr.Zero, bytes, ref byteArrayLength, 0);
            if (retValue != CfgMgr32Dll.ConfigRet.Ok)
            {
                Trace.WriteLine(string.Format("CM_Get_DevNode_Registry_Property failed to get value, result={0}", retValue), "ERROR");
                Debugger.Break();
                return false;
            }

            // new Guid(bytes) needs exactly 16 bytes and throws ArgumentException otherwise. A
            // returned size other than 16 therefore surfaces as an exception, not as false.
            value = new Guid(bytes);

            return true;
        }

        /// <summary>
        /// Capabilities comes back as a single uint from the uint overload.
        /// </summary>
        public static bool GetDeviceRegistryPropertyCapabilities(DEVINST hDevInst, out uint value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.Capabilities, out value);
        }

        public static bool GetDeviceRegistryPropertyCharacteristics(DEVINST hDevInst, out uint value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.Characteristics, out value);
        }

        /// <summary>
        /// The class name comes back as a string through the string overload.
        /// </summary>
        public static bool GetDeviceRegistryPropertyClass(DEVINST hDevInst, out string value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.Class, out value);
        }

        /// <summary>
        /// The class GUID is returned as text here, unlike the bus type, which is parsed into a
        /// Guid.
        /// </summary>
        public static bool GetDeviceRegistryPropertyClassGuid(DEVINST hDevInst, out string value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.ClassGuid, out value);
        }

        /// <summary>
        /// Compatible IDs are a multi-string value, so the string[] overload is used.
        /// </summary>
        public static bool GetDeviceRegistryPropertyCompatibleIds(DEVINST hDevInst, out string[] value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.CompatibleIds, out value);
        }

        /// <summary>
        /// Configuration flags come back as a single uint through the uint overload.
        /// </summary>
        public static bool GetDeviceRegistryPropertyConfigFlags(DEVINST hDevInst, out uint value)
        {
            return GetDeviceRegistryProperty(hDevInst, CmDrp.ConfigFlags, out value);
        }
    }
}
