namespace ValviRa.Windows.MainForm.NORVOBEXServiceReference
{
    /// <summary>
    /// 执照服务的 WCF 客户端代理（终结点配置见程序的 app.config）
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ServiceSoapClient : System.ServiceModel.ClientBase<ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap>, ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap
    {
        #region 构造
        /// <summary>
        /// 按配置文件中的终结点名称创建代理
        /// </summary>
        public ServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }
        #endregion

        #region 更新执照和副本
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.UpdateJGDM(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMRequest request)
        {
            return base.Channel.UpdateJGDM(request);
        }

        /// <summary>
        /// 更新组织机构代码副本，返回封好的副本或服务的提示文字
        /// </summary>
        public string UpdateJGDM(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UserInfo userInfo, ValviRa.Windows.MainForm.NORVOBEXServiceReference.DataCert dataCert)
        {
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMRequest inValue = new ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMRequest();
            inValue.Body = new ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMRequestBody();
            inValue.Body.userInfo = userInfo;
            inValue.Body.dataCert = dataCert;
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMResponse retVal = ((ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap)(this)).UpdateJGDM(inValue);
            return retVal.Body.UpdateJGDMResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.UpdateGSXX(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXRequest request)
        {
            return base.Channel.UpdateGSXX(request);
        }

        /// <summary>
        /// 更新营业执照，返回封好的执照或服务的提示文字
        /// </summary>
        public string UpdateGSXX(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UserInfo userInfo, ValviRa.Windows.MainForm.NORVOBEXServiceReference.DataCert dataCert)
        {
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXRequest inValue = new ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXRequest();
            inValue.Body = new ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXRequestBody();
            inValue.Body.userInfo = userInfo;
            inValue.Body.dataCert = dataCert;
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXResponse retVal = ((ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap)(this)).UpdateGSXX(inValue);
            return retVal.Body.UpdateGSXXResult;
        }
        #endregion

        #region 契约中的其他操作
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestJGDMResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.LatestJGDM(ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestJGDMRequest request)
        {
            return base.Channel.LatestJGDM(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestGsxxResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.LatestGsxx(ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestGsxxRequest request)
        {
            return base.Channel.LatestGsxx(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.ODCFZLBResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.ODCFZLB(ValviRa.Windows.MainForm.NORVOBEXServiceReference.ODCFZLBRequest request)
        {
            return base.Channel.ODCFZLB(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.GetNORVOBEXInfoResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.GetNORVOBEXInfo(ValviRa.Windows.MainForm.NORVOBEXServiceReference.GetNORVOBEXInfoRequest request)
        {
            return base.Channel.GetNORVOBEXInfo(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.AddUserRecordResponse ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoap.AddUserRecord(ValviRa.Windows.MainForm.NORVOBEXServiceReference.AddUserRecordRequest request)
        {
            return base.Channel.AddUserRecord(request);
        }
        #endregion
    }
}
