/*
 * Records one user action event: the machine and network identity, the organization, the action
 * name, when it happened and a remark, each as a property over its own private field. The
 * [Serializable] attribute lets runtime serializers write every private field, including the
 * nullable time.
 */
using System;

namespace ValviRa.Windows.DataClass.DataAttributeClass
{
    /// <summary>
    /// 用户登陆记录表
    /// </summary>
    [Serializable]
    public class myWinUserRecordData
    {
        /// <summary>
        /// _usermac and _userIp are kept as text with no format check, so the same address written
        /// in different casing or notation counts as different.
        /// </summary>
        private string _usermac;

        /// <summary>
        /// 用户mac地址
        /// </summary>
        public string UserMAC
        {
            get { return _usermac; }
            set { _usermac = value; }
        }

        private string _userIp;

        /// <summary>
        /// 登陆用户ip地址
        /// </summary>
        public string UserIp
        {
            get { return _userIp; }
            set { _userIp = value; }
        }

        private string _orgcode;

        /// <summary>
        /// 用户登陆的机构代码
        /// </summary>
        public string OrgCode
        {
            get { return _orgcode; }
            set { _orgcode = value; }
        }

        private string _usci;

        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public string USCI
        {
            get { return _usci; }
            set { _usci = value; }
        }

        private string _orgname;

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName
        {
            get { return _orgname; }
            set { _orgname = value; }
        }


        private string _actionname;

        /// <summary>
        /// 动作名称
        /// </summary>
        public string ActionName
        {
            get { return _actionname; }
            set { _actionname = value; }
        }
        
        /// <summary>
        /// ActionTime is the only non-string value and starts as null; readers should test HasValue
        /// before Value, which throws when no time was set.
        /// </summary>
        private DateTime? _actiontime = null;

        /// <summary>
        /// 动作时间
        /// </summary>
        public DateTime? ActionTime
        {
            get { return _actiontime; }
            set { _actiontime = value; }
        }




        private string _remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

    }
}
