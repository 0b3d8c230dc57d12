/*
 * Carries the details of one received answer: arrival time, serial number, model and sub-model
 * codes, group, address and answer text. It is a plain mutable holder and does not derive from
 * EventArgs.
 */
namespace TelreTor.Networks
{
    public class AnswerArrivedEventArgs
    {
        /// <summary>
        /// Every string field starts empty and the model fields start at zero, so a reader sees ""
        /// or 0 for anything left unset. The arrival time stays text and is never parsed here.
        /// </summary>
        private string _dateTime = string.Empty;
        private string _serialNumber = string.Empty;
        private int _iModel =0;
        private int _iSubModel =0;
        private string _group = string.Empty;
        private string _addr = string.Empty;
        private string _answer = string.Empty;
        

        public string ArrivedDateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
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
        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }
    }
}
