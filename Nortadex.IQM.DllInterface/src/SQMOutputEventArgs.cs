/*
 * Carries an output channel number, an event number and text to SQMOutputEventHandler subscribers.
 * The outputReading struct groups rate, thickness, power and deviation values, but the event class
 * holds only the output number, not a reading.
 */
namespace Nortadex.IQM.DllInterface
{
    public delegate void SQMOutputEventHandler(object sender, SQMOutputEventArgs e);
    public struct outputReading
    {
        public double rate;
        public double thickness;
        public double power;
        public double deviation;
    }

    public class SQMOutputEventArgs : System.EventArgs
    {
        /// <summary>
        /// The output number is stored unchecked; Utilities.NumOutputValid tests such numbers
        /// against the card configuration.
        /// </summary>
        public SQMOutputEventArgs(int eventnum, string text, int output)
        {
            this.Event = eventnum;
            this.Text = text;
            this.Output = output;
        }

        // Property accessor
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        // Property accessor
        private int _Event;
        public int Event
        {
            get { return _Event; }
            set { _Event = value; }
        }

        // Property accessor
        private int _Output;
        public int Output
        {
            get { return _Output; }
            set { _Output = value; }
        }

    }
}
