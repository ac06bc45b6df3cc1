namespace Zalroto.Common.Interop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;

    /// <summary>
    /// Configuration Manager API
    /// </summary>
    /// <remarks>
    /// https://msdn.microsoft.com/en-us/library/windows/hardware/ff538427(v=vs.85).aspx
    /// </remarks>
    [SuppressUnmanagedCodeSecurity]
    public static partial class CfgMgr32Dll
    {
        #region Constants

        private const string DllPath = "CfgMgr32.dll";

        public const int MAX_DEVICE_ID_LEN = 200;

        #endregion Constants

        /// <summary>
        /// The CM_Delete_DevNode_Key function deletes all or part of the device's registry key in the hardware profile.
        /// </summary>
        /// <param name="dnDevNode"></param>
        /// <param name="ulHardwareProfile"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Delete_DevNode_Key(DEVINST dnDevNode, uint ulHardwareProfile, uint ulFlags);

        /// <summary>
        /// The CM_Disable_DevNode function disables a device node.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Disable_DevNode(DEVINST dnDevInst, CmDisableFlags ulFlags);

        /// <summary>
        /// The CM_Enable_DevNode function enables an existing device node.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Enable_DevNode(DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Get_Child function retrieves a device instance handle to a device's first child in the device tree.
        /// </summary>
        /// <param name="pdnDevInst"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Child(out DEVINST pdnDevInst, DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Get_Depth function retrieves the depth of the device tree relative to a specified device instance. The function can determine the depth of the whole device tree or of a single path in the tree.
        /// </summary>
        /// <param name="pulDepth"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Depth(out uint pulDepth, DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_ID function retrieves the device instance ID that is associated with a specified device instance on the local machine.
        /// To retrieve device instance IDs for devices on a remote machine, use the CM_Get_Device_ID_Ex function.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="Buffer"></param>
        /// <param name="BufferLen"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_ID(DEVINST dnDevInst, StringBuilder Buffer, uint BufferLen, uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_ID_Size function retrieves the length, in characters, of the device instance ID string associated with a specified device instance on the local machine.
        /// To retrieve device instance IDs for devices on a remote machine, use the CM_Get_Device_ID_Size_Ex function.
        /// </summary>
        /// <param name="pulLen"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_ID_Size(out uint pulLen, DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_ID_List function retrieves a list of device instance IDs on the local machine.
        /// To retrieve a list of device instance IDs on a remote machine, use the CM_Get_Device_ID_List_Ex function.
        /// </summary>
        /// <param name="pszFilter"></param>
        /// <param name="Buffer"></param>
        /// <param name="BufferLen"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_ID_List(string pszFilter, [Out] char[] Buffer, uint BufferLen, CmGdidlFlags ulFlags);

        /// <summary>
        /// The CM_Get_Device_ID_List_Size function retrieves the length, in characters, of the device instance ID list for a specified set of devices on the local machine.
        /// To retrieve a list of device instance IDs for devices on a remote machine, use the CM_Get_Device_ID_List_Size_Ex function.
        /// </summary>
        /// <param name="pulLen"></param>
        /// <param name="pszFilter"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_ID_List_Size(out uint pulLen, string pszFilter, CmGdidlFlags ulFlags);

        /// <summary>
        /// The CM_Get_Device_Interface_List function retrieves a list of device interfaces that are associated with all
        /// of the following: a specified device interface class, an optional device instance ID, and optional flags.
        /// </summary>
        /// <param name="InterfaceClassGuid"></param>
        /// <param name="pDeviceID"></param>
        /// <param name="Buffer"></param>
        /// <param name="BufferLen"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_List(
            ref Guid InterfaceClassGuid,
            string pDeviceID,
            char[] Buffer,
            uint BufferLen,
            CmGdilFlags ulFlags);
        
        /// <summary>
        /// The CM_Get_Device_Interface_List_Size function retrieves the length of a list of device interfaces that are
        /// associated with all of the following: a specified device interface class, an optional device instance ID,
        /// and optional flags.
        /// </summary>
        /// <param name="pulLen"></param>
        /// <param name="InterfaceClassGuid"></param>
        /// <param name="pDeviceID"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_List_Size(
            out uint pulLen,
            ref Guid InterfaceClassGuid,
            string pDeviceID,
            CmGdilFlags ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Status function retrieves information about a devnode.
        /// </summary>
        /// <param name="pulStatus"></param>
        /// <param name="pulProblemNumber"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Status(
            out CmStatusFlags pulStatus,
            out CmProblem pulProblemNumber,
            DEVINST dnDevInst,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Parent function retrieves a device instance handle to a device's parent in the device tree.
        /// </summary>
        /// <param name="pdnDevInst"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Parent(out DEVINST pdnDevInst, DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Get_Sibling function retrieves a device instance handle to a device's next sibling in the device tree.
        /// </summary>
        /// <param name="pdnDevInst"></param>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Sibling(out DEVINST pdnDevInst, DEVINST dnDevInst, uint ulFlags);

        /// <summary>
        /// The CM_Locate_DevNode function retrieves the device instance handle that is associated
        /// with the specified device instance ID (device instance name).
        /// </summary>
        /// <param name="pdnDevInst"></param>
        /// <param name="pDeviceID"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Locate_DevNode(out DEVINST pdnDevInst, string pDeviceID, CmLocateDevnodeFlags ulFlags);

        /// <summary>
        /// The CM_MapCrToWin32Err function maps a configuration manager (CONFIGRET) return value to the corresponding Win32 error code.
        /// </summary>
        /// <param name="CmReturnCode"></param>
        /// <param name="DefaultErr"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern int CM_MapCrToWin32Err(ConfigRet CmReturnCode, uint DefaultErr);

        /// <summary>
        /// The CM_Open_DevNode_Key function opens a registry key for device-specific configuration information.
        /// </summary>
        /// <param name="dnDevNode"></param>
        /// <param name="samDesired"></param>
        /// <param name="ulHardwareProfile"></param>
        /// <param name="Disposition"></param>
        /// <param name="phkDevice"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Open_DevNode_Key(
            DEVINST dnDevNode,
            RegSam samDesired,
            uint ulHardwareProfile,
            CmRegDisposition Disposition,
            out IntPtr phkDevice,
            uint ulFlags);

        /// <summary>
        /// The CM_Reenumerate_DevNode function initiates a device tree reenumeration starting from
        /// a specified device instance in the device tree.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Reenumerate_DevNode(DEVINST dnDevInst, CmReenumerateFlags ulFlags);

        /// <summary>
        /// The CM_Setup_DevNode function requests that the device setup process start over for the specified device node.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Setup_DevNode(DEVINST dnDevInst, CmSetup ulFlags);

        /// <summary>
        /// The CM_Get_Class_Property function retrieves the value of a specified class property.
        /// </summary>
        /// <param name="ClassGuid"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Class_Property(
            ref Guid ClassGuid,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            IntPtr PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Class_Property function retrieves the value of a specified class property.
        /// </summary>
        /// <param name="ClassGuid"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Class_Property(
            ref Guid ClassGuid,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            [Out] byte[] PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Class_Property_Keys function retrieves the set of device property keys for a specified class property.
        /// </summary>
        /// <param name="ClassGUID"></param>
        /// <param name="PropertyKeyArray"></param>
        /// <param name="PropertyKeyCount"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Class_Property_Keys(
            ref Guid ClassGUID,
            [Out] DevPropKey[] PropertyKeyArray,
            ref uint PropertyKeyCount,
            CmGcpkFlags ulFlags);

        /// <summary>
        /// The CM_Set_Class_Property function sets the value of a specified class property or removes an existing property.
        /// </summary>
        /// <param name="ClassGuid"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Set_Class_Property(
            ref Guid ClassGuid,
            ref DevPropKey PropertyKey,
            DevPropType PropertyType,
            byte[] PropertyBuffer,
            uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Property function retrieves the value of a specified device instance (device node) property.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Property(
            DEVINST dnDevInst,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            IntPtr PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Property function retrieves the value of a specified device instance (device node) property.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Property(
            DEVINST dnDevInst,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            [Out] byte[] PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Property_Keys function retrieves the set of device property keys for a specified device instance (device node).
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="PropertyKeyArray"></param>
        /// <param name="PropertyKeyCount"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Property_Keys(
            DEVINST dnDevInst,
            IntPtr PropertyKeyArray,
            ref uint PropertyKeyCount,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Property_Keys function retrieves the set of device property keys for a specified device instance (device node).
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="PropertyKeyArray"></param>
        /// <param name="PropertyKeyCount"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Property_Keys(
            DEVINST dnDevInst,
            [Out] DevPropKey[] PropertyKeyArray,
            ref uint PropertyKeyCount,
            uint ulFlags);

        /// <summary>
        /// The CM_Set_DevNode_Property function sets the value of a specified device instance (device node) property or removes an existing property.
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Set_DevNode_Property(
            DEVINST dnDevInst,
            ref DevPropKey PropertyKey,
            DevPropType PropertyType,
            byte[] PropertyBuffer,
            uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_DevNode_Registry_Property function retrieves the value stored as a registry property for a specified device instance (device node).
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulProperty"></param>
        /// <param name="pulRegDataType"></param>
        /// <param name="Buffer"></param>
        /// <param name="pulLength"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Registry_Property(
            DEVINST dnDevInst,
            CmDrp ulProperty,
            out uint pulRegDataType,
            IntPtr Buffer,
            ref uint pulLength,
            uint ulFlags = 0);

        /// <summary>
        /// The CM_Get_DevNode_Registry_Property function retrieves the value stored as a registry property for a specified device instance (device node).
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulProperty"></param>
        /// <param name="pulRegDataType"></param>
        /// <param name="Buffer"></param>
        /// <param name="pulLength"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_DevNode_Registry_Property(
            DEVINST dnDevInst,
            CmDrp ulProperty,
            IntPtr pulRegDataType,
            [Out] byte[] Buffer,
            ref uint pulLength,
            uint ulFlags = 0);

        /// <summary>
        /// The CM_Set_DevNode_Registry_Property function sets the value of a registry property for a specified device instance (device node).
        /// </summary>
        /// <param name="dnDevInst"></param>
        /// <param name="ulProperty"></param>
        /// <param name="Buffer"></param>
        /// <param name="ulLength"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Set_DevNode_Registry_Property(
            DEVINST dnDevInst,
            CmDrp ulProperty,
            byte[] Buffer,
            uint ulLength,
            uint ulFlags = 0);

        /// <summary>
        /// The CM_Get_Device_Interface_Property function retrieves the value of the specified property for an interface instance of a device interface class.
        /// </summary>
        /// <param name="pszDeviceInterface"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_Property(
            string pszDeviceInterface,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            IntPtr PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_Interface_Property function retrieves the value of the specified property for an interface instance of a device interface class.
        /// </summary>
        /// <param name="pszDeviceInterface"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_Property(
            string pszDeviceInterface,
            in DevPropKey PropertyKey,
            out DevPropType PropertyType,
            [Out] byte[] PropertyBuffer,
            ref uint PropertyBufferSize,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_Interface_Property_Keys function retrieves the set of device property keys for a specified device interface class instance.
        /// </summary>
        /// <param name="pszDeviceInterface"></param>
        /// <param name="PropertyKeyArray"></param>
        /// <param name="PropertyKeyCount"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_Property_Keys(
            string pszDeviceInterface,
            IntPtr PropertyKeyArray,
            ref uint PropertyKeyCount,
            uint ulFlags);

        /// <summary>
        /// The CM_Get_Device_Interface_Property_Keys function retrieves the set of device property keys for a specified device interface class instance.
        /// </summary>
        /// <param name="pszDeviceInterface"></param>
        /// <param name="PropertyKeyArray"></param>
        /// <param name="PropertyKeyCount"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Get_Device_Interface_Property_Keys(
            string pszDeviceInterface,
            [Out] DevPropKey[] PropertyKeyArray,
            ref uint PropertyKeyCount,
            uint ulFlags);

        /// <summary>
        /// The CM_Set_Device_Interface_Property function sets the value of the specified device interface instance property, or removes the property if no data exists for the PropertyBuffer parameter.
        /// </summary>
        /// <param name="pszDeviceInterface"></param>
        /// <param name="PropertyKey"></param>
        /// <param name="PropertyType"></param>
        /// <param name="PropertyBuffer"></param>
        /// <param name="PropertyBufferSize"></param>
        /// <param name="ulFlags"></param>
        /// <returns></returns>
        [DllImport(DllPath, CharSet = CharSet.Unicode)]
        public static extern ConfigRet CM_Set_Device_Interface_Property(
            string pszDeviceInterface,
            ref DevPropKey PropertyKey,
            DevPropType PropertyType,
            byte[] PropertyBuffer,
            uint PropertyBufferSize,
            uint ulFlags);

        #region Helper Functions

        public static bool DisableDevice(
            string deviceInstancePath,
            CmLocateDevnodeFlags locateFlags,
            CmDisableFlags disableFlags)
        {
            if (string.IsNullOrWhiteSpace(deviceInstancePath))
            {
                throw new ArgumentException("must not be null, empty or whitespace", "deviceInstancePath");
            }

            // Locate this device on the system
            ConfigRet cr = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, locateFlags);

            if (cr != ConfigRet.Success)
            {
                return false;
            }

            // Disable the device
            cr = CM_Disable_DevNode(devInst, disableFlags);
            if (cr != ConfigRet.Success)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("CM_Disable_DevNode call failed, result={0}", cr), "WARNING");
                return false;
            }

            return true;
        }

        public static bool EnableDevice(
            string deviceInstancePath,
            CmLocateDevnodeFlags locateFlags)
        {
            if (string.IsNullOrWhiteSpace(deviceInstancePath))
            {
                throw new ArgumentException("must not be null, empty or whitespace", "deviceInstancePath");
            }

            // Locate this device on the system
            ConfigRet cr = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, locateFlags);
            if (cr != ConfigRet.Success)
            {
                return false;
            }

            // Enable the device
            cr = CM_Enable_DevNode(devInst, 0);
            if (cr != ConfigRet.Success)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("CM_Enable_DevNode call failed, result={0}", cr), "WARNING");
                return false;
            }

            return true;
        }

        public static bool GetDeviceIds(
            out string[] deviceInstancePaths,
            string filter = null,
            CmGdidlFlags flags = CmGdidlFlags.FilterNone)
        {
            deviceInstancePaths = null;

            // Get the buffer size
            ConfigRet cr = CM_Get_Device_ID_List_Size(out uint bufferSize, filter, flags);
            if (cr != ConfigRet.Success)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("CM_Get_Device_ID_List_Size call failed, result={0}", cr), "WARNING");
                return false;
            }

            // Get the buffer contents
            char[] buffer = new char[bufferSize];
            cr = CM_Get_Device_ID_List(filter, buffer, bufferSize, flags);
            if (cr != ConfigRet.Success)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("CM_Get_Device_ID_List call failed, result={0}", cr), "WARNING");
                return false;
            }

            deviceInstancePaths = new string(buffer)
                .Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);

            return true;
        }

        public static bool GetDeviceStatus(
            string deviceInstancePath,
            CmLocateDevnodeFlags locateFlags,
            out CmStatusFlags statusFlags,
            out CmProblem problemNumber)
        {
            statusFlags = CmStatusFlags.None;
            problemNumber = CmProblem.None;

            if (string.IsNullOrWhiteSpace(deviceInstancePath))
            {
                throw new ArgumentException("must not be null, empty or whitespace", "deviceInstancePath");
            }

            // Locate this device on the system
            ConfigRet cr = CM_Locate_DevNode(out DEVINST devInst, deviceInstancePath, locateFlags);

            if (cr != ConfigRet.Success)
            {
                return false;
            }

            // Get the device status
            cr = CM_Get_DevNode_Status(out statusFlags, out problemNumber, devInst, 0);
            if (cr != ConfigRet.Success)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("CM_Get_DevNode_Status call failed, result={0}", cr), "WARNING");
                return false;
            }

            return true;
        }

        #region Byte Array Conversions

        /// <summary>
        /// Converts a byte array, a DECIMAL (wReserved, scale, sign, Hi32, Lo64), to a decimal.
        /// </summary>
        /// <param name="byteArray">The byte array.</param>
        /// <returns></returns>
        private static decimal ByteArrayToDecimal(byte[] byteArray)
        {
            int lo = BitConverter.ToInt32(byteArray, 8);
            int mid = BitConverter.ToInt32(byteArray, 12);
            int hi = BitConverter.ToInt32(byteArray, 4);
            uint flags = BitConverter.ToUInt32(byteArray, 0);

            bool sign = (flags & 0x80000000) != 0;
            byte scale = (byte)((flags >> 16) & 0xff);

            return new decimal(lo, mid, hi, sign, scale);
        }

        private static byte[] DecimalToByteArray(decimal value)
        {
            int[] bits = decimal.GetBits(value); // lo, mid, hi, flags; a DECIMAL is flags, hi, lo, mid
            byte[] byteArray = new byte[bits.Length * 4];
            Buffer.BlockCopy(new[] { bits[3], bits[2], bits[0], bits[1] }, 0, byteArray, 0, byteArray.Length);
            return byteArray;
        }

        /// <summary>
        /// Bytes to structure.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes">The bytes.</param>
        /// <returns></returns>
        private static T BytesToStructure<T>(System.Collections.IEnumerable bytes) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Structures to byte array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="structInstance">The struct instance.</param>
        /// <returns></returns>
        private static byte[] StructureToByteArray<T>(T structInstance) where T : struct
        {
            var length = Marshal.SizeOf(structInstance);
            IntPtr pnt = Marshal.AllocHGlobal(length);
            try
            {
                Marshal.StructureToPtr(structInstance, pnt, false);
                var bytes = new byte[length];
                Marshal.Copy(pnt, bytes, 0, length);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(pnt);
            }
        }

        #endregion Byte Array Conversions

        #region Class Property

        public static bool GetClassPropertyKeys(
            Guid classGuid,
            out DevPropKey[] devPropKeyArray,
            CmGcpkFlags flags)
        {
            devPropKeyArray = null;
            uint propKeyCount = 0u;
            ConfigRet cr = CM_Get_Class_Property_Keys(ref classGuid, null, ref propKeyCount, flags);

            switch (cr)
            {
                // Getting the number of property keys has succeeded. Now get the keys.
                case ConfigRet.Success:
                case ConfigRet.BufferSmall:
                {
                    devPropKeyArray = new DevPropKey[propKeyCount];
                    if (propKeyCount > 0u)
                    {
                        cr = CM_Get_Class_Property_Keys(ref classGuid, devPropKeyArray, ref propKeyCount, flags);
                        if (cr != ConfigRet.Success)
                        {
                            System.Diagnostics.Trace.WriteLine(string.Format("CM_Get_Class_Property_Keys failed to get value, result={0}", cr), "WARNING");
                            return false;
                        }
                    }

                    return true;
                }
                default:
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("CM_Get_Class_Property_Keys failed to get type and size, result={0}", cr), "WARNING");
                    return false;
                }
            }
        }

        public static bool GetClassPropertyBinary(
            Guid classGuid,
            DevPropKey propertyKey,
            out byte[] byteArray)
        {
            if (!GetClassProperty(classGuid, propertyKey, out byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Binary)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Binary)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            return true;
        }

        public static bool GetClassPropertyBoolean(
            Guid classGuid,
            DevPropKey propertyKey,
            out bool value)
        {
            value = false;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Boolean)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Boolean)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BitConverter.ToBoolean(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyByte(
            Guid classGuid,
            DevPropKey propertyKey,
            out byte value)
        {
            value = 0;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Byte)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Byte)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = byteArray[0];
            return true;
        }

        public static bool GetClassPropertyCurrency(
            Guid classGuid,
            DevPropKey propertyKey,
            out long value)
        {
            value = 0;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Currency)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Currency)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BitConverter.ToInt64(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyDate(
            Guid classGuid, 
            DevPropKey propertyKey, 
            out DateTime value)
        {
            value = DateTime.MinValue;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Date)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Date)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = DateTime.FromOADate(BitConverter.ToDouble(byteArray, 0));
            return true;
        }

        public static bool GetClassPropertyDecimal(
            Guid classGuid,
            DevPropKey propertyKey,
            out decimal value)
        {
            value = 0M;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Decimal)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Decimal)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = ByteArrayToDecimal(byteArray);
            return true;
        }

        public static bool GetClassPropertyDevPropKey(
            Guid classGuid,
            DevPropKey propertyKey,
            out DevPropKey value)
        {
            value = new DevPropKey(Guid.Empty, 0U);

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.DevPropKey)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.DevPropKey)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BytesToStructure<DevPropKey>(byteArray);
            return true;
        }

        public static bool GetClassPropertyDevPropType(
            Guid classGuid,
            DevPropKey propertyKey,
            out DevPropType value)
        {
            value = DevPropType.Empty;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.DevPropType)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.DevPropType)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = (DevPropType)BitConverter.ToUInt32(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyDouble(
            Guid classGuid,
            DevPropKey propertyKey,
            out double value)
        {
            value = 0.0;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Double)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Double)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BitConverter.ToDouble(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyError(
            Guid classGuid,
            DevPropKey propertyKey,
            out Win32Error value)
        {
            value = Win32Error.ERROR_SUCCESS;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Error)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Error)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = (Win32Error)BitConverter.ToInt32(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyFileTime(
            Guid classGuid,
            DevPropKey propertyKey,
            out DateTime value)
        {
            value = DateTime.MinValue;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.FileTime)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.FileTime)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = DateTime.FromFileTime(BitConverter.ToInt64(byteArray, 0));
            return true;
        }

        public static bool GetClassPropertyFloat(
            Guid classGuid,
            DevPropKey propertyKey,
            out float value)
        {
            value = 0;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Float)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Float)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BitConverter.ToSingle(byteArray, 0);
            return true;
        }

        public static bool GetClassPropertyGuid(
            Guid classGuid, 
            DevPropKey propertyKey, 
            out Guid value)
        {
            value = Guid.Empty;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Guid)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Guid)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = new Guid(byteArray);
            return true;
        }

        public static bool GetClassPropertyInt16(
            Guid classGuid,
            DevPropKey propertyKey,
            out short value)
        {
            value = 0;

            if (!GetClassProperty(classGuid, propertyKey, out byte[] byteArray, out DevPropType propType))
            {
                return false;
            }

            if (propType != DevPropType.Int16)
            {
                System.Diagnostics.Trace.WriteLine("Device property "
                    + string.Format("{{pid: {0}, ", propertyKey.pid)
                    + string.Format("fmtid: {0}}} has wrong type; ", propertyKey.fmtid)
                    + string.Format("Expected: {0}, ", DevPropType.Int16)
                    + string.Format("Actual: {0}", propType), "ERROR");

                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            value = BitConverter.ToInt16(byteArray, 0);
            return true;
        }

        #endregion Class Property

        #endregion Helper Functions
    }
}
