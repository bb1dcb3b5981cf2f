namespace Nortadex.IQM.DllInterface
{
    public delegate void SQMOutputEventHandler(object sender, SQMOutputEventArgs e);
    /// <summary>
    /// One output channel's values: rate, thickness, power and deviation.
    /// </summary>
    public struct outputReading
    {
        public double rate;
        public double thickness;
        public double power;
        public double deviation;
    }
}
