/*
 * Holds one certificate entry as string properties, each reading and writing its own private field
 * with no check or conversion, so any value never set stays null. The node fields and the
 * descriptive fields sit side by side with nothing linking them, so keeping them consistent is up
 * to the code that fills an instance.
 */
namespace ValviRa.Windows.DataClass.DataAttributeClass
{
   public class certificateData
    {

          private string _parentnode;

        /// <summary>
        /// 节点
        /// </summary>
        public string ParentNode
        {
            get { return _parentnode; }
            set { _parentnode = value; }
        }

        private string _childnode;

        /// <summary>
        /// 节点
        /// </summary>
        public string ChildNode
        {
            get { return _childnode; }
            set { _childnode = value; }
        }

        /// <summary>
        /// ZSLX is text, so the flag is compared as a string: "1" and "01" differ, and a value
        /// outside the listed ones is stored without complaint.
        /// </summary>
        private string _zslx;

        /// <summary>
        /// 证书类型标记 1、自然人 2、法人 3、省直 4、市直
        /// </summary>
        public string ZSLX
        {
            get { return _zslx; }
            set { _zslx = value; }
        }

        /// <summary>
        /// _yxq is free text with no date format, so nothing in this class can tell whether a
        /// certificate has lapsed.
        /// </summary>
        private string _yxq;

        /// <summary>
        /// 证书有效期
        /// </summary>
        public string YXQ
        {
            get { return _yxq; }
            set { _yxq = value; }
        }

        private string _bfz;

        /// <summary>
        /// 颁发者
        /// </summary>
        public string BFZ
        {
            get { return _bfz; }
            set { _bfz = value; }
        }

        private string _country;

        /// <summary>
        /// 国籍
        /// </summary>
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        private string _enterprise;

        /// <summary>
        /// 申请单位
        /// </summary>
        public string Enterprise
        {
            get { return _enterprise; }
            set { _enterprise = value; }
        }

        private string _province;

        /// <summary>
        /// 省
        /// </summary>
        public string Province
        {
            get { return _province; }
            set { _province = value; }
        }

        private string _address;

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// _nodeContent is set independently of _parentnode and _childnode.
        /// </summary>
        private string _nodeContent;

        /// <summary>
        /// 节点具体内容
        /// </summary>
        public string NodeContent
        {
            get { return _nodeContent; }
            set { _nodeContent = value; }
        }

    }
}
