/*
 * Passes status reports to subscribers through three events: one for errors, one for output mode
 * changes and one for sensor notices. The wrappers call the matching On method, and each does
 * nothing when no handler is attached.
 */
using System;

namespace Nortadex.IQM.DllInterface
{
    public class Errors
    {
        /// <summary>
        /// Codes that Readings reports, valued from ErrorsNums so they agree with the other
        /// wrappers.
        /// </summary>
        public enum ErrorReference
        {
            /// <summary>
            /// Each value comes from ErrorsNums: DLL_LOAD_ERROR is 98, INVALID_SENSOR_NUM 10 and
            /// INVALID_OUTPUT_NUM 5, and the zero-thickness case shares 99 with Unknown.
            /// </summary>
            DLL_LOAD_ERROR = ErrorsNums.DllError,
            INVALID_SENSOR_NUM = ErrorsNums.SensorNum,
            INVALID_OUTPUT_NUM = ErrorsNums.OutputNum,
            ZERO_THICKNESS_UNKNOWN_ERROR = ErrorsNums.Unknown
        }

        public event EventHandler<SQMErrorEventArgs> SQMErrorEvent;
        public event EventHandler<SQMOutputEventArgs> SQMOutputEvent;
        public event EventHandler<SQMSensorEventArgs> SQMSensorEvent;
        
        public void OnSQMError(SQMErrorEventArgs e)
        {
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
