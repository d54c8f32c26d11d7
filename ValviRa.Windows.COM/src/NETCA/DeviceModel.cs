/*
 * Holds one NETCA device: its SN, a type value and its native device handle, plus the certificate
 * handles found on it. The model owns these handles: ReleaseResource frees the device handle when
 * it is non-zero, then each certificate handle in CertList. The defaults are an empty SN, type -1
 * and a zero handle.
 */
using System;
using System.Collections.Generic;
using ValviRa.Windows.COM.NETCA.RegCACerts;

namespace ValviRa.Windows.COM.NETCA
{
    public class DeviceModel
    {
        private string _SN = "";
        private int _type = -1;
        private IntPtr _Device = IntPtr.Zero;
        private List<IntPtr> _CertList = new List<IntPtr>();

        public string SN
        {
            get
            {
                return _SN;
            }
            set
            {
                _SN = value;
            }
        }

        /// <summary>
        /// 设备类型 USB-Key 或 PCSC智能卡
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// 设备句柄
        /// </summary>
        public IntPtr CryptoDevice
        {
            get
            {
                return _Device;
            }
            set
             {
                _Device = value;
            }
        }

        /// <summary>
        /// 证书列表
        /// </summary>
        public List<IntPtr> CertList
        {
            get { return _CertList; }
            set { _CertList = value; }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void ReleaseResource()
        {
            // The fields and the list are left untouched after freeing, so a model must be
            // released once and not used afterwards.
            if (_Device != IntPtr.Zero)
            {
                Interop.NetcaPKICryptoFreeDevice(_Device);
            }

            foreach (IntPtr hCert in CertList)
            {
                Interop.NetcaPKICertFreeCert(hCert);
            }
        }

    }
}
