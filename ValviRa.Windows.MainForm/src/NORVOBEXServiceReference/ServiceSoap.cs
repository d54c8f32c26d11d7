namespace ValviRa.Windows.MainForm.NORVOBEXServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="NORVOBEXServiceReference.ServiceSoap")]
    public interface ServiceSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateJGDM", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMResponse UpdateJGDM(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateJGDMRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LatestJGDM", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestJGDMResponse LatestJGDM(ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestJGDMRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LatestGsxx", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestGsxxResponse LatestGsxx(ValviRa.Windows.MainForm.NORVOBEXServiceReference.LatestGsxxRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ODCFZLB", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.ODCFZLBResponse ODCFZLB(ValviRa.Windows.MainForm.NORVOBEXServiceReference.ODCFZLBRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNORVOBEXInfo", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.GetNORVOBEXInfoResponse GetNORVOBEXInfo(ValviRa.Windows.MainForm.NORVOBEXServiceReference.GetNORVOBEXInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateGSXX", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXResponse UpdateGSXX(ValviRa.Windows.MainForm.NORVOBEXServiceReference.UpdateGSXXRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddUserRecord", ReplyAction="*")]
        ValviRa.Windows.MainForm.NORVOBEXServiceReference.AddUserRecordResponse AddUserRecord(ValviRa.Windows.MainForm.NORVOBEXServiceReference.AddUserRecordRequest request);
    }
}
