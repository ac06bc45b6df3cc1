#define TRACE

namespace Zalroto.Common.Interop
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using Microsoft.Win32.SafeHandles;

    /// <summary>PInvoke member functions for cfgmgr32.dll.</summary>
    public static partial class CfgMgr32Dll
    {
        /// <summary>
        /// Gets the device registry property device desc.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Desc.</returns>
        public static bool GetDeviceRegistryPropertyDeviceDesc(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.DeviceDesc, out value);
        }

        /// <summary>
        /// Gets the device registry property device power data.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Power Data.</returns>
        public static bool GetDeviceRegistryPropertyDevicePowerData(DEVINST hDevInst, out byte[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.DevicePowerData, out value);
        }

        /// <summary>
        /// Gets the device registry property development type.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Type.</returns>
        public static bool GetDeviceRegistryPropertyDevType(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.DevType, out value);
        }

        /// <summary>
        /// Gets the device registry property driver.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Driver.</returns>
        public static bool GetDeviceRegistryPropertyDriver(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.Driver, out value);
        }

        /// <summary>
        /// Gets the device registry property enumerator name.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device EnumeratorName.</returns>
        public static bool GetDeviceRegistryPropertyEnumeratorName(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.EnumeratorName, out value);
        }

        /// <summary>
        /// Gets the device registry property exclusive.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Exclusive.</returns>
        public static bool GetDeviceRegistryPropertyExclusive(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.Exclusive, out value);
        }

        /// <summary>
        /// Gets the device registry property friendly name.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Friendly Name.</returns>
        public static bool GetDeviceRegistryPropertyFriendlyName(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.FriendlyName, out value);
        }

        /// <summary>
        /// Gets the device registry property hardware id.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Hardware ID.</returns>
        public static bool GetDeviceRegistryPropertyHardwareId(DEVINST hDevInst, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.HardwareId, out value);
        }

        /// <summary>
        /// Gets the device registry property install state.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Installation State.</returns>
        public static bool GetDeviceRegistryPropertyInstallState(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.InstallState, out value);
        }

        /// <summary>
        /// Gets the device registry property location information.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Location Information.</returns>
        public static bool GetDeviceRegistryPropertyLocationInformation(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.LocationInformation, out value);
        }

        /// <summary>
        /// Gets the device registry property location path.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Location Paths.</returns>
        public static bool GetDeviceRegistryPropertyLocationPaths(DEVINST hDevInst, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.LocationPaths, out value);
        }

        /// <summary>
        /// Gets the device registry property lower filters.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Lower Filters.</returns>
        public static bool GetDeviceRegistryPropertyLowerFilters(DEVINST hDevInst, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.LowerFilters, out value);
        }

        /// <summary>
        /// Gets the device registry property Mfg.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Mfg.</returns>
        public static bool GetDeviceRegistryPropertyMfg(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.Mfg, out value);
        }

        /// <summary>
        /// Gets the device registry property physical device object name.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Physical Device Object Name.</returns>
        public static bool GetDeviceRegistryPropertyPhysicalDeviceObjectName(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.PhysicalDeviceObjectName, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Removal Policy.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicy(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.RemovalPolicy, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy hardware default.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Removal Policy Hardware Default.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicyHwDefault(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.RemovalPolicyHwDefault, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy override.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Removal Policy Override.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicyOverride(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.RemovalPolicyOverride, out value);
        }

        /// <summary>
        /// Gets the device registry property security.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Security.</returns>
        public static bool GetDeviceRegistryPropertySecurity(DEVINST hDevInst, out byte[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.Security, out value);
        }

        /// <summary>
        /// Gets the device registry property security SDS.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Security SDS.</returns>
        public static bool GetDeviceRegistryPropertySecuritySds(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.SecuritySds, out value);
        }

        /// <summary>
        /// Gets the device registry property service.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Service.</returns>
        public static bool GetDeviceRegistryPropertyService(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.Service, out value);
        }

        /// <summary>
        /// Gets the device registry property UI number.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>UI Number.</returns>
        public static bool GetDeviceRegistryPropertyUiNumber(DEVINST hDevInst, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.UiNumber, out value);
        }

        /// <summary>
        /// Gets the device registry property UI number desc format.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>UI Number Desc Format.</returns>
        public static bool GetDeviceRegistryPropertyUiNumberDescFormat(DEVINST hDevInst, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.UiNumberDescFormat, out value);
        }

        /// <summary>
        /// Gets the device registry property upper filters.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Upper Filters.</returns>
        public static bool GetDeviceRegistryPropertyUpperFilters(DEVINST hDevInst, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(hDevInst, CmDrp.UpperFilters, out value);
        }

        /// <summary>
        /// Gets the device registry property address.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Address.</returns>
        public static bool GetDeviceRegistryPropertyAddress(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Address, out value);
        }

        /// <summary>
        /// Gets the device registry property base container ID.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Container ID.</returns>
        public static bool GetDeviceRegistryPropertyBaseContainerId(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.BaseContainerId, out value);
        }

        /// <summary>
        /// Gets the device registry property bus number.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Bus Number.</returns>
        public static bool GetDeviceRegistryPropertyBusNumber(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.BusNumber, out value);
        }

        /// <summary>
        /// Gets the device registry property bus type unique identifier.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Bus Type Identifier.</returns>
        public static bool GetDeviceRegistryPropertyBusTypeGuid(string deviceInstancePath, out Guid value)
        {
            value = Guid.Empty;

            var ret = CM_Locate_DevNode(out var deviceHandle, deviceInstancePath, CmLocateDevnodeFlags.Phantom);
            if (ret != ConfigRet.Success)
            {
                return false;
            }

            var bufferLength = UInt32.MinValue;
            ret = CM_Get_DevNode_Registry_Property(deviceHandle, CmDrp.BusTypeGuid, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            var buffer = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(deviceHandle, CmDrp.BusTypeGuid, IntPtr.Zero, buffer, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            value = new Guid(buffer);
            return true;
        }

        /// <summary>
        /// Gets the device registry property capabilities.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Capabilities.</returns>
        public static bool GetDeviceRegistryPropertyCapabilities(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Capabilities, out value);
        }

        /// <summary>
        /// Gets the device registry property characteristics.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Characteristics.</returns>
        public static bool GetDeviceRegistryPropertyCharacteristics(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Characteristics, out value);
        }

        /// <summary>
        /// Gets the device registry property class.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Class.</returns>
        public static bool GetDeviceRegistryPropertyClass(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Class, out value);
        }

        /// <summary>
        /// Gets the device registry property class unique identifier.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>ClassGUID.</returns>
        public static bool GetDeviceRegistryPropertyClassGuid(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.ClassGuid, out value);
        }

        /// <summary>
        /// Gets the device registry property compatible ids.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Compatible ID's.</returns>
        public static bool GetDeviceRegistryPropertyCompatibleIds(string deviceInstancePath, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.CompatibleIds, out value);
        }

        /// <summary>
        /// Gets the device registry property configuration flags.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Configuration Flags.</returns>
        public static bool GetDeviceRegistryPropertyConfigFlags(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.ConfigFlags, out value);
        }

        /// <summary>
        /// Gets the device registry property device desc.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Description.</returns>
        public static bool GetDeviceRegistryPropertyDeviceDesc(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.DeviceDesc, out value);
        }

        /// <summary>
        /// Gets the device registry property device power data.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Power Data.</returns>
        public static bool GetDeviceRegistryPropertyDevicePowerData(string deviceInstancePath, out byte[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.DevicePowerData, out value);
        }

        /// <summary>
        /// Gets the device registry property device type.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Type.</returns>
        public static bool GetDeviceRegistryPropertyDevType(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.DevType, out value);
        }

        /// <summary>
        /// Gets the device registry property driver.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Driver.</returns>
        public static bool GetDeviceRegistryPropertyDriver(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Driver, out value);
        }

        /// <summary>
        /// Gets the device registry property name of the enumerator.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device EnumeratorName.</returns>
        public static bool GetDeviceRegistryPropertyEnumeratorName(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.EnumeratorName, out value);
        }

        /// <summary>
        /// Gets the device registry property exclusive.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Exlusive.</returns>
        public static bool GetDeviceRegistryPropertyExclusive(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Exclusive, out value);
        }

        /// <summary>
        /// Gets the device registry property friendly name.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device FriendlyName.</returns>
        public static bool GetDeviceRegistryPropertyFriendlyName(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.FriendlyName, out value);
        }

        /// <summary>
        /// Gets the device registry property hardware ID.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Hardware ID.</returns>
        public static bool GetDeviceRegistryPropertyHardwareId(string deviceInstancePath, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.HardwareId, out value);
        }

        /// <summary>
        /// Gets the device registry property install state.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Installation State.</returns>
        public static bool GetDeviceRegistryPropertyInstallState(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.InstallState, out value);
        }

        /// <summary>
        /// Gets the device registry property location information.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Location Information.</returns>
        public static bool GetDeviceRegistryPropertyLocationInformation(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.LocationInformation, out value);
        }

        /// <summary>
        /// Gets the device registry property location path.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Location Paths.</returns>
        public static bool GetDeviceRegistryPropertyLocationPaths(string deviceInstancePath, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.LocationPaths, out value);
        }

        /// <summary>
        /// Gets the device registry property lower filters.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Lower Filter.</returns>
        public static bool GetDeviceRegistryPropertyLowerFilters(string deviceInstancePath, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.LowerFilters, out value);
        }

        /// <summary>
        /// Gets the device registry property Mfg.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Mfg.</returns>
        public static bool GetDeviceRegistryPropertyMfg(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Mfg, out value);
        }

        /// <summary>
        /// Gets the device registry property physical device object name.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Physical Device Object Name.</returns>
        public static bool GetDeviceRegistryPropertyPhysicalDeviceObjectName(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.PhysicalDeviceObjectName, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Removal Policy.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicy(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.RemovalPolicy, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy hardware default.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Removal Policy Hardware Default.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicyHwDefault(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.RemovalPolicyHwDefault, out value);
        }

        /// <summary>
        /// Gets the device registry property removal policy override.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Removal Policy Override.</returns>
        public static bool GetDeviceRegistryPropertyRemovalPolicyOverride(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.RemovalPolicyOverride, out value);
        }

        /// <summary>
        /// Gets the device registry property security.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Security.</returns>
        public static bool GetDeviceRegistryPropertySecurity(string deviceInstancePath, out byte[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Security, out value);
        }

        /// <summary>
        /// Gets the device registry property security SDS.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Security SDS.</returns>
        public static bool GetDeviceRegistryPropertySecuritySds(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.SecuritySds, out value);
        }

        /// <summary>
        /// Gets the device registry property service.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Service.</returns>
        public static bool GetDeviceRegistryPropertyService(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.Service, out value);
        }

        /// <summary>
        /// Gets the device registry property UI number.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>UI Number.</returns>
        public static bool GetDeviceRegistryPropertyUiNumber(string deviceInstancePath, out uint value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.UiNumber, out value);
        }

        /// <summary>
        /// Gets the device registry property UI number desc format.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>UiNumberDescFormat.</returns>
        public static bool GetDeviceRegistryPropertyUiNumberDescFormat(string deviceInstancePath, out string value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.UiNumberDescFormat, out value);
        }

        /// <summary>
        /// Gets the device registry property upper filters.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Upper Filters.</returns>
        public static bool GetDeviceRegistryPropertyUpperFilters(string deviceInstancePath, out string[] value)
        {
            return CfgMgr32Dll.GetDeviceRegistryProperty(deviceInstancePath, CmDrp.UpperFilters, out value);
        }

        /// <summary>
        /// Sets the device registry property characteristics.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Set Device Characteristics.</returns>
        public static bool SetDeviceRegistryPropertyCharacteristics(DEVINST hDevInst, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Characteristics, value);
        }

        /// <summary>
        /// Sets the device registry property class.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Class.</returns>
        public static bool SetDeviceRegistryPropertyClass(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Class, value);
        }

        /// <summary>
        /// Sets the device registry property class unique identifier.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device ClassGUID.</returns>
        public static bool SetDeviceRegistryPropertyClassGuid(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.ClassGuid, value);
        }

        /// <summary>
        /// Sets the device registry property name of the compatible ids.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Compatible ID's.</returns>
        public static bool SetDeviceRegistryPropertyCompatibleIds(DEVINST hDevInst, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.CompatibleIds, value);
        }

        /// <summary>
        /// Sets the device registry property configuration flags.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Configuration Flags.</returns>
        public static bool SetDeviceRegistryPropertyConfigFlags(DEVINST hDevInst, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.ConfigFlags, value);
        }

        /// <summary>
        /// Sets the device registry property device description.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Device Description.</returns>
        public static bool SetDeviceRegistryPropertyDeviceDesc(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.DeviceDesc, value);
        }

        /// <summary>
        /// Sets the device registry property device type.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the<code>DevType</code> value for Win32 device
        /// parameters.</returns>
        public static bool SetDeviceRegistryPropertyDevType(DEVINST hDevInst, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.DevType, value);
        }

        /// <summary>
        /// Sets the device registry property driver.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to write<code>0</code> bytes to the device driver key for<code>Driver
        /// </code>to guarantee that Plug and Play assigns a new key to the device.</returns>
        public static bool SetDeviceRegistryPropertyDriver(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Driver, value);
        }

        /// <summary>
        /// Sets the device registry property exclusive.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Exclusive property: Nonzero to require exclusive client access to the device.</returns>
        public static bool SetDeviceRegistryPropertyExclusive(DEVINST hDevInst, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Exclusive, value);
        }

        /// <summary>
        /// Sets the device registry property friendly name.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the friendly name of a device that is<code>
        /// FriendlyName</code>.</returns>
        public static bool SetDeviceRegistryPropertyFriendlyName(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.FriendlyName, value);
        }

        /// <summary>
        /// Sets the device registry property hardware id.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the identifiers that correspond to the device's
        /// hardware id names.</returns>
        public static bool SetDeviceRegistryPropertyHardwareId(DEVINST hDevInst, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.HardwareId, value);
        }

        /// <summary>
        /// Sets the device registry property location information.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify a device friendly name for the location where the device is
        /// plugged in.</returns>
        public static bool SetDeviceRegistryPropertyLocationInformation(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.LocationInformation, value);
        }

        /// <summary>
        /// Sets the device registry property lower filters.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Lower Filters.</returns>
        public static bool SetDeviceRegistryPropertyLowerFilters(DEVINST hDevInst, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.LowerFilters, value);
        }

        /// <summary>
        /// Sets the device registry property Mfg.
        /// </summary>
        /// <param name="hDevInst">The instance device handle.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Manufacturer.</returns>
        public static bool SetDeviceRegistryPropertyMfg(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Mfg, value);
        }

        /// <summary>
        /// Sets the device registry property removal policy override.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Removal Policy Override.</returns>
        public static bool SetDeviceRegistryPropertyRemovalPolicyOverride(DEVINST hDevInst, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.RemovalPolicyOverride, value);
        }

        /// <summary>
        /// Sets the device registry property security.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the device security description which is represented
        /// as<code>Security</code>.</returns>
        public static bool SetDeviceRegistryPropertySecurity(DEVINST hDevInst, byte[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Security, value);
        }

        /// <summary>
        /// Sets the device registry property security SDS.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the security description string for the device, which is a
        /// Security Descriptor Definition Language (SDDL)-formatted ANSI string. This security description
        /// string is represented as<code>SecuritySDS</code>.</returns>
        public static bool SetDeviceRegistryPropertySecuritySds(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.SecuritySds, value);
        }

        /// <summary>
        /// Sets the device registry property service.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the device service name (the driver name) which is
        /// represented as <code>Service</code>. This entry must match a registry key under<code>
        /// System\CurrentControlSet\Services</code> .</returns>
        public static bool SetDeviceRegistryPropertyService(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.Service, value);
        }

        /// <summary>
        /// Sets the device registry property UI number desc format.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the format code for the device number.</returns>
        public static bool SetDeviceRegistryPropertyUiNumberDescFormat(DEVINST hDevInst, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.UiNumberDescFormat, value);
        }

        /// <summary>
        /// Sets the device registry property upper filters.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Upper Filters.</returns>
        public static bool SetDeviceRegistryPropertyUpperFilters(DEVINST hDevInst, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(hDevInst, CmDrp.UpperFilters, value);
        }

        /// <summary>
        /// Sets the device registry property characteristics.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Characteristics.</returns>
        public static bool SetDeviceRegistryPropertyCharacteristics(string deviceInstancePath, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Characteristics, value);
        }

        /// <summary>
        /// Sets the device registry property class.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Class.</returns>
        public static bool SetDeviceRegistryPropertyClass(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Class, value);
        }

        /// <summary>
        /// Sets the device registry property class unique identifier.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Class Unique Identifier.</returns>
        public static bool SetDeviceRegistryPropertyClassGuid(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.ClassGuid, value);
        }

        /// <summary>
        /// Sets the device registry property compatible ids.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The string array.</param>
        /// <returns>Setting Compatible ID's.</returns>
        public static bool SetDeviceRegistryPropertyCompatibleIds(string deviceInstancePath, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.CompatibleIds, value);
        }

        /// <summary>
        /// Sets the device registry property configuration flags.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Configuration Flags.</returns>
        public static bool SetDeviceRegistryPropertyConfigFlags(string deviceInstancePath, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.ConfigFlags, value);
        }

        /// <summary>
        /// Sets the device registry property device description.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Device Description.</returns>
        public static bool SetDeviceRegistryPropertyDeviceDesc(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.DeviceDesc, value);
        }

        /// <summary>
        /// Sets the device registry property device type.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the<code>DevType</code> value for Win32 device
        /// parameters.</returns>
        public static bool SetDeviceRegistryPropertyDevType(string deviceInstancePath, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.DevType, value);
        }

        /// <summary>
        /// Sets the device registry property driver.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to write<code>0</code> bytes to the device driver key for<code>Driver
        /// </code>to guarantee that Plug and Play assigns a new key to the device.</returns>
        public static bool SetDeviceRegistryPropertyDriver(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Driver, value);
        }

        /// <summary>
        /// Sets the device registry property exclusive.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Exclusive property: Nonzero to require exclusive client access to the device.</returns>
        public static bool SetDeviceRegistryPropertyExclusive(string deviceInstancePath, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Exclusive, value);
        }

        /// <summary>
        /// Sets the device registry property friendly name.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the friendly name of a device that is<code>
        /// FriendlyName</code>.</returns>
        public static bool SetDeviceRegistryPropertyFriendlyName(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.FriendlyName, value);
        }

        /// <summary>
        /// Sets the device registry property hardware id.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the identifiers that correspond to the device's
        /// hardware id names.</returns>
        public static bool SetDeviceRegistryPropertyHardwareId(string deviceInstancePath, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.HardwareId, value);
        }

        /// <summary>
        /// Sets the device registry property location information.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify a device friendly name for the location where the device is
        /// plugged in.</returns>
        public static bool SetDeviceRegistryPropertyLocationInformation(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.LocationInformation, value);
        }

        /// <summary>
        /// Sets the device registry property lower filters.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Lower Filter.</returns>
        public static bool SetDeviceRegistryPropertyLowerFilters(string deviceInstancePath, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.LowerFilters, value);
        }

        /// <summary>
        /// Sets the device registry property Mfg.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Manufacturer.</returns>
        public static bool SetDeviceRegistryPropertyMfg(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Mfg, value);
        }

        /// <summary>
        /// Sets the device registry property removal policy override.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Removal Policy Override.</returns>
        public static bool SetDeviceRegistryPropertyRemovalPolicyOverride(string deviceInstancePath, uint value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.RemovalPolicyOverride, value);
        }

        /// <summary>
        /// Sets the device registry property security.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the device security description which is represented
        /// as<code>Security</code>.</returns>
        public static bool SetDeviceRegistryPropertySecurity(string deviceInstancePath, byte[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Security, value);
        }

        /// <summary>
        /// Sets the device registry property security SDS.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the security description string for the device, which is a
        /// Security Descriptor Definition Language (SDDL)-formatted ANSI string. This security description
        /// string is represented as<code>SecuritySDS</code>.</returns>
        public static bool SetDeviceRegistryPropertySecuritySds(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.SecuritySds, value);
        }

        /// <summary>
        /// Sets the device registry property service.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the device service name (the driver name) which is
        /// represented as <code>Service</code>. This entry must match a registry key under<code>
        /// System\CurrentControlSet\Services</code> .</returns>
        public static bool SetDeviceRegistryPropertyService(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.Service, value);
        }

        /// <summary>
        /// Sets the device registry property UI number desc format.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting allows you to specify the format code for the device number.</returns>
        public static bool SetDeviceRegistryPropertyUiNumberDescFormat(string deviceInstancePath, string value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.UiNumberDescFormat, value);
        }

        /// <summary>
        /// Sets the device registry property upper filters.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="value">The value.</param>
        /// <returns>Setting Upper Filters.</returns>
        public static bool SetDeviceRegistryPropertyUpperFilters(string deviceInstancePath, string[] value)
        {
            return CfgMgr32Dll.SetDeviceRegistryProperty(deviceInstancePath, CmDrp.UpperFilters, value);
        }

        /// <summary>
        /// Gets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="byteArray">The byte array.</param>
        /// <returns>Gets the byte[] device property.</returns>
        private static bool GetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, out byte[] byteArray)
        {
            byteArray = Array.Empty<byte>();

            var bufferLength = UInt32.MinValue;
            var ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            byteArray = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, IntPtr.Zero, byteArray, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Gets the string device property.</returns>
        private static bool GetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, out string value)
        {
            value = string.Empty;

            var bufferLength = UInt32.MinValue;
            var ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            var buffer = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, IntPtr.Zero, buffer, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            value = Encoding.Unicode.GetString(buffer).TrimEnd('\0');

            return true;
        }

        /// <summary>
        /// Gets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="stringArray">The string array.</param>
        /// <returns>Gets the string[] device property.</returns>
        private static bool GetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, out string[] stringArray)
        {
            stringArray = Array.Empty<string>();

            var bufferLength = UInt32.MinValue;
            var ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            var buffer = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, IntPtr.Zero, buffer, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get string[] value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            stringArray = Encoding.Unicode.GetString(buffer).TrimEnd('\0').Split('\0');

            return true;
        }

        /// <summary>
        /// Gets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Gets the uint device property.</returns>
        private static bool GetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, out uint value)
        {
            value = 0;

            var bufferLength = UInt32.MinValue;
            var ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            var buffer = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(hDevInst, propertyKey, IntPtr.Zero, buffer, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get uint value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            value = BitConverter.ToUInt32(buffer, 0);

            return true;
        }

        /// <summary>
        /// Sets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="byteArray">The byte array.</param>
        /// <returns>Sets the byte[] device property.</returns>
        private static bool SetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, byte[] byteArray)
        {
            var ret = CM_Set_DevNode_Registry_Property(hDevInst, propertyKey, byteArray, (UInt32)byteArray.Length);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set byte[] value, result={ret}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Sets the string device property.</returns>
        private static bool SetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, string value)
        {
            var byteArray = Encoding.Unicode.GetBytes(value + "\0");
            var ret = CM_Set_DevNode_Registry_Property(hDevInst, propertyKey, byteArray, (UInt32)byteArray.Length);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string value, result={ret}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="stringArray">The string array.</param>
        /// <returns>Sets the string[] device property.</returns>
        private static bool SetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, IReadOnlyList<string> stringArray)
        {
            var length = 0;
            var strOffsetArray = new int[stringArray.Count];
            var strSizeArray = new int[stringArray.Count];

            for (var index = 0; index < stringArray.Count; index++)
            {
                strOffsetArray[index] = length;
                strSizeArray[index] = Encoding.Unicode.GetByteCount(stringArray[index]);
                length += strSizeArray[index] + 2;
            }

            length += 2;

            var byteArray = new byte[length];
            for (var index = 0; index < stringArray.Count; index++)
            {
                Buffer.BlockCopy(Encoding.Unicode.GetBytes(stringArray[index]), 0, byteArray, strOffsetArray[index], strSizeArray[index]);
            }

            var ret = CM_Set_DevNode_Registry_Property(hDevInst, propertyKey, byteArray, (UInt32)byteArray.Length);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string[], result={ret}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the device registry property.
        /// </summary>
        /// <param name="hDevInst">The h development inst.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="value">The value.</param>
        /// <returns>Sets the uint device property.</returns>
        private static bool SetDeviceRegistryProperty(DEVINST hDevInst, CmDrp propertyKey, uint value)
        {
            var byteArray = BitConverter.GetBytes(value);
            var ret = CM_Set_DevNode_Registry_Property(hDevInst, propertyKey, byteArray, (UInt32)byteArray.Length);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Set_DevNode_Registry_Property failed to set string value, result={ret}", "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the device registry property.
        /// </summary>
        /// <param name="deviceInstancePath">The device instance path.</param>
        /// <param name="propertyKey">The property key.</param>
        /// <param name="byteArray">The byte array.</param>
        /// <returns>Gets the byte[] device property.</returns>
        private static bool GetDeviceRegistryProperty(string deviceInstancePath, CmDrp propertyKey, out byte[] byteArray)
        {
            byteArray = Array.Empty<byte>();

            var ret = CM_Locate_DevNode(out var deviceHandle, deviceInstancePath, CmLocateDevnodeFlags.Phantom);
            if (ret != ConfigRet.Success)
            {
                return false;
            }

            var bufferLength = UInt32.MinValue;
            ret = CM_Get_DevNode_Registry_Property(deviceHandle, propertyKey, out var regDataType, IntPtr.Zero, ref bufferLength);

            if (ret == ConfigRet.NoSuchValue)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property returned: NoSuchValue (0x{(uint)ret:x8})", "WARNING");
                return false;
            }

            if (ret != ConfigRet.BufferSmall)
            {
                Trace.WriteLine($"CM_Get_DevNode_Property failed to get type and size, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            byteArray = new byte[bufferLength];

            ret = CM_Get_DevNode_Registry_Property(deviceHandle, propertyKey, IntPtr.Zero, byteArray, ref bufferLength);
            if (ret != ConfigRet.Success)
            {
                Trace.WriteLine($"CM_Get_DevNode_Registry_Property failed to get value, result={ret}", "ERROR");
                Debugger.Break();
                return false;
            }

            return true;
        }
    }
}
