namespace Nortadex.IQM.DllInterface
{
    public delegate void SQMSensorEventHandler(object sender, SQMSensorEventArgs e);   
    /// <summary>
    /// One sensor's values, including frequency and counts.
    /// </summary>
    public struct sensorReading
    {
        public double rate;
        public double thickness;
        public double frequency;        
        public double deviation;
        public double counts;
    }    
}
