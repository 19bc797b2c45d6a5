/*
 * Wraps a SetupAPI device information set for one device class GUID. The constructor opens the
 * set; the internal helpers enumerate its entries by index and read registry properties as
 * strings, integers or GUIDs. Subclasses pass in the GUID and can override CreateDevice to build
 * their own Device type. The native handle stays open until Dispose releases it.
 */
namespace ExamClient.SafeControl.UsbEject
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public abstract class DeviceClass : IDisposable
    {
        /// <summary>
        /// Native handle to the device information set; it is set to zero after Dispose.
        /// </summary>
        private IntPtr deviceInfoSet;
        private Guid classGuid;
        /// <summary>
        /// Starts empty and becomes null after Dispose.
        /// </summary>
        private List<Device> devices;

        protected DeviceClass(Guid classGuid)
            : this(classGuid, IntPtr.Zero)
        {
        }

        internal virtual Device CreateDevice(DeviceClass deviceClass, DeviceInfoData deviceInfoData, string path, int index)
        {
            return new Device(deviceClass, deviceInfoData, path, index);
        }

        protected DeviceClass(Guid classGuid, IntPtr hwndParent)
        {
            this.classGuid = classGuid;
            // Flag 2 is DIGCF_PRESENT and 0x10 is DIGCF_DEVICEINTERFACE, so only devices that are
            // currently present and expose an interface of this class are listed.
            this.deviceInfoSet = Native.SetupDiGetClassDevs(ref classGuid, null, hwndParent, 2u | 0x10u);
            // -1 is INVALID_HANDLE_VALUE, the failure result from SetupDiGetClassDevs.
            if (this.deviceInfoSet == new IntPtr(-1))
            {
                throw new Exception("SetupDiGetClassDevs");
            }
            this.devices = new List<Device>();
        }

        /// <summary>
        /// A second call does nothing, because the first call zeroes the handle and sets the list
        /// to null.
        /// </summary>
        public void Dispose()
        {
            if (this.deviceInfoSet != IntPtr.Zero)
            {
                Native.SetupDiDestroyDeviceInfoList(this.deviceInfoSet);
                this.deviceInfoSet = IntPtr.Zero;
            }
            if (this.devices != null)
            {
                this.devices.Clear();
                this.devices = null;
            }
            GC.SuppressFinalize(this);
        }

        public Guid ClassGuid
        {
            get
            {
                return this.classGuid;
            }
        }

        public List<Device> Devices
        {
            get
            {
                return this.devices;
            }
        }

        internal DeviceInfoData GetDeviceInfoData(int index)
        {
            DeviceInfoData deviceInfoData = new DeviceInfoData();
            try
            {
                // SetupAPI requires cbSize to be filled in before the call.
                deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
                if (!Native.SetupDiEnumDeviceInfo(this.deviceInfoSet, index, deviceInfoData))
                {
                    int error = Marshal.GetLastWin32Error();
                    // 0x103 is ERROR_NO_MORE_ITEMS, meaning the index is past the last device.
                    // That case, and the exception thrown for any other error, are both swallowed,
                    // so the struct is returned without any failure signal.
                    if (error != 0x103)
                    {
                        throw new Exception(string.Format("SetupDiEnumDeviceInfo({0:d})", error));
                    }
                }
            }
            catch
            {
            }
            return deviceInfoData;
        }

        internal string GetDeviceProperty(DeviceInfoData deviceInfoData, int property, string defaultValue)
        {
            int propertyRegDataType;
            int requiredSize;
            // Two-call sizing: a first call with no buffer is expected to fail with 0x7a
            // (ERROR_INSUFFICIENT_BUFFER) and report the needed size. If the first call succeeds,
            // or fails with any other error, defaultValue is returned.
            if (Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, IntPtr.Zero, 0, out requiredSize))
            {
                return defaultValue;
            }
            int error = Marshal.GetLastWin32Error();
            if (error != 0x7a)
            {
                return defaultValue;
            }
            IntPtr ptr = Marshal.AllocHGlobal(requiredSize);
            try
            {
                if (!Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, ptr, requiredSize, out requiredSize))
                {
                    error = Marshal.GetLastWin32Error();
                    throw new Exception(string.Format("SetupDiGetDeviceRegistryPropertyW({0:d})", error));
                }
                // Reads the buffer as UTF-16 up to the first NUL, so a multi-string property
                // returns only its first entry.
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // Runs on every path, including the throw above, so the buffer never outlives the
                // call.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Same sizing steps as GetDeviceProperty, then reads the first four bytes of the buffer as
        /// an int.
        /// </summary>
        internal int GetDeviceIntProperty(DeviceInfoData deviceInfoData, int property, int defaultValue)
        {
            int propertyRegDataType;
            int requiredSize;
            if (Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, IntPtr.Zero, 0, out requiredSize))
            {
                return defaultValue;
            }
            int error = Marshal.GetLastWin32Error();
            if (error != 0x7a)
            {
                return defaultValue;
            }
            IntPtr ptr = Marshal.AllocHGlobal(requiredSize);
            try
            {
                if (!Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, ptr, requiredSize, out requiredSize))
                {
                    error = Marshal.GetLastWin32Error();
                    throw new Exception(string.Format("SetupDiGetDeviceRegistryPropertyW({0:d})", error));
                }
                return Marshal.ReadInt32(ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Same sizing steps as GetDeviceProperty, then copies the buffer into a Guid.
        /// </summary>
        internal Guid GetDeviceGuidProperty(DeviceInfoData deviceInfoData, int property, Guid defaultValue)
        {
            int propertyRegDataType;
            int requiredSize;
            if (Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, IntPtr.Zero, 0, out requiredSize))
            {
                return defaultValue;
            }
            int error = Marshal.GetLastWin32Error();
            if (error != 0x7a)
            {
                return defaultValue;
            }
            IntPtr destination = Marshal.AllocHGlobal(requiredSize);
            try
            {
                if (!Native.SetupDiGetDeviceRegistryProperty(this.deviceInfoSet, deviceInfoData, property, out propertyRegDataType, destination, requiredSize, out requiredSize))
                {
                    error = Marshal.GetLastWin32Error();
                    throw new Exception(string.Format("SetupDiGetDeviceRegistryPropertyW({0:d})", error));
                }
                return (Guid)Marshal.PtrToStructure(destination, typeof(Guid));
            }
            finally
            {
                Marshal.FreeHGlobal(destination);
            }
        }
    }
}
