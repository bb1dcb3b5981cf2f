/*
 * Gives the integer output mode values and loop flag bits. When a loop or power call succeeds,
 * ControlLoop switches an output's Parameters.OutMode entry between PID (2) and MAN (3).
 */
namespace Nortadex.IQM.DllInterface
{
    public class OutputStatus
    {
        public OutputStatus()
        {
        }
        #region Constants

        /// <summary>
        /// Output Mode.
        /// </summary>
        public const int SQM_OUT_NORM = 0;
        public const int SQM_OUT_SIM = 1;
        public const int SQM_OUT_PID = 2;
        public const int SQM_OUT_MAN = 3;
        public const int SQM_OUT_CTRLERR = 4;
        public const int SQM_OUT_SENSERR = 5;

        #region OutFlags

        public const int SQM_OUT_LOOP_NONE = 0x00000000;
        public const int SQM_OUT_LOOP_ANALOG = 0x00000001;
        public const int SQM_OUT_LOOP_SENSOR = 0x00000002;

        #endregion OutFlags

        #endregion
    }
}
