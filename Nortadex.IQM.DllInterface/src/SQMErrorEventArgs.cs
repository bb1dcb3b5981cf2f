namespace Nortadex.IQM.DllInterface
{
    /// <summary>
    /// Signature for handlers of error events carrying SQMErrorEventArgs.
    /// </summary>
    public delegate void SQMErrorEventHandler(object sender, SQMErrorEventArgs e);   
}
