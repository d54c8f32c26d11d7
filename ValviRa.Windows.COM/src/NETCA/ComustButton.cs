/*
 * A Button that carries an integer, userIndex, which the code creating it can set and read back.
 */
using System.Windows.Forms;

namespace ValviRa.Windows.COM.NETCA
{
    class ComustButton : Button
    {
        private int _userIndex;
        public int userIndex
        {
            get
            {
                return _userIndex;
            }
            set
            {
                _userIndex = value;
            }
        }
    }
}
