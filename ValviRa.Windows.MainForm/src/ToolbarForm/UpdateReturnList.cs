/*
 * Turns integer status codes returned by three separate certificate-update schemes into Chinese
 * user-facing messages, one static lookup per scheme. The methods share no state and need no call
 * order. Codes from different schemes overlap in value but not in meaning, so the caller must
 * choose the method that matches the component that produced the code.
 */
namespace ValviRa.Windows.MainForm.ToolbarForm
{
    /// <summary>
    /// Holds only static lookups. Each one is a pure switch with no side effects, so it can be
    /// called from any thread.
    /// </summary>
    class UpdateReturnList
    {
        /// <summary>
        /// Codes run from 0 to 14, with 0 meaning success. For example,
        /// GetUpdateStatusString_SZCA(2) returns the message asking the user to keep only one USB
        /// key inserted.
        /// </summary>
        public static string GetUpdateStatusString_SZCA(int status)
        {
            switch (status)
            {
                // Not every listed code is a failure. Code 9 reports that the certificate is
                // already current, so callers cannot treat any non-zero value as an error without
                // checking.
                case 0:
                    return "数字证书更新成功！";
                case 1:
                    return "没有发现USBKEY！";
                case 2:
                    return "发现有多个USBKEY，请只保留一个USBKEY！";
                case 3:
                    return "获取证书所属项目失败！";
                case 4:
                    return "生成申请更新的XML失败！";
                case 5:
                    return "无法找到更新服务器的签名证书！";
                case 6:
                    return "更新数据签名失败！";
                case 7:
                    return "连接证书更新服务器失败！";
                case 8:
                    return "数字证书安装失败！";
                case 9:
                    return "数字证书已是最新，不需要更新！";
                case 10:
                    return "解析更新服务器返回的XML数据失败！";
                case 11:
                    return "未找到驱动！";
                case 12:
                    return "未知错误！";
                case 13:
                    return "未检测到PIN码输入！";
                case 14:
                    return "输入的PIN码不正确！";
                // Negative values and values above 14 land here. The text differs from case 12, so
                // the two unknown-error paths can still be told apart in what the user sees.
                default:
                    return "未知错误,证书更新失败！";
            }
        }
        /// <summary>
        /// Codes fall into three bands: 20001–20012, 20101–20103 and 20201–20217. Passing 0, which
        /// is success in the _SZCA scheme, returns the generic failure text here.
        /// </summary>
        public static string GetUpdateStatusString_GDCA(int status)
        {
            switch(status)
            {
                // 20001 is success and 20002 means no update was needed. Both report an outcome
                // rather than an error.
                case 20001:
                    return "数字证书更新成功！";
                case 20002:
                    return "不需要更新！";
                case 20003:
                    return "证书需要更新！";
                case 20004:
                    return "已经有更新程序运行！";
                case 20005:
                    return "证书正在更新请稍候！";
                case 20006:
                    return "key内没有证书！";
                case 20007:
                    return "中间件没有安装成功！";
                case 20008:
                    return "下载数字证书失败！";
                case 20009:
                    return "输入密码为空！";
                case 20010:
                    return "输入密码错误！";     
                case 20011:
                    return "信任服务号不一样！";
                case 20012:
                    return "更新失败！";
                // This band reports failures in submitting the update request, receiving the
                // result or parsing it.
                case 20101:
                    return "提交证书更新申请失败！";
                case 20102:
                    return "接收申请结果失败！";
                case 20103:
                    return "解析申请结果失败！";
                // This band covers user exit, key presence or lock state, key-matching checks, and
                // per-step delete and write failures on the key.
                case 20201:
                    return "用户主动退出更新！";
                case 20202:
                    return "没有插key！";
                case 20203:
                    return "key已锁！";
                case 20204:
                    return "签名证书公钥与key不匹配！";
                case 20205:
                    return "加密证书公钥与key不匹配！";
                case 20206:
                    return "密钥对数字信封与key不匹配！";    
                case 20207:
                    return "删除加密证书SN失败！";
                case 20208:
                    return "删除加密证书失败！";
                case 20209:
                    return "删除签名证书SN失败！";
                case 20210:
                    return "删除签名证书失败！";
                case 20211:
                    return "删除加密密钥失败！";
                case 20212:
                    return "写入加密密钥失败！";
                case 20213:
                    return "写入CA证书失败！";
                case 20214:
                    return "写入签名证书失败！";
                case 20215:
                    return "写入签名证书SN失败！";
                case 20216:
                    return "写入加密证书失败！";
                case 20217:
                    return "写入加密证书SN失败！";
                // Gaps inside or between the bands, such as 20013 or 20100, fall through to the
                // generic failure text.
                default:
                    return "未知错误,证书更新失败！";
            }
        }
        /// <summary>
        /// Only negative codes from -1 to -18 are mapped here. Zero and every positive value reach
        /// the default.
        /// </summary>
        public static string GetUpdateStatusString_BJCA(int status)
        {
            switch (status)
            {
                // Codes -12 and -18 both report a wrong password with different wording, so
                // callers that compare message text should expect either one.
                case -1:
                    return "参数错误！";
                case -2:
                    return "未找到介质！";
                case -3:
                    return "未找到代码证副本信息！";
                case -4:
                    return "未找到营业执照信息！";
                case -5:
                    return "未找到对应的用户证书！";
                case -6:
                    return "更新证书失败！";
                case -7:
                    return "写入数据时发生错误！";
                case -8:
                    return "读取数据时发生错误！";
                case -9:
                    return "读取证书时发生错误！";
                case -10:
                    return "解析证书信息时发生错误！";
                case -11:
                    return "解析证书扩展信息时发生错误！";
                case -12:
                    return "密码错误！";
                case -13:
                    return "修改用户证书密码时发生错误！";
                case -14:
                    return "生成新密钥对时发生错误！";
                case -15:
                    return "连接CA服务系统发生错误！";
                case -16:
                    return "证书待签发！";
                case -17:
                    return "导入证书时发生错误！";
                case -18:
                    return "用户密码错误！";
                // A zero or positive result, which this switch has no case for, also produces the
                // failure text.
                default:
                    return "未知错误,证书更新失败！";
            }
        }
    }
}
