/*
 * Shows a borderless, always-on-top dialog that lists every connected NETCA device and lets the
 * user pick one. On load, InitUSBkeyInfomation frees any handles from an earlier run, enumerates
 * the devices and stores each device handle with a display name in the static List_USBKeyInfo; the
 * form then builds one row per entry. Clicking a row's button stores its index in the static
 * selectIndex and closes the dialog with OK. The caller then takes the handle with
 * GetSelectDevice, which removes it from the list, before disposing the form, because disposal
 * frees every handle still in the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using ValviRa.Windows.COM.NETCA.RegCACerts;
using ValviRa.Windows.CommonClass;

namespace ValviRa.Windows.COM.NETCA
{
    public partial class NetcaSelectUSBKeyFrom : Form
    {
        /// <summary>
        /// Static, so the selection and the handle list outlive a single form instance; -1 means
        /// nothing has been chosen and makes GetSelectDevice return zero.
        /// </summary>
        private static int selectIndex = -1;
        private static List<NetcaSelectUSBKeyModel> List_USBKeyInfo = new List<NetcaSelectUSBKeyModel>();

        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;     // 任何类型设备


        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 1;   // 静默模式

        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0x00000000;  // 静默模式时Pin码缓存在当前进程中

        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 0x00000002;   // 静默模式时Pin码缓存在当前的设备句柄中
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 0x00000004;         // 非静默模式下不缓存Pin码
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x00000100;

        /// <summary>
        /// Windows message for a left button press in the non-client area, and the hit-test code
        /// for the title bar; used together to start a window drag.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 161;
        private const int HTCAPTION = 2;
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        [DllImport("user32.dll")]
        private static extern int ReleaseCapture();

        #region Implement IDisposable.

        /// <summary>
        /// Guards this method so that repeated calls release the handles only once.
        /// </summary>
        private bool disposed;

        public virtual void Dispose()
        {
            if (!disposed)
            {
                try
                {
                    this.ReleaseUSBKeyResource();
                }
                finally
                {
                    disposed = true;
                    // base.Dispose reaches the Dispose(bool) override, which calls
                    // ReleaseUSBKeyResource again, but the list is already empty by then, so no
                    // handle is freed twice.
                    base.Dispose();
                }
            }
        }
        #endregion

        public NetcaSelectUSBKeyFrom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Serial number of the device picked last; Load resets it to empty, so it stays empty when
        /// the dialog is cancelled.
        /// </summary>
        public string g_curSelectDeviceSn = "";

        public void ReleaseUSBKeyResource()
        {
            // Handles already given out by GetSelectDevice are no longer in the list, so they are
            // not freed here.
            foreach (NetcaSelectUSBKeyModel usbKeyInfo in List_USBKeyInfo)
            {
                Interop.NetcaPKICryptoFreeDevice(usbKeyInfo.USBKeyDevice);
            }

            List_USBKeyInfo.RemoveRange(0, List_USBKeyInfo.Count);

        }

        public IntPtr GetSelectDevice()
        {
            if (selectIndex < 0 || selectIndex >= List_USBKeyInfo.Count)
            {
                return IntPtr.Zero;
            }

            NetcaSelectUSBKeyModel rtModel = List_USBKeyInfo[selectIndex];

            // Removing the entry passes ownership of the handle to the caller, so a later
            // ReleaseUSBKeyResource or Dispose does not free a handle that is still in use; call
            // this before disposing the form.
            List_USBKeyInfo.RemoveAt(selectIndex);

            return rtModel.USBKeyDevice;
        }

        public void InitUSBkeyInfomation()
        {
            this.ReleaseUSBKeyResource();

            Int32 i = 0;
            Int32 nDeviceNum = 0;
            // Each device handle taken from this collection is kept in the list, while the
            // collection itself is freed in finally; an exception stops enumeration but keeps the
            // entries added so far.
            IntPtr hAllDevices = Interop.NetcaPKICryptoGetAllDevices(NETCA_PKI_DEVICE_TYPE_ANY, 0);
            try
            {
                if (hAllDevices == IntPtr.Zero)
                {
                    return;
                }
                nDeviceNum = Interop.NetcaPKICryptoGetDeviceCount(hAllDevices);
                for (i = 0; i < nDeviceNum; i++)
                {
                    NetcaSelectUSBKeyModel usbKeyInfo = new NetcaSelectUSBKeyModel();

                    IntPtr hDevice = Interop.NetcaPKICryptoGetDevice(hAllDevices, i);

                    usbKeyInfo.USBKeyDevice = hDevice;

                    usbKeyInfo.ShowCertName = GetNetcaCerts.getFirstSignCertNameByDevice(hDevice);
                    // The label falls back to the device serial number when no signing certificate
                    // name is found (null or empty).
                    if ( usbKeyInfo.ShowCertName == null || usbKeyInfo.ShowCertName == "")
                    {
                        usbKeyInfo.ShowCertName = NetaUSBKeyManager.getDeviceSN(hDevice);
                    }

                    List_USBKeyInfo.Add(usbKeyInfo);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (hAllDevices != IntPtr.Zero)
                {
                    Interop.NetcaPKICryptoFreeDevices(hAllDevices);
                }
            }

        }

        private void NetcaSelectUSBKeyFrom_MouseDown(object sender, MouseEventArgs e)
        {
            // Releasing mouse capture and then sending a caption press makes Windows drag the
            // borderless form as if its title bar were held.
            ReleaseCapture();
            SendMessage(Handle.ToInt32(), WM_NCLBUTTONDOWN, HTCAPTION, 0);
        }

        private void Btn_SelectUSBKey_Click(object sender, EventArgs e)
        {
            ComustButton btn = (ComustButton)sender;

            // userIndex equals the list index because Load creates the buttons in list order,
            // starting at 0.
            selectIndex = btn.userIndex;

            NetcaSelectUSBKeyModel curSelect = List_USBKeyInfo[selectIndex];
            g_curSelectDeviceSn = NetaUSBKeyManager.getDeviceSN(curSelect.USBKeyDevice);

            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void NetcaSelectUSBKeyFrom_Load(object sender, EventArgs e)
        {

            g_curSelectDeviceSn = "";

            this.InitUSBkeyInfomation();
            // Rows are 60 pixels apart, starting at y = 25. For deviceIndex 2, the icon and button
            // sit at y = 145, the label at 150 and the separator at 165; icons are at x = 50,
            // labels at 110 and buttons at 350. The AutoSize panel and form grow to fit the rows.
            int panelStartY = 25;
            int panelStartX = 50;
            int deviceIndex = 0;
            foreach (NetcaSelectUSBKeyModel usbKeyInfo in List_USBKeyInfo)
            {
                String imgPath = ComClass.GetDllPath(@"\img\mulSelectUSBKey\cert.png");
                Image img = new Bitmap(imgPath);

                PictureBox box = new PictureBox();
                box.Location = new Point(panelStartX, deviceIndex * 60 + panelStartY);
                box.MaximumSize = new Size(38, 32);
                box.MinimumSize = new Size(38, 32);
                box.BackgroundImage = img;
                panel_device.Controls.Add(box);

                Label label_certName = new Label();
                label_certName.Location = new Point(panelStartX + 60, deviceIndex * 60 + panelStartY + 5);
                label_certName.Text = usbKeyInfo.ShowCertName;
                label_certName.MinimumSize = new Size(230, 32);
                label_certName.MaximumSize = new Size(230, 32);
                label_certName.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular);
                label_certName.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128);
                panel_device.Controls.Add(label_certName);

                ComustButton btn = new ComustButton();
                btn.Location = new Point(panelStartX + 300, deviceIndex * 60 + panelStartY);
                btn.MaximumSize = new Size(78, 30);
                btn.MinimumSize = new Size(78, 30);
                String connectImgPath = ComClass.GetPath(@"\img\mulSelectUSBKey\Btn_Connect.png");
                Image connectImg = new Bitmap(connectImgPath);
                btn.BackgroundImage = connectImg;
                btn.Click += new EventHandler(Btn_SelectUSBKey_Click);
                btn.userIndex = deviceIndex;

                panel_device.Controls.Add(btn);

                Panel underLine = new Panel();
                underLine.BackColor = System.Drawing.Color.FromArgb(200, 200, 200);
                underLine.Location = new Point(panelStartX, deviceIndex * 60 + panelStartY + 40);
                underLine.MaximumSize = new Size(400, 1);
                underLine.MinimumSize = new Size(400, 1);
                panel_device.Controls.Add(underLine);

                deviceIndex++;
            }


        }

        private void pictureBox_Close_MouseEnter(object sender, EventArgs e)
        {
            ComClass.pictureBox_MouseEnterORLeave(pictureBox_Close, this, "Enter", "\\img\\close.png");
        }

        private void pictureBox_Close_MouseLeave(object sender, EventArgs e)
        {
            ComClass.pictureBox_MouseEnterORLeave(pictureBox_Close, this, "Leave", "\\img\\close1.png");
        }

        private void pictureBox_Close_Click(object sender, EventArgs e)
        {
            // Cancel leaves g_curSelectDeviceSn empty, as Load reset it.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
