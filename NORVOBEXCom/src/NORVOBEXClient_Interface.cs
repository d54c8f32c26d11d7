using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace NORVOBEXCom
{
    #region 网页调用接口

    /// <summary>
    /// 网页脚本调用 NORVOBEXClient_COM 的双重接口
    /// </summary>
    [ComVisible(true)]
    [Guid("F990B014-5694-41EF-892C-28AF66EFA5AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface NORVOBEXClient_Interface
    {
        /// <summary>检测插入的 Key 的厂商（NETCA、GDCA、SZCA），无 Key 返回 null</summary>
        [DispId(1)]
        string GetNORVOBEXType();

        /// <summary>把 Key 中的证书导入证书存储</summary>
        [DispId(2)]
        int AddCertToIEStore();

        /// <summary>从证书存储删除 Key 中的证书</summary>
        [DispId(3)]
        int RemoveCertFromIEStore();

        /// <summary>检查 Key 状态</summary>
        [DispId(4)]
        int checkCA();

        /// <summary>获取营业执照数据</summary>
        [DispId(5)]
        string GetBLCode();

        /// <summary>获取营业执照签名值</summary>
        [DispId(6)]
        string GetBLCode_SignData();

        /// <summary>获取营业执照原文值</summary>
        [DispId(7)]
        string GetBLCode_NatureData();

        /// <summary>获取组织机构代码数据</summary>
        [DispId(8)]
        string GetCCCode();

        /// <summary>获取组织机构代码签名值</summary>
        [DispId(9)]
        string GetCCCode_SignData();

        /// <summary>获取组织机构代码原文值</summary>
        [DispId(10)]
        string GetCCCode_NatureData();

        /// <summary>获取 Key 中的证书</summary>
        [DispId(11)]
        string[] GetCerts();

        /// <summary>显示加密证书详细信息</summary>
        [DispId(12)]
        void GetEncryptCertDetailInfor();

        /// <summary>显示签名证书详细信息</summary>
        [DispId(13)]
        void GetSignCertDetailInfor();

        /// <summary>修改 Key 的 PIN 码</summary>
        [DispId(14)]
        void ChangePin();

        /// <summary>获取营业执照副本图片</summary>
        [DispId(15)]
        Image getLicImageCopy();

        /// <summary>获取营业执照副本图片的 Base64</summary>
        [DispId(16)]
        string getLicByteCopy();

        /// <summary>获取组织机构代码证副本图片</summary>
        [DispId(17)]
        Image getCodeImageCopy();

        /// <summary>获取组织机构代码证副本图片的 Base64</summary>
        [DispId(18)]
        string getCodeByteCopy();
    }

    /// <summary>
    /// NORVOBEXClient_COM 的事件接口（该类不触发事件）
    /// </summary>
    [ComVisible(true)]
    [Guid("C0F8E932-68D3-4BD0-99C0-AAAA4D46A27C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface NORVOBEXClient_Events
    {
    }

    #endregion
}
