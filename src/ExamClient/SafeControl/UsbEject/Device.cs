namespace ExamClient.SafeControl.UsbEject
{
    /// <summary>
    /// One device of a DeviceClass: its info data, path and index in the class's set.
    /// </summary>
    public class Device
    {
        private DeviceClass deviceClass;
        private DeviceInfoData deviceInfoData;
        private string path;
        private int index;

        internal Device(DeviceClass deviceClass, DeviceInfoData deviceInfoData, string path, int index)
        {
            this.deviceClass = deviceClass;
            this.deviceInfoData = deviceInfoData;
            this.path = path;
            this.index = index;
        }
    }
}
