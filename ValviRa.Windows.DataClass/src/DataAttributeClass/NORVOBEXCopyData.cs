/*
 * Holds one organization record as a flat set of string fields, each exposed by a get/set property
 * that reads and writes its own backing field with no check, trimming or conversion. Codes, names,
 * dates, counts and amounts pass through exactly as supplied, and any field never assigned reads
 * back as null. Each code field and its matching name field are stored apart, so code that fills
 * one must fill the other to keep them in step. With no constructor, methods or shared state,
 * properties may be set in any order.
 */
namespace ValviRa.Windows.DataClass.DataAttributeClass
{
  /// <summary>
  /// Only the implicit parameterless constructor exists, so a new instance starts with every field
  /// null until its properties are set; unlike myWinUserRecordData it carries no [Serializable]
  /// attribute.
  /// </summary>
  public  class NORVOBEXCopyData
    {
        #region Fields
              /// <summary>
              /// No field here has an initializer, so each starts as null; code reading a property
              /// that the filler skipped must allow for null rather than an empty string.
              /// </summary>
              private string _jgdm;// 机构代码
             private string _jgmc;// 机构名称
              private string _jgdz;// 机构地址
             /// <summary>
             /// _jglxdm and _jglx are a code/name pair held in separate fields; setting JGLXDM
             /// leaves JGLX as it was, so a changed code can sit beside a stale name unless both
             /// are set together.
             /// </summary>
             private string _jglxdm;// 机构类型代码
              private string _jglx;
              private string _bfdwmc;// 颁发单位名称
              private string _bfdwdm;// 颁发单位代码
              /// <summary>
              /// _bzrq and _zfrq hold dates as plain strings with no format enforced. Ordering them
              /// by string comparison is right only for fixed-width, year-first text: "2020-9-1"
              /// sorts after "2020-10-1" because '9' is greater than '1'.
              /// </summary>
              private string _bzrq;// 颁发日期
              private string _zfrq;// 终止日期
              /// <summary>
              /// _fddbr, _zjlx, _zjlxdm and _fddbrId describe one person as four independent
              /// strings; _fddbrId is read and written through the property FDDBRID.
              /// </summary>
              private string _fddbr;
              private string _zjlx;
              private string _zjlxdm;
              private string _fddbrId;
              /// <summary>
              /// _jjlxdm/_jjlx and _jjhydm/_jjhy follow the same code/name pattern and share
              /// nothing with the _n_ fields further down, so setting JJLXDM does not fill
              /// N_JJLXDM, nor the reverse.
              /// </summary>
              private string _jjlxdm;
              private string _jjlx;
              private string _jjhydm;// 经济行业代码
              private string _jjhy;
              private string _jyfw;
              /// <summary>
              /// _zgrs is a count kept as text, so any string is accepted; code that parses it must
              /// handle null, empty and non-digit values, and "012" and "12" stay distinct here.
              /// </summary>
              private string _zgrs;
              private string _zgdm;
              private string _zgmc;
              /// <summary>
              /// _zczj is an amount kept as text with no unit or currency of its own; the currency
              /// lives in _hbzldm and _hbzl, so reading the amount alone loses that context.
              /// </summary>
              private string _zczj;
              private string _hbzldm;// 货币种类代码
              private string _hbzl;// 货币种类
              /// <summary>
              /// _xzqh and _xzqhmc are another code/name pair with no lookup between them.
              /// </summary>
              private string _xzqh;// 行政区划
              private string _xzqhmc;// 行政区划名称
              private string _yzbm;// 邮政编码
              private string _dhhm;
              /// <summary>
              /// _pzjgdm, _pzjgmc and _pzwh are three independent strings; nothing ties _pzwh to
              /// the other two beyond being set on the same instance.
              /// </summary>
              private string _pzjgdm;
              private string _pzjgmc;
              private string _pzwh;
              private string _wftzgbdm;// 外方投资国别代码
              private string _wftzgb;// 外方投资国别
              /// <summary>
              /// _zycp1 to _zycp3 are three fixed slots rather than a collection; holding a fourth
              /// value needs a new field and property, and unused slots stay null.
              /// </summary>
              private string _zycp1;
              private string _zycp2;
              private string _zycp3;
              /// <summary>
              /// _njrq and _njqx, like every date-like field here, are free text; nothing checks
              /// that one comes before the other.
              /// </summary>
              private string _njrq;
         private string _njqx;
        
              private string _zzrq;// 换证日期
              /// <summary>
              /// The _n_ fields form a second code/name group parallel to _jjlxdm/_jjlx and
              /// _jjhydm/_jjhy, and are reached only through the N_ prefixed properties.
              /// </summary>
              private string _n_jjlxdm;// 拟办经济性质代码
              private string _n_jjlx;// 拟办经济性质
              private string _n_jjhydm;// 拟办经济行业代码
              private string _n_jjhy;
              private string _zcrq;// 正常换证日期
              private string _jyqx;
              /// <summary>
              /// _usci and _zslsh are identifiers kept as given, with no length, checksum or
              /// uniqueness check, so duplicates across instances pass unnoticed.
              /// </summary>
              private string _usci;// 社会信用代码
              private string _zslsh;// 证书流水号
        
        #endregion

                /// <summary>
        /// 颁发单位代码
        /// </summary>
        public string BFDWDM
        {
            // Every property below follows this shape: set stores the given reference and get
            // returns it, so null, empty or whitespace values read back exactly as written.
            get { return _bfdwdm; }
            set { _bfdwdm = value; }
        }
        /// <summary>
        /// 颁发单位名称
        /// </summary>
        public string BFDWMC
        {
            get { return _bfdwmc; }
            set { _bfdwmc = value; }
        }
        /// <summary>
        /// 币种代码
        /// HBZLDM
        /// </summary>
        public string HBZLDM
        {
            get { return _hbzldm; }
            set { _hbzldm = value; }
        }
        /// <summary>
        /// 币种
        /// HBZL
        /// </summary>
        public string HBZL
        {
            get { return _hbzl; }
            set { _hbzl = value; }
        }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string DHHM
        {
            get { return _dhhm; }
            set { _dhhm = value; }
        }
        /// <summary>
        /// 法定代表人姓名
        /// FDDBR
        /// </summary>
        public string FDDBR
        {
            get { return _fddbr; }
            set { _fddbr = value; }
        }
        /// <summary>
        /// 法定代表证件类型
        /// FDDBRZJLX
        /// </summary>
        public string ZJLX
        {
            get { return _zjlx; }
            set { _zjlx = value; }
        }
        /// <summary>
        /// 法定代表证件类型代码
        /// FDDBRZJLXDM
        /// </summary>
        public string ZJLXDM
        {
            get { return _zjlxdm; }
            set { _zjlxdm = value; }
        }

        /// <summary>
        /// 法定代表人证件号码
        /// FDDBRZJHM
        /// </summary>
        public string FDDBRID
        {
            // The backing field here is _fddbrId, the one field whose case does not match its
            // property's lowercased name; a case-sensitive search for _fddbrid finds nothing.
            get { return _fddbrId; }
            set { _fddbrId = value; }
        }

        /// <summary>
        /// 机构代码
        /// JGDM
        /// </summary>
        public string JGDM
        {
            get { return _jgdm; }
            set { _jgdm = value; }
        }

        /// <summary>
        /// 机构地址
        /// JGDZ
        /// </summary>
        public string JGDZ
        {
            get { return _jgdz; }
            set { _jgdz = value; }
        }

        /// <summary>
        /// 机构类型
        /// JGLX
        /// </summary>
        public string JGLX
        {
            get { return _jglx; }
            set { _jglx = value; }
        }

        /// <summary>
        /// 机构类型
        /// JGLXDM
        /// </summary>
        public string JGLXDM
        {
            get { return _jglxdm; }
            set { _jglxdm = value; }
        }

        /// <summary>
        /// 机构名称
        /// JGMC
        /// </summary>
        public string JGMC
        {
            get { return _jgmc; }
            set { _jgmc = value; }
        }

        /// <summary>
        /// 机构性质
        /// JJLX
        /// </summary>
        public string JJLX
        {
            get { return _jjlx; }
            set { _jjlx = value; }
        }

        /// <summary>
        /// 机构性质代码
        /// JJLXDM
        /// </summary>
        public string JJLXDM
        {
            get { return _jjlxdm; }
            set { _jjlxdm = value; }
        }

        /// <summary>
        /// 行业类型
        /// JJHY
        /// </summary>
        public string JJHY
        {
            get { return _jjhy; }
            set { _jjhy = value; }
        }

        /// <summary>
        /// 行业类型代码
        /// JJHYDM
        /// </summary>
        public string JJHYDM
        {
            get { return _jjhydm; }
            set { _jjhydm = value; }
        }

        /// <summary>
        /// 经营范围
        /// JYFW
        /// </summary>
        public string JYFW
        {
            get { return _jyfw; }
            set { _jyfw = value; }
        }

        /// <summary>
        /// 职工人数
        /// ZGRS
        /// </summary>
        public string ZGRS
        {
            get { return _zgrs; }
            set { _zgrs = value; }
        }

        /// <summary>
        /// 最高学历
        /// ZGMC
        /// </summary>
        public string ZGMC
        {
            get { return _zgmc; }
            set { _zgmc = value; }
        }

        /// <summary>
        /// 最高学历代码
        /// ZGDM
        /// </summary>
        public string ZGDM
        {
            get { return _zgdm; }
            set { _zgdm = value; }
        }

        /// <summary>
        /// 注册资金
        /// ZCZJ
        /// </summary>
        public string ZCZJ
        {
            get { return _zczj; }
            set { _zczj = value; }
        }

        /// <summary>
        ///  行政区划名称
        /// </summary>
        public string XZQHMC
        {
            get { return _xzqhmc; }
            set { _xzqhmc = value; }
        }

        /// <summary>
        /// 行政区划
        /// </summary>
        public string XZQH
        {
            get { return _xzqh; }
            set { _xzqh = value; }
        }

        /// <summary>
        /// 邮政编码
        /// YZBM
        /// </summary>
        public string YZBM
        {
            get { return _yzbm; }
            set { _yzbm = value; }
        }

        /// <summary>
        /// 批准机构名称
        /// </summary>
        public string PZJGMC
        {
            get { return _pzjgmc; }
            set { _pzjgmc = value; }
        }

        /// <summary>
        /// 执业范围1
        /// ZYCP
        /// </summary>
        public string ZYCP1
        {
            get { return _zycp1; }
            set { _zycp1 = value; }
        }

        /// <summary>
        /// 执业范围
        /// ZYCP2
        /// </summary>
        public string ZYCP2
        {
            get { return _zycp2; }
            set { _zycp2 = value; }
        }

        /// <summary>
        /// 执业范围
        /// ZYCP3
        /// </summary>
        public string ZYCP3
        {
            get { return _zycp3; }
            set { _zycp3 = value; }
        }

        /// <summary>
        /// 年检日期
        /// </summary>
        public string NJRQ
        {
            get { return _njrq; }
            set { _njrq = value; }
        }

        /// <summary>
        /// 年检期限
        /// </summary>
        public string NJQX
        {
            get { return _njqx; }
            set { _njqx = value; }
        }

        /// <summary>
        /// 换证日期
        /// ZZRQ
        /// </summary>
        public string ZZRQ
        {
            get { return _zzrq; }
            set { _zzrq = value; }
        }

        /// <summary>
        /// 发证日期
        /// BZRQ
        /// </summary>
        public string BZRQ
        {
            get { return _bzrq; }
            set { _bzrq = value; }
        }

        /// <summary>
        /// 执证日期
        /// ZFRQ
        /// </summary>
        public string ZFRQ
        {
            get { return _zfrq; }
            set { _zfrq = value; }
        }

        /// <summary>
        /// 核准日期
        /// ZCRQ
        /// </summary>
        public string ZCRQ
        {
            get { return _zcrq; }
            set { _zcrq = value; }
        }

        /// <summary>
        /// 有效期
        /// JYQX
        /// </summary>
        public string JYQX
        {
            get { return _jyqx; }
            set { _jyqx = value; }
        }

        /// <summary>
        /// 拟办经济性质
        /// N_JJLX
        /// </summary>
        public string N_JJLX
        {
            // N_JJLX and the other N_ properties never read or write the _jjlx group; copying one
            // group into the other is left to the caller.
            get { return _n_jjlx; }
            set { _n_jjlx = value; }
        }

        /// <summary>
        /// 拟办经济性质代码
        /// N_JJLXDM
        /// </summary>
        public string N_JJLXDM
        {
            get { return _n_jjlxdm; }
            set { _n_jjlxdm = value; }
        }

        /// <summary>
        /// 拟办经济行业
        /// N_JJHY
        /// </summary>
        public string N_JJHY
        {
            get { return _n_jjhy; }
            set { _n_jjhy = value; }
        }

        /// <summary>
        ///拟办经济行业代码
        /// N_JJHYDM
        /// </summary>
        public string N_JJHYDM
        {
            get { return _n_jjhydm; }
            set { _n_jjhydm = value; }
        }

        /// <summary>
        /// 外方投资国别
        /// WFTZGB
        /// </summary>
        public string WFTZGB
        {
            get { return _wftzgb; }
            set { _wftzgb = value; }
        }

        /// <summary>
        /// 外方投资国别
        ///WFTZGBDM
        /// </summary>
        public string WFTZGBDM
        {
            get { return _wftzgbdm; }
            set { _wftzgbdm = value; }
        }

        /// <summary>
        ///批准机构代码
        /// PZJGDM
        /// </summary>
        public string PZJGDM
        {
            get { return _pzjgdm; }
            set { _pzjgdm = value; }
        }

        /// <summary>
        ///批准文号
        /// PZWH
        /// </summary>
        public string PZWH
        {
            get { return _pzwh; }
            set { _pzwh = value; }
        }

        /// <summary>
        /// 证书流水号
        /// ZSLSH
        /// </summary>
        public string ZSLSH
        {
            get { return _zslsh; }
            set { _zslsh = value; }
        }

        /// <summary>
        /// USCI
        /// 社会信用代码
        /// </summary>
        public string USCI
        {
            get { return _usci; }
            // Setting USCI does not update JGDM or any other identifier; each identifier property
            // stores only its own value.
            set { _usci = value; }
        }
    }

    
}
