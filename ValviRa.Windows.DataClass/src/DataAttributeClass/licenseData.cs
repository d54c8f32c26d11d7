/*
 * Carries one business licence record as string properties, each a plain pass-through to its own
 * private field. Everything, including capital amounts, dates and status codes, is kept as text
 * with no parsing, so format checks and conversions fall to whoever fills or reads an instance.
 * Fields start as null except _ztyczt, which starts as "-1"; code that tests for an unset value
 * has to treat that field differently from the rest. There are no methods, so properties may be
 * set in any order.
 */
namespace ValviRa.Windows.DataClass.DataAttributeClass
{
    /// <summary>
    /// 营业执照内容实体
    /// </summary>
    public class licenseData
    {
        #region Fields

               /// <summary>
               /// _entRegNO and _usci are separate identifiers; setting one never fills the other,
               /// and neither is checked for format or length.
               /// </summary>
               private string _entRegNO;

        /// <summary>
        /// 注册号
        /// </summary>
        public string EntRegNO
        {
            get { return _entRegNO; }
            set { _entRegNO = value; }
        }

        private string _entName;

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EntName
        {
            get { return _entName; }
            set { _entName = value; }
        }

        /// <summary>
        /// _address backs the property Addr, whose name differs from the field's; AddrOfHeadOffice
        /// further down is a separate field.
        /// </summary>
        private string _address;

        /// <summary>
        /// 企业地址
        /// </summary>
        public string Addr
        {
            get { return _address; }
            set { _address = value; }
        }

        private string _leRepName;

        /// <summary>
        /// 代表人名
        /// </summary>
        public string LeRepName
        {
            get { return _leRepName; }
            set { _leRepName = value; }
        }

        private string _leRepId;

        /// <summary>
        /// 证件号
        /// </summary>
        public string LeRepID
        {
            get { return _leRepId; }
            set { _leRepId = value; }
        }

        /// <summary>
        /// _regCap and _paiclupCap are both amounts kept as text, so comparing them needs parsing
        /// first; as strings, "900" sorts after "1000" because '9' is greater than '1'.
        /// </summary>
        private string _regCap;

        /// <summary>
        /// 注册资金
        /// </summary>
        public string RegCap
        {
            get { return _regCap; }
            set { _regCap = value; }
        }

        private string _paiclupCap;

        /// <summary>
        /// 实收资金
        /// </summary>
        public string PaiclupCap
        {
            get { return _paiclupCap; }
            set { _paiclupCap = value; }
        }

        /// <summary>
        /// _currencyCode is stored once and applies to neither amount in any way the class
        /// enforces.
        /// </summary>
        private string _currencyCode;

        /// <summary>
        /// 币种
        /// </summary>
        public string CurrencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }

        /// <summary>
        /// _entTypeCode2 and _entTypeCode are two levels held in separate fields; nothing checks
        /// that the second belongs under the first.
        /// </summary>
        private string _entTypeCode2;

        /// <summary>
        /// 企业类型一级代码
        /// </summary>
        public string EntTypeCode2
        {
            get { return _entTypeCode2; }
            set { _entTypeCode2 = value; }
        }

        private string _entTypeCode;

        /// <summary>
        /// 企业类型二级代码
        /// </summary>
        public string EntTypeCode
        {
            get { return _entTypeCode; }
            set { _entTypeCode = value; }
        }

        private string _compFormCode;

        /// <summary>
        /// 组成方式
        /// </summary>
        public string CompFormCode
        {
            get { return _compFormCode; }
            set { _compFormCode = value; }
        }

        private string _entTypeExt;

        /// <summary>
        /// 企业类型扩展
        /// </summary>
        public string EntTypeExt
        {
            get { return _entTypeExt; }
            set { _entTypeExt = value; }
        }

        private string _cBuItem;

        /// <summary>
        /// 经营范围
        /// </summary>
        public string CBuItem
        {
            get { return _cBuItem; }
            set { _cBuItem = value; }
        }

        /// <summary>
        /// _opFromDate and _opToDate are free-text dates; nothing checks that the start comes
        /// before the end, and either may be null or empty.
        /// </summary>
        private string _opFromDate;

        /// <summary>
        /// 经营期限起日
        /// </summary>
        public string OpFromDate
        {
            get { return _opFromDate; }
            set { _opFromDate = value; }
        }

        private string _opToDate;

        /// <summary>
        /// 经营期至日
        /// </summary>
        public string OpToDate
        {
            get { return _opToDate; }
            set { _opToDate = value; }
        }

        private string _estDate;

        /// <summary>
        /// 注册日期
        /// </summary>
        public string EstDate
        {
            get { return _estDate; }
            set { _estDate = value; }
        }

        private string _regOrgCode;

        /// <summary>
        /// 行政编码
        /// </summary>
        public string RegOrgCode
        {
            get { return _regOrgCode; }
            set { _regOrgCode = value; }
        }

        private string _authDate;

        /// <summary>
        /// 发照日期
        /// </summary>
        public string AuthDate
        {
            get { return _authDate; }
            set { _authDate = value; }
        }

        /// <summary>
        /// _authDate and _licExpDate follow the same free-text rule, so any expiry check must be
        /// worked out by the reader after parsing.
        /// </summary>
        private string _licExpDate;

        /// <summary>
        /// 发照截止日
        /// </summary>
        public string LicExpDate
        {
            get { return _licExpDate; }
            set { _licExpDate = value; }
        }

        private string _bizMethod;

        /// <summary>
        /// 发照机构
        /// </summary>
        public string BizMethod
        {
            get { return _bizMethod; }
            set { _bizMethod = value; }
        }

        private string _entStatusCode;

        /// <summary>
        /// 企业状态
        /// </summary>
        public string EntStatusCode
        {
            get { return _entStatusCode; }
            set { _entStatusCode = value; }
        }

        private string _parentEnt;

        /// <summary>
        /// 企业等级
        /// </summary>
        public string ParentEnt
        {
            get { return _parentEnt; }
            set { _parentEnt = value; }
        }

        private string _addrOfHeadOffice;

        /// <summary>
        /// 总公司地址
        /// </summary>
        public string AddrOfHeadOffice
        {
            get { return _addrOfHeadOffice; }
            set { _addrOfHeadOffice = value; }
        }

        private string _annualCheckup;

        /// <summary>
        /// 是否有年检标识
        /// </summary>
        public string AnnualCheckup
        {
            get { return _annualCheckup; }
            set { _annualCheckup = value; }
        }

        /// <summary>
        /// _signatureValue is stored as given; the class neither verifies it nor ties it to the
        /// other fields, so changing any field leaves it untouched.
        /// </summary>
        private string _signatureValue;

        /// <summary>
        /// 营业执照签名信息
        /// </summary>
        public string SignatureValue
        {
            get { return _signatureValue; }
            set { _signatureValue = value; }
        }

        private string _usci;

        /// <summary>
        /// 统一信用代码证号
        /// </summary>
        public string USCI
        {
            get { return _usci; }
            set { _usci = value; }
        }


        /// <summary>
        /// _barcodesinfo is opaque text to this class and passes through unchanged.
        /// </summary>
        private string _barcodesinfo;
      /// <summary>
      /// BARCODESINFO
      /// </summary>
        public string BARCODESINFO
        {
            get { return _barcodesinfo; }
            set { _barcodesinfo = value; }
        }

        private string _ztnbrq;
      /// <summary>
      /// 股东备案日期
      /// ZTNBRQ
      /// </summary>
        public string ZTNBRQ
        {
            get { return _ztnbrq; }
            set { _ztnbrq = value; }
        }

        /// <summary>
        /// _ztnbztdm and _ztyczt are status values kept as text; their allowed values are not
        /// checked here.
        /// </summary>
        private string _ztnbztdm;

      /// <summary>
        /// 股东备案状态
        /// </summary>
        public string ZTNBZTDM
        {
            get { return _ztnbztdm; }
            set { _ztnbztdm = value; }
        }

        /// <summary>
        /// _ztnbrq and _ztycrq are also free-text dates, independent of the status fields they sit
        /// beside.
        /// </summary>
        private string _ztycrq;
        /// <summary>
        /// 股东异常状态日期
        /// ZTYCRQ
        /// </summary>
        public string ZTYCRQ
        {
            get { return _ztycrq; }
            set { _ztycrq = value; }
        }

        /// <summary>
        /// This is the only field in the class with an initializer: a new instance reads "-1" here,
        /// not null, and setting ZTYCZT to null afterwards replaces it with null.
        /// </summary>
        private string _ztyczt="-1";//股东异常状态标识

       /// <summary>
        /// 股东异常标识
        /// ZTYCZT
        /// </summary>
        public string ZTYCZT
        {
            get { return _ztyczt; }
            set { _ztyczt = value; }
        }

        /// <summary>
        /// _zzqfrq is a separate date from _authDate; setting one does not update the other.
        /// </summary>
        private string _zzqfrq;
        /// <summary>
        /// 执照签发日期
        /// ZZQFRQ
        /// </summary>
        public string ZZQFRQ
        {
            get { return _zzqfrq; }
            set { _zzqfrq = value; }
        }

        #endregion

    }
}
