// 替身：NETCA PKI 中间件（NetcaPKI* 函数）和 Windows crypt32 证书存储函数（Cert*）的替代。
// 设备为 USBKEY_DIR 下的 NETCA-<序号> 目录；证书存储区（"my"）保存在 USBKEY_DIR 下的 .store 文件中。
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UsbKeyStubs;

namespace ValviRa.Windows.COM.NETCA.RegCACerts
{
    /// <summary>
    /// NETCA PKI 与 crypt32 函数。句柄和返回的字符串、数据都是非托管内存，由调用方用相应的 Free 函数释放
    /// </summary>
    public static class Interop
    {
        #region 句柄表
        private class DeviceSet { public List<KeyFolder> Keys; }
        private class Device { public KeyFolder Key; }
        private class Keypair { public KeyFolder Key; public bool Enc; }
        private class Cert { public byte[] Der; public X509Certificate2 X509; }
        private class NetcaStore { public string Path; }
        private class Enveloped { public string Pwd; public byte[] Rest; }
        private class Base64Ctx { public StringBuilder Pending = new StringBuilder(); }

        /// <summary>crypt32 存储区中的一张证书及其属性</summary>
        private class StoreEntry
        {
            public byte[] Der;
            public string FriendlyName = "";
            public string ProvName = "";
            public string ContainerName = "";
            public uint ProvType;
            public uint KeySpec;
        }
        private class WinStore { public string Path; public List<StoreEntry> Entries; }
        private class Context { public StoreEntry Entry; public WinStore Store; public int Index; public int Refs = 1; public IntPtr Encoded; public IntPtr Info; }

        private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();

        private static IntPtr NewHandle(object obj, int size = 16)
        {
            IntPtr h = Marshal.AllocHGlobal(size);
            lock (handles)
            {
                handles[h] = obj;
            }
            return h;
        }

        private static T Get<T>(IntPtr h) where T : class
        {
            object obj;
            lock (handles)
            {
                return h != IntPtr.Zero && handles.TryGetValue(h, out obj) ? obj as T : null;
            }
        }

        private static void FreeHandle(IntPtr h)
        {
            lock (handles)
            {
                if (h == IntPtr.Zero || !handles.Remove(h))
                {
                    return;
                }
            }
            Marshal.FreeHGlobal(h);
        }

        /// <summary>把数据复制到新分配的非托管内存（末尾多一个 0 字节）</summary>
        private static IntPtr Alloc(byte[] data)
        {
            IntPtr p = Marshal.AllocHGlobal(data.Length + 2);
            Marshal.Copy(data, 0, p, data.Length);
            Marshal.WriteInt16(p, data.Length, 0);
            return p;
        }

        private static IntPtr NewCert(byte[] der)
        {
            try
            {
                return NewHandle(new Cert { Der = der, X509 = new X509Certificate2(der) });
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }
        #endregion

        #region 设备
        public static IntPtr NetcaPKICryptoGetAllDevices(int type, int flags)
        {
            return NewHandle(new DeviceSet { Keys = KeyFolder.All("NETCA") });
        }

        public static int NetcaPKICryptoGetDeviceCount(IntPtr hDevices)
        {
            DeviceSet set = Get<DeviceSet>(hDevices);
            return set == null ? 0 : set.Keys.Count;
        }

        public static IntPtr NetcaPKICryptoGetDevice(IntPtr hDevices, int index)
        {
            DeviceSet set = Get<DeviceSet>(hDevices);
            if (set == null || index < 0 || index >= set.Keys.Count || !set.Keys[index].Present)
            {
                return IntPtr.Zero;
            }
            return NewHandle(new Device { Key = set.Keys[index] });
        }

        public static void NetcaPKICryptoFreeDevice(IntPtr hDevice)
        {
            FreeHandle(hDevice);
        }

        public static void NetcaPKICryptoFreeDevices(IntPtr hDevices)
        {
            FreeHandle(hDevices);
        }

        /// <summary>设备插拔监视：替身中总是成功</summary>
        public static int NetcaPKICryptoMonitorDevice(IntPtr hWnd, IntPtr param)
        {
            return 1;
        }

        public static int NetcaPKICryptoGetSerialNumber(IntPtr hDevice, out IntPtr serial)
        {
            serial = IntPtr.Zero;
            Device dev = Get<Device>(hDevice);
            if (dev == null)
            {
                return 0;
            }
            serial = Alloc(Encoding.ASCII.GetBytes(dev.Key.Serial));
            return 1;
        }

        /// <summary>校验设备口令：成功返回 1（口令缓存在本进程中）；口令错误返回 -5，retry 为剩余次数</summary>
        public static int NetcaPKICryptoVerifyPwd(IntPtr hDevice, int pwdType, byte[] pwd, out int retry)
        {
            retry = 0;
            Device dev = Get<Device>(hDevice);
            if (dev == null || !dev.Key.Present)
            {
                return 0;
            }
            retry = dev.Key.CheckPin(Encoding.ASCII.GetString(pwd ?? new byte[0]));
            return retry < 0 ? 1 : -5;
        }

        /// <summary>修改口令：成功返回 1；原口令错误返回 -5，retry 为剩余次数</summary>
        public static int NetcaPKICryptoChangePwd(IntPtr hDevice, int pwdType, byte[] oldPwd, byte[] newPwd, out int retry)
        {
            retry = 0;
            Device dev = Get<Device>(hDevice);
            if (dev == null || !dev.Key.Present || newPwd == null || newPwd.Length == 0)
            {
                return 0;
            }
            retry = dev.Key.ChangePin(Encoding.ASCII.GetString(oldPwd ?? new byte[0]), Encoding.ASCII.GetString(newPwd));
            return retry < 0 ? 1 : -5;
        }

        public static void NetcaPKICryptoFreeMemory(IntPtr p)
        {
            if (p != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(p);
            }
        }
        #endregion

        #region 密钥对与证书
        /// <summary>每把 Key 两个密钥对：0 为签名密钥对（sign.cer），1 为加密密钥对（enc.cer）</summary>
        public static int NetcaPKICryptoGetKeypairCount(IntPtr hDevice)
        {
            Device dev = Get<Device>(hDevice);
            return dev == null || !dev.Key.Present ? 0 : 2;
        }

        public static IntPtr NetcaPKICryptoGetKeypair(IntPtr hDevice, int index)
        {
            Device dev = Get<Device>(hDevice);
            if (dev == null || index < 0 || index > 1)
            {
                return IntPtr.Zero;
            }
            return NewHandle(new Keypair { Key = dev.Key, Enc = index == 1 });
        }

        public static void NetcaPKICryptoFreeKeypair(IntPtr hKeypair)
        {
            FreeHandle(hKeypair);
        }

        public static int NetcaPKICryptoGetCertificateCount(IntPtr hKeypair)
        {
            Keypair kp = Get<Keypair>(hKeypair);
            return kp == null || kp.Key.CertPem(kp.Enc) == null ? 0 : 1;
        }

        public static int NetcaPKICryptoGetCertificate(IntPtr hKeypair, int index, out IntPtr hCert)
        {
            hCert = IntPtr.Zero;
            Keypair kp = Get<Keypair>(hKeypair);
            if (kp == null || index != 0 || kp.Key.CertPem(kp.Enc) == null)
            {
                return 0;
            }
            hCert = NewCert(kp.Key.CertDer(kp.Enc));
            return hCert == IntPtr.Zero ? 0 : 1;
        }

        /// <summary>密钥对在 Windows 中的 CSP 信息；两个字符串为 UTF-16，由调用方用 NetcaPKICryptoFreeMemory 释放</summary>
        public static int NetcaPKIGetKeypairMSProvInfo(IntPtr hKeypair, out CRYPT_KEY_PROV_INFO info)
        {
            info = new CRYPT_KEY_PROV_INFO();
            Keypair kp = Get<Keypair>(hKeypair);
            if (kp == null)
            {
                return 0;
            }
            info.pwszContainerName = Marshal.StringToHGlobalUni("NETCA-" + kp.Key.Serial + (kp.Enc ? "-ENC" : "-SIGN"));
            info.pwszProvName = Marshal.StringToHGlobalUni("NETCA CRYPTO RSA Cryptographic Provider");
            info.ProvType = 1;
            info.KeySpec = kp.Enc ? 1u : 2u;
            return 1;
        }

        /// <summary>由 DER、Base64 或 PEM 编码创建证书句柄</summary>
        public static IntPtr NetcaPKICertNewCert(byte[] cert, int len)
        {
            if (cert == null || len <= 0)
            {
                return IntPtr.Zero;
            }
            byte[] data = new byte[Math.Min(len, cert.Length)];
            Array.Copy(cert, data, data.Length);
            if (data[0] != 0x30)
            {
                try
                {
                    data = KeyFolder.PemToDer(Encoding.ASCII.GetString(data).TrimEnd('\0'));
                }
                catch (FormatException)
                {
                    return IntPtr.Zero;
                }
            }
            return NewCert(data);
        }

        public static void NetcaPKICertFreeCert(IntPtr hCert)
        {
            FreeHandle(hCert);
        }

        /// <summary>证书编码：1 DER，2 带换行的 Base64，3 不带换行的 Base64</summary>
        public static int NetcaPKICertGetCertEncode(IntPtr hCert, int encFlag, out IntPtr data, out int len)
        {
            data = IntPtr.Zero;
            len = 0;
            Cert c = Get<Cert>(hCert);
            if (c == null || encFlag < 1 || encFlag > 3)
            {
                return 0;
            }
            byte[] bytes = encFlag == 1 ? c.Der : Encoding.ASCII.GetBytes(KeyFolder.DerToBase64(c.Der, encFlag == 2));
            data = Alloc(bytes);
            len = bytes.Length;
            return 1;
        }

        /// <summary>证书字符串属性：13 颁发者 CN，16/18/20 显示名（主题 CN），31 有效期截止（yyyyMMddHHmmssZ），UTF-8</summary>
        public static int NetcaPKICertGetCertStringAttribute(IntPtr hCert, int attr, out IntPtr value)
        {
            value = IntPtr.Zero;
            Cert c = Get<Cert>(hCert);
            if (c == null)
            {
                return 0;
            }
            string s;
            switch (attr)
            {
                case 13:
                    s = c.X509.GetNameInfo(X509NameType.SimpleName, true);
                    break;
                case 16:
                case 18:
                case 20:
                    s = c.X509.GetNameInfo(X509NameType.SimpleName, false);
                    break;
                case 31:
                    s = c.X509.NotAfter.ToUniversalTime().ToString("yyyyMMddHHmmss") + "Z";
                    break;
                default:
                    return 0;
            }
            value = Alloc(Encoding.UTF8.GetBytes(s));
            return 1;
        }

        /// <summary>证书整数属性：6 密钥用法（NETCA 位定义）</summary>
        public static int NetcaPKICertGetCertIntegerAttribute(IntPtr hCert, int attr, out int value)
        {
            value = 0;
            Cert c = Get<Cert>(hCert);
            if (c == null || attr != 6)
            {
                return 0;
            }
            foreach (X509Extension ext in c.X509.Extensions)
            {
                X509KeyUsageExtension ku = ext as X509KeyUsageExtension;
                if (ku == null)
                {
                    continue;
                }
                X509KeyUsageFlags f = ku.KeyUsages;
                X509KeyUsageFlags[] bits = { X509KeyUsageFlags.DigitalSignature, X509KeyUsageFlags.NonRepudiation,
                    X509KeyUsageFlags.KeyEncipherment, X509KeyUsageFlags.DataEncipherment, X509KeyUsageFlags.KeyAgreement,
                    X509KeyUsageFlags.KeyCertSign, X509KeyUsageFlags.CrlSign, X509KeyUsageFlags.EncipherOnly, X509KeyUsageFlags.DecipherOnly };
                for (int i = 0; i < bits.Length; i++)
                {
                    if ((f & bits[i]) != 0)
                    {
                        value |= 1 << i;
                    }
                }
                return 1;
            }
            return 0;
        }

        /// <summary>按 OID（ASCII 字节）查找证书扩展，value 为扩展值的 DER</summary>
        public static int NetcaPKICertFindExtension(IntPtr hCert, byte[] oid, out int critical, out IntPtr value, out int len)
        {
            critical = 0;
            value = IntPtr.Zero;
            len = 0;
            Cert c = Get<Cert>(hCert);
            if (c == null || oid == null)
            {
                return 0;
            }
            string oidText = Encoding.ASCII.GetString(oid).TrimEnd('\0');
            foreach (X509Extension ext in c.X509.Extensions)
            {
                if (ext.Oid.Value == oidText)
                {
                    critical = ext.Critical ? 1 : 0;
                    value = Alloc(ext.RawData);
                    len = ext.RawData.Length;
                    return 1;
                }
            }
            return 0;
        }

        public static int NetcaPKICertEqual(IntPtr hCert1, IntPtr hCert2)
        {
            Cert a = Get<Cert>(hCert1), b = Get<Cert>(hCert2);
            return a != null && b != null && Convert.ToBase64String(a.Der) == Convert.ToBase64String(b.Der) ? 1 : 0;
        }
        #endregion

        #region NETCA 证书存储区
        private static string StorePath(string prefix, string name)
        {
            string root = KeyFolder.Root;
            return root == null ? null : Path.Combine(root, prefix + "-" + name + ".store");
        }

        private static List<string> ReadLines(string path)
        {
            List<string> lines = new List<string>();
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    if (line.Trim() != "")
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }

        private static void WriteLines(string path, List<string> lines)
        {
            if (path != null)
            {
                File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
            }
        }

        public static IntPtr NetcaPKICertOpenStore(int storeType, byte[] utf8Name)
        {
            string path = StorePath("netca", Encoding.UTF8.GetString(utf8Name).TrimEnd('\0'));
            return path == null ? IntPtr.Zero : NewHandle(new NetcaStore { Path = path });
        }

        public static int NetcaPKICertGetStoreCertCount(IntPtr hStore)
        {
            NetcaStore s = Get<NetcaStore>(hStore);
            return s == null ? 0 : ReadLines(s.Path).Count;
        }

        public static IntPtr NetcaPKICertGetStoreCert(IntPtr hStore, int index)
        {
            NetcaStore s = Get<NetcaStore>(hStore);
            if (s == null)
            {
                return IntPtr.Zero;
            }
            List<string> lines = ReadLines(s.Path);
            return index < 0 || index >= lines.Count ? IntPtr.Zero : NewCert(Convert.FromBase64String(lines[index]));
        }

        public static int NetcaPKICertAddStoreCert(IntPtr hStore, IntPtr hCert)
        {
            NetcaStore s = Get<NetcaStore>(hStore);
            Cert c = Get<Cert>(hCert);
            if (s == null || c == null)
            {
                return 0;
            }
            List<string> lines = ReadLines(s.Path);
            string b64 = Convert.ToBase64String(c.Der);
            if (!lines.Contains(b64))
            {
                lines.Add(b64);
                WriteLines(s.Path, lines);
            }
            return 1;
        }

        public static int NetcaPKICertDeleteStoreCert(IntPtr hStore, IntPtr hCert)
        {
            NetcaStore s = Get<NetcaStore>(hStore);
            Cert c = Get<Cert>(hCert);
            if (s == null || c == null)
            {
                return 0;
            }
            List<string> lines = ReadLines(s.Path);
            if (!lines.Remove(Convert.ToBase64String(c.Der)))
            {
                return 0;
            }
            WriteLines(s.Path, lines);
            return 1;
        }

        public static void NetcaPKICertCloseStore(IntPtr hStore)
        {
            FreeHandle(hStore);
        }
        #endregion

        #region 数字信封与 Base64
        public static IntPtr NetcaPKIMsgNewEnvelopedData(int flag)
        {
            return NewHandle(new Enveloped());
        }

        public static int NetcaPKIMsgEnvelopedDataSetPwd(IntPtr hEnv, byte[] pwd)
        {
            Enveloped env = Get<Enveloped>(hEnv);
            if (env == null)
            {
                return 0;
            }
            env.Pwd = Encoding.ASCII.GetString(pwd ?? new byte[0]);
            return 1;
        }

        public static int NetcaPKIMsgEnvelopedDataDecryptInit(IntPtr hEnv)
        {
            return Get<Enveloped>(hEnv) == null ? 0 : 1;
        }

        /// <summary>
        /// 用持有信封所封加密证书的 NETCA Key 解密；需要已设置的正确口令或本进程中已验证过的口令。
        /// 按 16 字节分组解密：末尾不足一组的明文留到 NetcaPKIMsgEnvelopedDataDecryptFinal 返回
        /// </summary>
        public static int NetcaPKIMsgEnvelopedDataDecryptUpdate(IntPtr hEnv, byte[] cipher, int len, out IntPtr clear, out int clearLen)
        {
            clear = IntPtr.Zero;
            clearLen = 0;
            Enveloped env = Get<Enveloped>(hEnv);
            if (env == null || cipher == null)
            {
                return 0;
            }
            string text = Encoding.UTF8.GetString(cipher, 0, Math.Min(len, cipher.Length));
            foreach (KeyFolder key in KeyFolder.All("NETCA"))
            {
                byte[] payload = key.OpenEnvelope(text);
                if (payload == null)
                {
                    continue;
                }
                bool pinOk = env.Pwd != null ? key.CheckPin(env.Pwd) < 0 : key.LoggedIn;
                if (!pinOk)
                {
                    return 0;
                }
                int whole = payload.Length / 16 * 16;
                byte[] head = new byte[whole];
                Array.Copy(payload, head, whole);
                env.Rest = new byte[payload.Length - whole];
                Array.Copy(payload, whole, env.Rest, 0, env.Rest.Length);
                clear = Alloc(head);
                clearLen = whole;
                return 1;
            }
            return 0;
        }

        /// <summary>返回 Update 留下的末尾明文；Update 未成功时返回 0</summary>
        public static int NetcaPKIMsgEnvelopedDataDecryptFinal(IntPtr hEnv, out IntPtr clear, out int clearLen)
        {
            clear = IntPtr.Zero;
            clearLen = 0;
            Enveloped env = Get<Enveloped>(hEnv);
            if (env == null || env.Rest == null)
            {
                return 0;
            }
            clear = Alloc(env.Rest);
            clearLen = env.Rest.Length;
            env.Rest = null;
            return 1;
        }

        public static void NetcaPKIMsgFreeEnvelopedData(IntPtr hEnv)
        {
            FreeHandle(hEnv);
        }

        public static IntPtr NetcaPKICryptoNewBase64(int encode, int flag)
        {
            return NewHandle(new Base64Ctx());
        }

        /// <summary>Base64 解码：解出已完整的 4 字符组，余下的留给后续调用</summary>
        public static int NetcaPKICryptoBase64Update(IntPtr hBase64, byte[] data, int len, out IntPtr output, out int outLen)
        {
            output = IntPtr.Zero;
            outLen = 0;
            Base64Ctx ctx = Get<Base64Ctx>(hBase64);
            if (ctx == null || data == null)
            {
                return 0;
            }
            foreach (char ch in Encoding.ASCII.GetString(data, 0, Math.Min(len, data.Length)))
            {
                if (!char.IsWhiteSpace(ch))
                {
                    ctx.Pending.Append(ch);
                }
            }
            int whole = ctx.Pending.Length / 4 * 4;
            string part = ctx.Pending.ToString(0, whole);
            ctx.Pending.Remove(0, whole);
            return Decode(part, out output, out outLen);
        }

        public static int NetcaPKICryptoBase64Final(IntPtr hBase64, out IntPtr output, out int outLen)
        {
            output = IntPtr.Zero;
            outLen = 0;
            Base64Ctx ctx = Get<Base64Ctx>(hBase64);
            if (ctx == null)
            {
                return 0;
            }
            string rest = ctx.Pending.ToString();
            ctx.Pending.Length = 0;
            return Decode(rest, out output, out outLen);
        }

        private static int Decode(string text, out IntPtr output, out int outLen)
        {
            output = IntPtr.Zero;
            outLen = 0;
            try
            {
                byte[] bytes = Convert.FromBase64String(text);
                output = Alloc(bytes);
                outLen = bytes.Length;
                return 1;
            }
            catch (FormatException)
            {
                return 0;
            }
        }

        public static void NetcaPKICryptoFreeBase64(IntPtr hBase64)
        {
            FreeHandle(hBase64);
        }
        #endregion

        #region crypt32 证书存储区
        // CERT_CONTEXT（自然对齐）：dwCertEncodingType、pbCertEncoded、cbCertEncoded、pCertInfo、hCertStore 各占一个指针宽度
        private static readonly int ContextSize = 5 * IntPtr.Size;

        private static WinStore LoadWinStore(string path)
        {
            WinStore store = new WinStore { Path = path, Entries = new List<StoreEntry>() };
            foreach (string line in ReadLines(path))
            {
                string[] f = (line + "\t\t\t\t\t").Split('\t');
                StoreEntry e = new StoreEntry { Der = Convert.FromBase64String(f[0]), FriendlyName = f[1], ProvName = f[2], ContainerName = f[3] };
                uint.TryParse(f[4], out e.ProvType);
                uint.TryParse(f[5], out e.KeySpec);
                store.Entries.Add(e);
            }
            return store;
        }

        private static void SaveWinStore(WinStore store)
        {
            List<string> lines = new List<string>();
            foreach (StoreEntry e in store.Entries)
            {
                lines.Add(string.Join("\t", Convert.ToBase64String(e.Der), e.FriendlyName, e.ProvName, e.ContainerName, e.ProvType.ToString(), e.KeySpec.ToString()));
            }
            WriteLines(store.Path, lines);
        }

        private static IntPtr NewContext(StoreEntry entry, WinStore store, int index)
        {
            Context ctx = new Context { Entry = entry, Store = store, Index = index };
            ctx.Encoded = Alloc(entry.Der);
            // pCertInfo 指向：4 字节长度 + DER，用于比较证书
            ctx.Info = Marshal.AllocHGlobal(4 + entry.Der.Length);
            Marshal.WriteInt32(ctx.Info, entry.Der.Length);
            Marshal.Copy(entry.Der, 0, ctx.Info + 4, entry.Der.Length);
            IntPtr h = NewHandle(ctx, ContextSize);
            Marshal.WriteInt32(h, 0, 1);
            Marshal.WriteIntPtr(h, IntPtr.Size, ctx.Encoded);
            Marshal.WriteInt32(h, 2 * IntPtr.Size, entry.Der.Length);
            Marshal.WriteIntPtr(h, 3 * IntPtr.Size, ctx.Info);
            // hCertStore is left zero, even for contexts that come from a store. A crypt32 context
            // from a store carries that store's handle, so code that reads this field gets no
            // handle here.
            Marshal.WriteIntPtr(h, 4 * IntPtr.Size, IntPtr.Zero);
            return h;
        }

        private static void ReleaseContext(IntPtr h)
        {
            Context ctx = Get<Context>(h);
            if (ctx == null || --ctx.Refs > 0)
            {
                return;
            }
            Marshal.FreeHGlobal(ctx.Encoded);
            Marshal.FreeHGlobal(ctx.Info);
            FreeHandle(h);
        }

        /// <summary>
        /// The provider, encoding type, provider handle and flags are all ignored. The store is
        /// always loaded from a file under USBKEY_DIR, named after para, with a null para taken as
        /// "my". crypt32 acts on each of these arguments, and a read-only flag would not stop
        /// writes here.
        /// </summary>
        public static IntPtr CertOpenStore(int provider, int encType, int hProv, int flags, IntPtr para)
        {
            string name = para == IntPtr.Zero ? "my" : Marshal.PtrToStringUni(para);
            string path = StorePath("windows", name);
            return path == null ? IntPtr.Zero : NewHandle(LoadWinStore(path));
        }

        public static bool CertCloseStore(IntPtr hStore, int flags)
        {
            // This always returns true, even for an unknown handle. With
            // CERT_CLOSE_STORE_CHECK_FLAG, crypt32 returns false while contexts from the store are
            // still open.
            FreeHandle(hStore);
            return true;
        }

        /// <summary>枚举存储区中的证书；传入的前一个上下文被释放</summary>
        public static IntPtr CertEnumCertificatesInStore(IntPtr hStore, IntPtr prev)
        {
            WinStore store = Get<WinStore>(hStore);
            if (store == null)
            {
                return IntPtr.Zero;
            }
            int next = 0;
            Context p = Get<Context>(prev);
            if (p != null)
            {
                int at = store.Entries.IndexOf(p.Entry);
                next = at >= 0 ? at + 1 : p.Index;
                ReleaseContext(prev);
            }
            return next < store.Entries.Count ? NewContext(store.Entries[next], store, next) : IntPtr.Zero;
        }

        public static bool CertFreeCertificateContext(IntPtr ctx)
        {
            ReleaseContext(ctx);
            return true;
        }

        public static IntPtr CertDuplicateCertificateContext(IntPtr ctx)
        {
            Context c = Get<Context>(ctx);
            if (c != null)
            {
                c.Refs++;
            }
            return ctx;
        }

        /// <summary>从所在存储区删除证书并释放上下文</summary>
        public static bool CertDeleteCertificateFromStore(IntPtr ctx)
        {
            Context c = Get<Context>(ctx);
            if (c == null)
            {
                return false;
            }
            bool removed = c.Store != null && c.Store.Entries.Remove(c.Entry);
            if (removed)
            {
                SaveWinStore(c.Store);
            }
            ReleaseContext(ctx);
            return removed;
        }

        public static IntPtr CertCreateCertificateContext(int encType, IntPtr encoded, int len)
        {
            // The bytes are copied without being parsed, and encType is ignored, so any non-empty
            // input gives a context. crypt32 fails on an encoding it cannot decode.
            if (encoded == IntPtr.Zero || len <= 0)
            {
                return IntPtr.Zero;
            }
            byte[] der = new byte[len];
            Marshal.Copy(encoded, der, 0, len);
            return NewContext(new StoreEntry { Der = der }, null, -1);
        }

        /// <summary>比较两个 pCertInfo 所指的证书</summary>
        public static bool CertCompareCertificate(int encType, IntPtr certInfo1, IntPtr certInfo2)
        {
            // crypt32 compares only the issuer and serial number taken from the CERT_INFO
            // structures. Here pCertInfo points to the length-prefixed DER copies written by
            // NewContext, and those are compared whole. Two certificates with the same issuer and
            // serial but other differences therefore count as different here.
            if (certInfo1 == IntPtr.Zero || certInfo2 == IntPtr.Zero)
            {
                return false;
            }
            int len1 = Marshal.ReadInt32(certInfo1), len2 = Marshal.ReadInt32(certInfo2);
            if (len1 != len2)
            {
                return false;
            }
            byte[] a = new byte[len1], b = new byte[len2];
            Marshal.Copy(certInfo1 + 4, a, 0, len1);
            Marshal.Copy(certInfo2 + 4, b, 0, len2);
            return Convert.ToBase64String(a) == Convert.ToBase64String(b);
        }

        /// <summary>设置属性：11 友好名称（CRYPT_DATA_BLOB，UTF-16），2 CSP 信息（CRYPT_KEY_PROV_INFO）</summary>
        public static bool CertSetCertificateContextProperty(IntPtr ctx, int propId, int flags, IntPtr data)
        {
            Context c = Get<Context>(ctx);
            // Flags are ignored, and a null data pointer gives false. In crypt32 a null pvData
            // removes the property.
            if (c == null || data == IntPtr.Zero)
            {
                return false;
            }
            if (propId == 11)
            {
                CRYPT_DATA_BLOB blob = (CRYPT_DATA_BLOB)Marshal.PtrToStructure(data, typeof(CRYPT_DATA_BLOB));
                c.Entry.FriendlyName = Marshal.PtrToStringUni(blob.pbData) ?? "";
            }
            else if (propId == 2)
            {
                CRYPT_KEY_PROV_INFO info = (CRYPT_KEY_PROV_INFO)Marshal.PtrToStructure(data, typeof(CRYPT_KEY_PROV_INFO));
                c.Entry.ContainerName = Marshal.PtrToStringUni(info.pwszContainerName) ?? "";
                c.Entry.ProvName = Marshal.PtrToStringUni(info.pwszProvName) ?? "";
                c.Entry.ProvType = info.ProvType;
                c.Entry.KeySpec = info.KeySpec;
            }
            else
            {
                // Only IDs 11 and 2 can be set here. crypt32 accepts many more property IDs.
                return false;
            }
            if (c.Store != null)
            {
                SaveWinStore(c.Store);
            }
            return true;
        }

        /// <summary>读取属性；data 为 Zero 时只返回所需长度</summary>
        public static bool CertGetCertificateContextProperty(IntPtr ctx, int propId, IntPtr data, ref uint cb)
        {
            Context c = Get<Context>(ctx);
            if (c == null)
            {
                return false;
            }
            byte[] bytes;
            if (propId == 11 && c.Entry.FriendlyName != "")
            {
                bytes = Encoding.Unicode.GetBytes(c.Entry.FriendlyName + "\0");
            }
            else if (propId == 2 && c.Entry.ProvName != "")
            {
                // 结构体后紧跟两个 UTF-16 字符串，结构体中的指针指向它们
                int size = Marshal.SizeOf(typeof(CRYPT_KEY_PROV_INFO));
                byte[] container = Encoding.Unicode.GetBytes(c.Entry.ContainerName + "\0");
                byte[] prov = Encoding.Unicode.GetBytes(c.Entry.ProvName + "\0");
                uint need = (uint)(size + container.Length + prov.Length);
                if (data == IntPtr.Zero || cb < need)
                {
                    cb = need;
                    return data == IntPtr.Zero;
                }
                CRYPT_KEY_PROV_INFO info = new CRYPT_KEY_PROV_INFO
                {
                    pwszContainerName = data + size,
                    pwszProvName = data + size + container.Length,
                    ProvType = c.Entry.ProvType,
                    KeySpec = c.Entry.KeySpec
                };
                Marshal.StructureToPtr(info, data, false);
                Marshal.Copy(container, 0, data + size, container.Length);
                Marshal.Copy(prov, 0, data + size + container.Length, prov.Length);
                cb = need;
                return true;
            }
            else
            {
                // Any other ID gives false here, including hash properties that crypt32 computes
                // on demand. A friendly name or provider info that was never set also gives false.
                return false;
            }
            // When the buffer is too small, the needed size is returned and the result is false.
            // Unlike crypt32, no ERROR_MORE_DATA last error is set, so a caller can only tell this
            // case apart by the changed cb.
            if (data == IntPtr.Zero || cb < bytes.Length)
            {
                cb = (uint)bytes.Length;
                return data == IntPtr.Zero;
            }
            Marshal.Copy(bytes, 0, data, bytes.Length);
            cb = (uint)bytes.Length;
            return true;
        }

        /// <summary>把证书（连同属性）加入存储区；disposition 3 替换已有的同一证书</summary>
        public static bool CertAddCertificateContextToStore(IntPtr hStore, IntPtr ctx, int disposition, out IntPtr stored)
        {
            // The disposition is ignored, and every call acts like 3: an entry with the same DER
            // is replaced, properties included. crypt32 with 1 fails on an existing certificate,
            // and with 2 keeps the existing one. A new context is always returned through stored,
            // and the caller has to release it.
            stored = IntPtr.Zero;
            WinStore store = Get<WinStore>(hStore);
            Context c = Get<Context>(ctx);
            if (store == null || c == null)
            {
                return false;
            }
            StoreEntry entry = new StoreEntry
            {
                Der = c.Entry.Der, FriendlyName = c.Entry.FriendlyName, ProvName = c.Entry.ProvName,
                ContainerName = c.Entry.ContainerName, ProvType = c.Entry.ProvType, KeySpec = c.Entry.KeySpec
            };
            string b64 = Convert.ToBase64String(entry.Der);
            int at = store.Entries.FindIndex(e => Convert.ToBase64String(e.Der) == b64);
            if (at >= 0)
            {
                store.Entries[at] = entry;
            }
            else
            {
                store.Entries.Add(entry);
                at = store.Entries.Count - 1;
            }
            SaveWinStore(store);
            stored = NewContext(entry, store, at);
            return true;
        }
        #endregion
    }
}
