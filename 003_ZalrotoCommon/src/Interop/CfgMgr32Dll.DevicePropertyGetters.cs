using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalroto.Common.Interop
{
    /// <summary>
    /// Contains methods for PInvokes into 'cfgmgr32.dll'.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/bb773165.aspx
    /// http://msdn.microsoft.com/en-us/library/hh448182.aspx
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/ff541334.aspx
    /// </remarks>
    public static partial class CfgMgr32Dll
    {
        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="byteArray">Pointer to the byteArray that receives the property value.</param>
        public static bool GetDevicePropertyBinary(DEVINST hDevInst, DevPropKey propertyKey, out byte[] byteArray)
        {
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Binary)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Binary + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyBoolean(DEVINST hDevInst, DevPropKey propertyKey, out bool value)
        {
            value = false;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Boolean)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Boolean + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BitConverter.ToBoolean(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyByte(DEVINST hDevInst, DevPropKey propertyKey, out byte value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Byte)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Byte + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = byteArray[0];
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyCurrency(DEVINST hDevInst, DevPropKey propertyKey, out long value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Currency)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Currency + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BitConverter.ToInt64(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDate(DEVINST hDevInst, DevPropKey propertyKey, out DateTime value)
        {
            value = DateTime.MinValue;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Date)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Date + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = DateTime.FromOADate(BitConverter.ToDouble(byteArray, 0));
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDecimal(DEVINST hDevInst, DevPropKey propertyKey, out decimal value)
        {
            value = 0m;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Decimal)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Decimal + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = ByteArrayToDecimal(byteArray);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDevPropKey(DEVINST hDevInst, DevPropKey propertyKey, out DevPropKey value)
        {
            value = new DevPropKey(Guid.Empty, 0);

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.DevPropKey)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.DevPropKey + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = BytesToStructure<DevPropKey>(byteArray);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDevPropType(DEVINST hDevInst, DevPropKey propertyKey, out DevPropType value)
        {
            value = DevPropType.Empty;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.DevPropType)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.DevPropType + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = (DevPropType)BitConverter.ToUInt32(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDouble(DEVINST hDevInst, DevPropKey propertyKey, out double value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Double)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Double + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToDouble(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyError(DEVINST hDevInst, DevPropKey propertyKey, out Win32Error value)
        {
            value = Win32Error.ERROR_SUCCESS;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Error)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Error + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = (Win32Error)BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyFileTime(DEVINST hDevInst, DevPropKey propertyKey, out DateTime value)
        {
            value = DateTime.MinValue;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.FileTime)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.FileTime + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = DateTime.FromFileTime(BitConverter.ToInt64(byteArray, 0));
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyFloat(DEVINST hDevInst, DevPropKey propertyKey, out float value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Float)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Float + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToSingle(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyGuid(DEVINST hDevInst, DevPropKey propertyKey, out Guid value)
        {
            value = Guid.Empty;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Guid)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Guid + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = new Guid(byteArray);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt16(DEVINST hDevInst, DevPropKey propertyKey, out short value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Int16)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Int16 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToInt16(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt32(DEVINST hDevInst, DevPropKey propertyKey, out int value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Int32)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Int32 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt64(DEVINST hDevInst, DevPropKey propertyKey, out long value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Int64)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Int64 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToInt64(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyNtStatus(DEVINST hDevInst, DevPropKey propertyKey, out NtStatus value)
        {
            value = NtStatus.Success;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.NtStatus)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.NtStatus + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = (NtStatus)BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertySbyte(DEVINST hDevInst, DevPropKey propertyKey, out sbyte value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Sbyte)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Sbyte + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = (sbyte)byteArray[0];
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertySecurityDescriptor(DEVINST hDevInst, DevPropKey propertyKey, out byte[] value)
        {
            value = Array.Empty<byte>();

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.SecurityDescriptor)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.SecurityDescriptor + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = byteArray;
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertySecurityDescriptorString(DEVINST hDevInst, DevPropKey propertyKey, out string value)
        {
            value = string.Empty;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.SecurityDescriptorString)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.SecurityDescriptorString + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        /// <param name="allowCoercion">
        ///     Whether the Property should be coerced to the type required by the out-paramameter.
        ///     An ArgumentOutOfRangeException will be thrown if the type cannot be coerced.
        /// </param>
        public static bool GetDevicePropertyString(DEVINST hDevInst, DevPropKey propertyKey, out string value, bool allowCoercion = false)
        {
            value = string.Empty;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType == DevPropType.String)
            {
                value = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
                return true;
            }

            if (!allowCoercion)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.String + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            switch (propType)
            {
                case DevPropType.Empty:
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
                    value = "{" + new Guid(byteArray) + "}";
                    break;

                case DevPropType.Currency:
                    value = decimal.FromOACurrency(BitConverter.ToInt64(byteArray, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Date:
                    value = DateTime.FromOADate(BitConverter.ToDouble(byteArray, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.FileTime:
                    value = DateTime.FromFileTime(BitConverter.ToInt64(byteArray, 0)).ToString(CultureInfo.InvariantCulture);
                    break;

                case DevPropType.Boolean:
                    value = BitConverter.ToBoolean(byteArray, 0).ToString();
                    break;

                case DevPropType.StringList:
                    value = string.Join(",", Encoding.Unicode.GetString(byteArray).TrimEnd('\0').Split('\0'));
                    break;

                case DevPropType.SecurityDescriptor:
                    value = BitConverter.ToString(byteArray);
                    break;

                case DevPropType.SecurityDescriptorString:
                    value = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
                    break;

                case DevPropType.DevPropKey:
                    value = BytesToStructure<DevPropKey>(byteArray).ToString();
                    break;

                case DevPropType.DevPropType:
                    value = ((DevPropType)BitConverter.ToUInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.Binary:
                    value = BitConverter.ToString(byteArray);
                    break;

                case DevPropType.Error:
                    value = ((Win32Error)BitConverter.ToInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.NtStatus:
                    value = ((NtStatus)BitConverter.ToInt32(byteArray, 0)).ToString();
                    break;

                case DevPropType.StringIndirect:
                    value = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
                    break;

                default:
                    Debugger.Break();
                    throw new ArgumentOutOfRangeException(
                        "devPropType", $"Unrecognized {typeof(DevPropType).Name} value: {(int)propType}");
            }
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyStringIndirect(DEVINST hDevInst, DevPropKey propertyKey, out string value)
        {
            value = string.Empty;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.StringIndirect)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.StringIndirect + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            value = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="stringArray">Pointer to the array that receives the property value.</param>
        public static bool GetDevicePropertyStringList(DEVINST hDevInst, DevPropKey propertyKey, out string[] stringArray)
        {
            stringArray = null;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.StringList)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.StringList + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            stringArray = Encoding.Unicode.GetString(byteArray).TrimEnd('\0').TrimEnd('\0').Split('\0');
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value. </param>
        public static bool GetDevicePropertyUInt16(DEVINST hDevInst, DevPropKey propertyKey, out ushort value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Uint16)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Uint16 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToUInt16(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value. </param>
        public static bool GetDevicePropertyUInt32(DEVINST hDevInst, DevPropKey propertyKey, out uint value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Uint32)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Uint32 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToUInt32(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="hDevInst">Handle to the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value. </param>
        public static bool GetDevicePropertyUInt64(DEVINST hDevInst, DevPropKey propertyKey, out ulong value)
        {
            value = 0;

            byte[] byteArray;
            DevPropType propType;

            if (!GetDeviceProperty(hDevInst, propertyKey, out byteArray, out propType))
                return false;

            if (propType != DevPropType.Uint64)
            {
                Trace.WriteLine("Device property {pid: " + propertyKey.pid + ", " +
                                     "fmtid: " + propertyKey.fmtid + "} has wrong type; " +
                                     "Expected: " + DevPropType.Uint64 + ", " +
                                     "Actual: " + propType, "ERROR");

                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }
            value = BitConverter.ToUInt64(byteArray, 0);
            return true;
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="byteArray">Pointer to the byteArray that receives the property value.</param>
        public static bool GetDevicePropertyBinary(string deviceInstancePath, DevPropKey propertyKey, out byte[] byteArray)
        {
            byteArray = null;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyBinary(hDevInst, propertyKey, out byteArray);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyBoolean(string deviceInstancePath, DevPropKey propertyKey, out bool value)
        {
            value = false;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyBoolean(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyByte(string deviceInstancePath, DevPropKey propertyKey, out byte value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyByte(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyCurrency(string deviceInstancePath, DevPropKey propertyKey, out long value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyCurrency(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDate(string deviceInstancePath, DevPropKey propertyKey, out DateTime value)
        {
            value = default(DateTime);
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyDate(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDecimal(string deviceInstancePath, DevPropKey propertyKey, out decimal value)
        {
            value = default(decimal);
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyDecimal(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDevPropKey(string deviceInstancePath, DevPropKey propertyKey, out DevPropKey value)
        {
            value = default(DevPropKey);
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyDevPropKey(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDevPropType(string deviceInstancePath, DevPropKey propertyKey, out DevPropType value)
        {
            value = DevPropType.Empty;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyDevPropType(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyDouble(string deviceInstancePath, DevPropKey propertyKey, out double value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyDouble(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyError(string deviceInstancePath, DevPropKey propertyKey, out Win32Error value)
        {
            value = Win32Error.ERROR_SUCCESS;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyError(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyFileTime(string deviceInstancePath, DevPropKey propertyKey, out DateTime value)
        {
            value = default(DateTime);
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyFileTime(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyFloat(string deviceInstancePath, DevPropKey propertyKey, out float value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyFloat(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyGuid(string deviceInstancePath, DevPropKey propertyKey, out Guid value)
        {
            value = default(Guid);
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyGuid(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt16(string deviceInstancePath, DevPropKey propertyKey, out short value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyInt16(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt32(string deviceInstancePath, DevPropKey propertyKey, out int value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyInt32(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyInt64(string deviceInstancePath, DevPropKey propertyKey, out long value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyInt64(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertyNtStatus(string deviceInstancePath, DevPropKey propertyKey, out NtStatus value)
        {
            value = NtStatus.Success;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertyNtStatus(hDevInst, propertyKey, out value);
        }

        /// <summary>
        /// Retrieves the specified device instance property.
        /// </summary>
        /// <param name="deviceInstancePath">Path of the device instance whose property is being retrieved.</param>
        /// <param name="propertyKey">DEVPROPKEY identifying the property to be retrieved.</param>
        /// <param name="value">Pointer to the value that receives the property value.</param>
        public static bool GetDevicePropertySbyte(string deviceInstancePath, DevPropKey propertyKey, out sbyte value)
        {
            value = 0;
            DEVINST hDevInst;

            return CM_Locate_DevNode(out hDevInst, deviceInstancePath, CmLocateDevnodeFlags.Phantom) == ConfigRet.CR_SUCCESS &&
                   GetDevicePropertySbyte(hDevInst, propertyKey, out value);
        }
    }
}
