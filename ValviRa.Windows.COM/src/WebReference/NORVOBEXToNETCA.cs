using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using ValviRa.Windows.COM.NETCA.RegCACerts;
namespace ValviRa.Windows.COM.WebReference
{
    #region 异步调用完成委托
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetNORVOBEXInfoCompletedEventHandler(object sender, GetNORVOBEXInfoCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void LatestGsxxCompletedEventHandler(object sender, LatestGsxxCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void LatestJGDMCompletedEventHandler(object sender, LatestJGDMCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]

    public delegate void ODCFZLBCompletedEventHandler(object sender, ODCFZLBCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void UpdateGSXXCompletedEventHandler(object sender, UpdateGSXXCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void UpdateJGDMCompletedEventHandler(object sender, UpdateJGDMCompletedEventArgs e);
 
    #endregion
}
