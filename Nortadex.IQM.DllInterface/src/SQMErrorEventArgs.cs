/*
 * Carries an error number and message to SQMErrorEventHandler subscribers; the constructor sets
 * both properties, and handlers may overwrite them.
 */
namespace Nortadex.IQM.DllInterface
{
    public delegate void SQMErrorEventHandler(object sender, SQMErrorEventArgs e);   

    public class SQMErrorEventArgs : System.EventArgs
    {
        public SQMErrorEventArgs(int errorNum, string errorStr)
        {
            this.ErrorStr = errorStr;
            // Both values are stored as given, with no range or null check.
            this.ErrorNum = errorNum;
        }

        // Property accessor
        private string _ErrorStr;
        public string ErrorStr
        {
            get { return _ErrorStr; }
            set { _ErrorStr = value; }
        }

        // Property accessor
        private int _ErrorNum;
        public int ErrorNum
        {
            get { return _ErrorNum; }
            set { _ErrorNum = value; }
        }
    }
}
