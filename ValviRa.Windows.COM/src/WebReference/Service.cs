using System;
using System.ComponentModel;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace ValviRa.Windows.COM.WebReference
{
    #region 执照服务代理
    /// <summary>
    /// 执照服务（http://tempuri.org/）的 SOAP 1.1 代理。地址取程序配置 appSettings 中的 NORVOBEXServiceUrl，
    /// 没有配置时为本机地址。
    /// 请求元素：UpdateGSXX / UpdateJGDM，子元素 userInfo（UserName、Password、CALX）和 dataCert（EncrytCert、SignData、NatureData）；
    /// 应答元素：UpdateGSXXResponse / UpdateJGDMResponse，子元素 UpdateGSXXResult / UpdateJGDMResult。
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class Service : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>配置中服务地址的键</summary>
        public const string UrlKey = "NORVOBEXServiceUrl";

        /// <summary>没有配置时的服务地址</summary>
        public const string DefaultUrl = "http://127.0.0.1:8090/Service.asmx";

        public Service()
        {
            string url = null;
            try
            {
                url = ConfigurationManager.AppSettings[UrlKey];
            }
            catch (ConfigurationErrorsException)
            {
            }
            this.Url = string.IsNullOrEmpty(url) ? DefaultUrl : url;
        }

        /// <summary>更新营业执照</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateGSXX", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateGSXX(UserInfo userInfo, DataCert dataCert)
        {
            object[] results = this.Invoke("UpdateGSXX", new object[] { userInfo, dataCert });
            return (string)results[0];
        }

        /// <summary>更新组织机构代码副本</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateJGDM", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateJGDM(UserInfo userInfo, DataCert dataCert)
        {
            object[] results = this.Invoke("UpdateJGDM", new object[] { userInfo, dataCert });
            return (string)results[0];
        }
    }
    #endregion

    #region 数据类
    /// <summary>
    /// 调用者信息
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class UserInfo
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CALX { get; set; }
    }

    /// <summary>
    /// 证书数据：加密证书、签名数据、原文数据
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class DataCert
    {
        public string EncrytCert { get; set; }
        public string SignData { get; set; }
        public string NatureData { get; set; }
    }
    #endregion

    #region 异步调用完成参数
    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class GetNORVOBEXInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal GetNORVOBEXInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class LatestGsxxCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal LatestGsxxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class LatestJGDMCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal LatestJGDMCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class ODCFZLBCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal ODCFZLBCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class UpdateGSXXCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal UpdateGSXXCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    /// <summary>异步调用完成参数，Result 为服务返回的文本</summary>
    public partial class UpdateJGDMCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;
        internal UpdateJGDMCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }
    #endregion
}
