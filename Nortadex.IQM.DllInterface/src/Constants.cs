namespace Nortadex.IQM.DllInterface
{
    public class Constants
    {
        public Constants()
        {
        }

        #region Constants

        /// <summary>
        /// Limits.
        /// </summary>
        public const int MaxNumberCards = 6;
        public const int MaxSensorsPerBrd242 = 4;
        public const int MaxSensorsPerBrd233 = 3;
        public const int MaxOutputsPerBrd242 = 2;
        public const int MaxOutputsPerBrd233 = 3;
        /// <summary>
        /// Equals MaxNumberCards times MaxSensorsPerBrd242: 6 × 4 = 24.
        /// </summary>
        public const int MaxNumberSensors = 24;
        /// <summary>
        /// Equals MaxNumberCards times MaxOutputsPerBrd233: 6 × 3 = 18, the same size
        /// ControlLoop.GetPower gives its power buffer.
        /// </summary>
        public const int MaxNumberOutputs = 18;
        public const int MaxNumberAnalogs = 4;
        
        /// <summary>
        /// Card Info.
        /// </summary>
        public const int SQM_CARD_STATUS = 0;
        /// <summary>
        /// Card slots 1 to 6 match MaxNumberCards; slots 0 and 7 lie outside that run.
        /// </summary>
        public const int SQM_CARD_1 = 1;
        public const int SQM_CARD_2 = 2;
        public const int SQM_CARD_3 = 3;
        public const int SQM_CARD_4 = 4;
        public const int SQM_CARD_5 = 5;
        public const int SQM_CARD_6 = 6;
        public const int SQM_CARD_AIN = 7;
        /// <summary>
        /// Limits.
        /// </summary>
        public const double RATE_MIN = -999.9;
        /// <summary>
        /// Rate is the only range here that goes below zero; the others start at 0.0.
        /// </summary>
        public const double RATE_MAX = 999.9;
        public const double THICK_MIN = 0.0;
        public const double THICK_MAX = 999.9;
        public const double PTERM_MIN = 0.0;
        public const double PTERM_MAX = 9999.0;
        public const double ITERM_MIN = 0.0;
        public const double ITERM_MAX = 999.9;
        public const double DTERM_MIN = 0.0;
        public const double DTERM_MAX = 99.9;
        #endregion
    }
}
