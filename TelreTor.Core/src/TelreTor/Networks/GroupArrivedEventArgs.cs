/*
 * Holds the details of one group arrival: serial number, model and sub-model codes, arrival time
 * as text, group name and a quantity. It is a mutable holder that does not derive from EventArgs.
 */
namespace TelreTor.Networks
{
    public class GroupArrivedEventArgs
    {
        private string _dateTime = string.Empty;
        private string _serialNumber = string.Empty;
        private int _iModel = 0;
        private int _iSubModel = 0;
        private string _group = string.Empty;
        /// <summary>
        /// Qty is unsigned, so it cannot hold a negative count; like the other fields, it reads as
        /// 0 or empty until set.
        /// </summary>
        private uint _qty = 0;


        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public int iModel 
        {
            get { return _iModel; }
            set { _iModel = value; }
        }
        public int iSubModel 
        {
            get { return _iSubModel; }
            set { _iSubModel = value; }
        }
        public string ArrivedDateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }
        public uint Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

    }
}
