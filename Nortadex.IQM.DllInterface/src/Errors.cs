using System;

namespace Nortadex.IQM.DllInterface
{
    /// <summary>
    /// Carries a status code from ErrorsNums with its message.
    /// </summary>
    public class SQMErrorEventArgs : System.EventArgs
    {
        public SQMErrorEventArgs(int errorNum, string errorStr)
        {
            this.ErrorStr = errorStr;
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

    /// <summary>
    /// Reports an output mode change; Event holds an OutputStatus code and Output the 1-based
    /// output number.
    /// </summary>
    public class SQMOutputEventArgs : System.EventArgs
    {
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

    public class SQMSensorEventArgs : System.EventArgs
    {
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

    /// <summary>
    /// Raises the wrapper's events; with no handler attached, the error is seen only through the
    /// return value.
    /// </summary>
    public class Errors
    {
        /// <summary>
        /// Codes that Readings reports, valued from ErrorsNums so they agree with the other
        /// wrappers.
        /// </summary>
        public enum ErrorReference
        {
            DLL_LOAD_ERROR = ErrorsNums.DllError,
            INVALID_SENSOR_NUM = ErrorsNums.SensorNum,
            INVALID_OUTPUT_NUM = ErrorsNums.OutputNum,
            Readings_ZERO_THICKNESS_UNKNOWN_ERROR_ERROR = ErrorsNums.Unknown
        }

        public event EventHandler<SQMErrorEventArgs> SQMErrorEvent;
        public event EventHandler<SQMOutputEventArgs> SQMOutputEvent;
        public event EventHandler<SQMSensorEventArgs> SQMSensorEvent;
        
        public void OnSQMError(SQMErrorEventArgs e)
        {
            // Raising is skipped when no handler is attached, which would otherwise throw.
            if (SQMErrorEvent != null)
            {
                SQMErrorEvent(this, e);
            }
        }

        public void OnSQMOutput(SQMOutputEventArgs e)
        {
            if (SQMOutputEvent != null)
            {
                SQMOutputEvent(this, e);
            }
        }

        public void OnSQMSensor(SQMSensorEventArgs e)
        {
            if (SQMSensorEvent != null)
            {
                SQMSensorEvent(this, e);
            }
        }
    }
}
