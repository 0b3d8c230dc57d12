/*
 * Records one registration as it arrived: serial number, model and sub-model codes, arrival time
 * as text, group and address, plus gender, ID and name.
 */
namespace TelreTor.Networks
{
    public class RegisterArrivedEventArgs
    {
        /// <summary>
        /// All fields are plain strings or ints with empty or zero defaults. The setters store
        /// values as given, so no format is checked for the time, gender, ID or any other field.
        /// </summary>
        private string _dateTime = string.Empty;
        private string _serialNumber = string.Empty;
        private int    _iModel =0 ;
        private int    _iSubModel =0;
        private string _group = string.Empty;
        private string _addr = string.Empty;
        private string _gender = string.Empty;
        private string _id = string.Empty;
        private string _name = string.Empty;
        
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
        public string Address
        {
            get { return _addr; }
            set { _addr = value; }
        }
        public string Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }
}
