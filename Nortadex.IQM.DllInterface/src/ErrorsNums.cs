/*
 * Defines the integer codes the wrappers share: ErrorsNums holds results of validation and driver
 * calls, SensorError holds sensor states and loop sensor modes, and ErrorStrings holds fixed
 * messages. ControlLoop treats a driver return of OK (0) as success and turns any other value into
 * Unknown (99). DllError (98) is set by the wrappers themselves when the library is not found.
 */
namespace Nortadex.IQM.DllInterface
{
    public class ErrorsNums
    {
        /// <summary>
        /// OK.
        /// </summary>
        public const int OK = 0;
        /// <summary>
        /// Errors.
        /// </summary>
        public const int Frequency = 1;
        public const int Period = 2;
        public const int Interrupt = 3;
        public const int Address = 4;
        public const int OutputNum = 5;
        /// <summary>
        /// Loop Errors.
        /// </summary>
        public const int Rate = 6;
        public const int PTerm = 7;
        public const int ITerm = 8;
        public const int DTerm = 9;
        /// <summary>
        /// Material Errors.
        /// </summary>
        public const int SensorNum = 10;
        public const int Density = 11;
        public const int Tooling = 12;
        public const int ZFactor = 13;
        /// <summary>
        /// FullScale Errors.
        /// </summary>
        public const int FSVolt = 14;
        public const int Power = 15;
        public const int Slew = 16;
        /// <summary>
        /// OpMode Errors.
        /// </summary>
        public const int SIM = 17;
        public const int Norm = 18;
        public const int Init = 19;
        public const int Start = 20;
        /// <summary>
        /// Miscellaneous Errors.
        /// </summary>
        public const int DllError = 98;
        public const int Unknown = 99;
    }

    public class SensorError
    {
        /// <summary>
        /// Sensor VSC codes.
        /// </summary>
        public const int OK = -1;
        /// <summary>
        /// Unlike ErrorsNums.OK, the sensor OK code above is -1, so 0 here means Disable rather
        /// than success.
        /// </summary>
        public const int Disable = 0;
        public const int Fail = 1;
        public const int Quality = 2;
        public const int StabilityOne = 3;
        public const int StabilitySum = 4;

        /// <summary>
        /// Control Loop Sensor Modes.
        /// </summary>
        public const int Monitor = 0;
        /// <summary>
        /// Monitor, SetpointControl and EndpointControl reuse the values 0 to 2 of Disable, Fail
        /// and Quality, so a value's meaning depends on which field holds it.
        /// </summary>
        public const int SetpointControl = 1;
        public const int EndpointControl = 2;
    }

    public class ErrorStrings
    {
        /// <summary>
        /// Strings.
        /// </summary>
        public const string OutputNum = "Invalid Output Number.";
        public const string SensorNum = "Invalid Sensor Number.";
        public const string DllError = "DLL Error.";
    }
}
