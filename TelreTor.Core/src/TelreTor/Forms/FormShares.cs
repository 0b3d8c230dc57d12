using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Forms shared between windows and controls: Designer is the designer window, the owner of the
    /// designer's dialogs. The start sets it when it creates the designer window.
    /// </summary>
    public class FormShares
    {
        private static FormShares _instance = null;
        private Form _designer = null;

        private FormShares() { }

        public static FormShares Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(FormShares))
                    {
                        if (_instance == null)
                        {
                            _instance = new FormShares();
                        }
                    }
                }
                return _instance;
            }
        }

        public Form Designer
        {
            get { return _designer; }
            set { _designer = value; }
        }
    }
}
