/*
 * Runs a 750 ms polling loop meant for a background thread. It looks for mapped network drives and
 * removable disks, and checks the machine's MAC, IP and host name against the deny values on
 * AnswerCard. Callers turn the checks on with CheckShare, CheckUSB and CheckSoft, and end the loop
 * through StopThread; the loop reads these plain fields again on each pass. A detected drive
 * brings up a modal notice dialog, and a failed identity check brings up a warning with its text.
 */
namespace ExamClient.SafeControl
{
    using System;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;

    public class SafeControlThread
    {
        private bool running;
        private bool checkShare;
        private bool checkUSB;
        private bool checkSoft;
        private string checkSoftXml;
        private USBNotice usbNotice;

        public bool StopThread
        {
            get
            {
                return !this.running;
            }
            set
            {
                this.running = !value;
            }
        }

        public bool CheckShare
        {
            set
            {
                this.checkShare = value;
            }
        }

        public bool CheckUSB
        {
            set
            {
                this.checkUSB = value;
            }
        }

        public bool CheckSoft
        {
            set
            {
                this.checkSoft = value;
            }
        }

        public string CheckSoftXML
        {
            set
            {
                this.checkSoftXml = value;
            }
        }

        /// <summary>
        /// Returns the first IPv4 address that the host name resolves to. If only other families
        /// such as IPv6 are listed, it returns an empty string.
        /// </summary>
        public string GetIPAddress()
        {
            IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            for (int i = 0; i < addressList.Length; i++)
            {
                if (addressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    return addressList[i].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The local IP and MAC are trimmed and upper-cased, but the deny values are compared as
        /// stored, so those must be upper case. Either the IP or the MAC matching is a denial.
        /// </summary>
        public bool CheckLoaclIPSuccess(ref string NoIPXml, ref string YesIPXml)
        {
            // Both outputs are reset first, so on failure only the denial text is set. The guard
            // tests AnswerCard.IP, not the looked-up address, so an empty value there fails before
            // any lookup.
            NoIPXml = "";
            YesIPXml = "";
            if (AnswerCard.IP == "")
            {
                NoIPXml = "未获取到IP地址";
                return false;
            }
            string ipAddress = this.GetIPAddress();
            if ((AnswerCard.DenyIP == ipAddress.Trim().ToUpper()) || (AnswerCard.DenyMac == this.GetMacAddress().Trim().ToUpper()))
            {
                NoIPXml = "IP或Mac已禁用";
                return false;
            }
            YesIPXml = YesIPXml + ipAddress + ";";
            return true;
        }

        private string Capitalize(string text)
        {
            return text.Substring(0, 1).ToUpper() + text.Substring(1, text.Length - 1);
        }

        public bool CheckLoaclHostSuccess(ref string NoHostXml, ref string YesHostXml)
        {
            NoHostXml = "";
            YesHostXml = "";
            if (AnswerCard.IP == "")
            {
                NoHostXml = "未获取到主机名";
                return false;
            }
            string hostName = Dns.GetHostName();
            // The host name is upper-cased before the comparison, so only an upper-case stored
            // DenyHost can match.
            if (AnswerCard.DenyHost == hostName.Trim().ToUpper())
            {
                NoHostXml = "主机名已禁用";
                return false;
            }
            YesHostXml = YesHostXml + hostName + ";";
            return true;
        }

        /// <summary>
        /// Goes through the IP-enabled adapters over WMI. The first adapter's MAC is kept as a
        /// fallback, and any adapter whose address list contains the local IPv4 address replaces
        /// it. A WMI failure is swallowed and returns whatever was found so far, which may be
        /// empty.
        /// </summary>
        public string GetMacAddress()
        {
            string retVal = "";
            try
            {
                string ipAddress = this.GetIPAddress().Trim().ToUpper();
                ManagementClass adapterClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                foreach (ManagementObject adapter in adapterClass.GetInstances())
                {
                    if (!(bool)adapter["IPEnabled"])
                    {
                        continue;
                    }
                    string[] addresses = adapter["IPAddress"] as string[];
                    if ((retVal == "") || ((addresses != null) && (Array.IndexOf(addresses, ipAddress) >= 0)))
                    {
                        retVal = adapter["MACAddress"].ToString();
                    }
                }
            }
            catch
            {
            }
            return retVal;
        }

        public bool CheckLoaclMacSuccess(ref string NoMacXml, ref string YesMacXml)
        {
            NoMacXml = "";
            YesMacXml = "";
            if (AnswerCard.IP == "")
            {
                NoMacXml = "未获取到Mac地址";
                return false;
            }
            string macAddress = this.GetMacAddress();
            if (AnswerCard.DenyMac == macAddress.Trim().ToUpper())
            {
                NoMacXml = "Mac已禁用";
                return false;
            }
            YesMacXml = YesMacXml + macAddress + ";";
            return true;
        }

        /// <summary>
        /// Each pass runs the enabled checks in a fixed order. The identity checks go MAC, then IP,
        /// then host, and only the first failure is reported. A denied machine therefore gets one
        /// warning on every pass until the loop is stopped.
        /// </summary>
        public void CheckSafe()
        {
            while (this.running)
            {
                if (this.checkShare)
                {
                    this.CloseUSB();
                }
                if (this.checkUSB)
                {
                    this.CloseRemovableUSB();
                }
                if (this.checkSoft)
                {
                    string noIPXml = null;
                    string yesIPXml = null;
                    string noHostXml = null;
                    string yesHostXml = null;
                    if (!this.CheckLoaclMacSuccess(ref noHostXml, ref yesHostXml))
                    {
                        this.ReportUnsafe("0220|" + noHostXml + "_" + yesHostXml);
                    }
                    else if (!this.CheckLoaclIPSuccess(ref noIPXml, ref yesIPXml))
                    {
                        this.ReportUnsafe("0220|" + noIPXml + "_" + yesIPXml);
                    }
                    else if (!this.CheckLoaclHostSuccess(ref noHostXml, ref yesHostXml))
                    {
                        this.ReportUnsafe("0220|" + noHostXml + "_" + yesHostXml);
                    }
                }
                // 0x2ee is 750 milliseconds.
                Thread.Sleep(0x2ee);
            }
        }

        private void ReportUnsafe(string report)
        {
            // Drops everything up to the first '|' and keeps the text before the first '_'. For
            // example, "0220|Mac已禁用_" shows only the denial text.
            string message = report.Substring(report.IndexOf('|') + 1);
            MessageUtil.ShowWarning(message.Split('_')[0]);
        }

        /// <summary>
        /// If no live notice exists, it opens one modally, which blocks this loop until the dialog
        /// closes. It then disposes the dialog so the next detection opens a fresh one. If a live
        /// notice exists, it is hidden instead. Errors from the form are swallowed.
        /// </summary>
        private void ShowUsbNotice()
        {
            try
            {
                if ((this.usbNotice == null) || this.usbNotice.IsDisposed)
                {
                    this.usbNotice = new USBNotice();
                    this.usbNotice.ShowDialog();
                    this.usbNotice.Dispose();
                }
                else
                {
                    this.usbNotice.Hide();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles mapped network drives: every logical drive whose first two characters differ
        /// from the startup path's drive letter (for example "C:") and whose type is Network goes
        /// to HandleDrive. A drive that throws during inspection is skipped.
        /// </summary>
        public bool CloseUSB()
        {
            string startupDrive = Application.StartupPath.Substring(0, 2);
            foreach (string drive in Directory.GetLogicalDrives())
            {
                try
                {
                    if ((drive.Substring(0, 2) != startupDrive) && (new DriveInfo(drive).DriveType == DriveType.Network))
                    {
                        this.HandleDrive(drive);
                    }
                    continue;
                }
                catch
                {
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// DriveType 2 is the removable type in Win32_LogicalDisk. The Directory.Exists test passes
        /// over drives whose root cannot be reached.
        /// </summary>
        public bool CloseRemovableUSB()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM WIN32_LogicalDisk");
            foreach (ManagementObject disk in searcher.Get())
            {
                string deviceId = disk["DeviceID"].ToString();
                int driveType = Convert.ToInt32(disk["DriveType"]);
                if ((driveType == 2) && Directory.Exists(deviceId))
                {
                    this.HandleDrive(deviceId);
                }
            }
            return true;
        }

        /// <summary>
        /// Only raises the notice; neither caller uses the return value.
        /// </summary>
        private long HandleDrive(string drive)
        {
            this.ShowUsbNotice();
            return 0L;
        }

        public SafeControlThread()
        {
            this.running = true;
        }
    }
}
