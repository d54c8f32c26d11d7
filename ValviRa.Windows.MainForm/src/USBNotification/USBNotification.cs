/*
 * Registers a window to receive Windows device-change messages for one device interface class, and
 * unregisters it later. A caller passes its window handle to EnableNotifications and keeps the
 * handle it returns. When done, the caller passes that returned handle to DisableNotifications.
 * The public constants let the window's message handler recognize WM_DEVICECHANGE and its arrival,
 * removal and node-change event codes.
 */
using System;
using System.Runtime.InteropServices;

namespace ValviRa.Windows.MainForm.USBNotification
{
    public class USBNotification
    {
        public const uint WM_DEVICECHANGE = 0x0219;
        public const uint DBT_DEVICEARRIVAL = 0x8000;
        public const uint DBT_DEVNODES_CHANGED = 0x0007; //设备树已更改
        public const uint DBT_DEVICEREMOVECOMPLETE = 0x8004; //移除设备完成

        /// <summary>
        /// Declared as a class so P/Invoke passes it by pointer, matching the native filter
        /// argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class DEV_BROADCAST_DEVICEINTERFACE
        {
            public Int32 dbcc_size;
            public Int32 dbcc_devicetype;
            public Int32 dbcc_reserved;
            public Guid dbcc_classguid;
            /// <summary>
            /// These name bytes sit at the end of the layout and are counted in dbcc_size.
            /// </summary>
            public byte dbcc_name;
            public byte dbcc_name1;
        }

        [DllImport("User32.dll")]
        static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, DEV_BROADCAST_DEVICEINTERFACE NotificationFilter, uint Flags);
        [DllImport("User32.dll")]
        static extern uint UnregisterDeviceNotification(IntPtr hHandle);

        /// <summary>
        /// 启用USB插拔事件
        /// </summary>
        /// <param name="hHandle"></param>
        /// <returns></returns>
        public static IntPtr EnableNotifications(IntPtr hHandle)
        {
            try
            {
                DEV_BROADCAST_DEVICEINTERFACE Broadcast = new DEV_BROADCAST_DEVICEINTERFACE();
                Guid classGuid = new Guid(GUID_DEVINTERFACE_USB_DEVICE);   //USB    

                Broadcast.dbcc_size = Marshal.SizeOf(Broadcast);
                Broadcast.dbcc_reserved = 0;
                Broadcast.dbcc_classguid = classGuid;
                Broadcast.dbcc_devicetype = (int)DBT_DEVTYP_DEVICEINTERFACE;

                // DEVICE_NOTIFY_WINDOW_HANDLE makes hHandle a window handle, so WM_DEVICECHANGE
                // messages go to that window. The returned handle is zero on failure.
                return RegisterDeviceNotification(hHandle, Broadcast, DEVICE_NOTIFY_WINDOW_HANDLE);
            }
            catch (Exception)
            {
                // Failure here yields the same zero handle the native call returns on failure, so
                // callers test a single value.
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// 注销 USB 插拔事件
        /// </summary>
        /// <param name="hHandle"></param>
        /// <returns></returns>
        public static uint DisableNotifications(IntPtr hHandle)
        {
            // Expects the handle returned by EnableNotifications, not the window handle.
            return UnregisterDeviceNotification(hHandle);
        }

        static string GUID_DEVINTERFACE_USB_DEVICE = "A5DCBF10-6530-11D2-901F-00C04FB951ED";
        static uint DBT_DEVTYP_DEVICEINTERFACE = 5;
        static uint DEVICE_NOTIFY_WINDOW_HANDLE = 0;
    }
}
