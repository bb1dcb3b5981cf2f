/*
 * Carries a sensor number, an event number and text to SQMSensorEventHandler subscribers. The
 * sensorReading struct groups rate, thickness, frequency, deviation and counts, but the event
 * class holds only the sensor number, not a reading.
 */
namespace Nortadex.IQM.DllInterface
{
    public delegate void SQMSensorEventHandler(object sender, SQMSensorEventArgs e);   
    public struct sensorReading
    {
        public double rate;
        public double thickness;
        public double frequency;        
        public double deviation;
        public double counts;
    }    

    public class SQMSensorEventArgs : System.EventArgs
    {
        /// <summary>
        /// The sensor number is stored unchecked; Utilities.ValidateSensorNum or NumSensorValid
        /// test such numbers against fixed or card-based limits.
        /// </summary>
        public SQMSensorEventArgs(int eventnum, string text, int sensor)
        {
            this.Event = eventnum;
            this.Text = text;
            this.Sensor = sensor;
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
        private int _Sensor;
        public int Sensor
        {
            get { return _Sensor; }
            set { _Sensor = value; }
        }
    }
}
