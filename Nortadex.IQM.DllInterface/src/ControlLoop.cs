using System;
using System.Runtime.InteropServices;

namespace Nortadex.IQM.DllInterface
{
    /// <summary>
    /// Checks and sends control-loop, power and full-scale settings for outputs numbered 1 to 18,
    /// and keeps the accepted values in the shared Parameters.
    /// </summary>
    public class ControlLoop
    {
        /// <summary>
        /// The native side numbers outputs from 0, so callers pass the output number minus one.
        /// </summary>
        [DllImport("iqm233.dll", EntryPoint = "Sif142Loop2")]
        public static extern int Sif142Loop2(double r, double p, double i, double d, int output);
        /// <summary>
        /// The native call fills one fraction per output, so the array passed must hold all 18
        /// entries.
        /// </summary>
        [DllImport("iqm233.dll", EntryPoint = "Sif142GetPower")]
        public static extern int Sif142GetPower(double[] power);
        [DllImport("iqm233.dll", EntryPoint = "Sif142SetPower")]
        public static extern int Sif142SetPower(int channel, double power);
        [DllImport("iqm233.dll", EntryPoint = "Sif142FullScale")]
        public static extern int Sif142FullScale(int mode, double fs, double maxP, double slew);


        /// <summary>
        /// Shared with the other wrappers; every accepted setting is written back here, indexed by
        /// the 1-based output number.
        /// </summary>
        private Parameters prms;
        private Errors err;
        private string errorRate = "prms.Rate must be: {0} <= prms.Rate <= {1}";
        private string errorPTerm = "P Term must be: {0} <= P Term <= {1}";
        private string errorITerm = "I Term must be: {0} <= I Term <= {1}";
        private string errorDTerm = "D Term must be: {0} <= D Term <= {1}";
        private string errorUnexpected = "Unexpected Loop Error on Output ";
        private string errorFSVolt = "Ouput voltage must be: {0} <= Output Voltage <= {1}";
        private string errorPower = "Output Power must be: 0 <= Power <= 100";
        private string errorSlew = "Slew prms.Rate must be: {0} <= Slew prms.Rate <= {1}";
        private string errorUnexpectedPower = "Unexpected SendPower Error on Output ";
        private string errorUnexpectedFS = "Unexpected FullScale Error on Output ";
        /// <summary>
        /// Last power value passed to SendPower; it is kept here and read nowhere else in this
        /// class.
        /// </summary>
        private double p;
        private Utilities util = new Utilities();


        public ControlLoop(Parameters prms, Errors err)
        {
            this.prms = prms;
            this.err = err;
        }

        /// <summary>
        /// Sends the Control Loop parameters to the IPL.
        /// </summary>
        /// <param name="rate">Control rate. Must be between -999.9 and 999.9</param>
        /// <param name="pTerm">Proportional term. Must be between 0.0 and 9999.0</param>
        /// <param name="iTerm">Integral term. Must be between 0 and 999.9</param>
        /// <param name="dTerm">Derivative term. Must be between 0 and 99.9</param>
        /// <param name="output">Must be between 1 and 18</param>
        /// <returns>Returns status code.</returns>
        public int SendLoop(double rate, double pTerm, double iTerm, double dTerm, int output)
        {
            // Checks run in order and only the first failing one raises an event, so one call
            // raises at most one error.
            int errCondition = ErrorsNums.OK;
            if (rate < prms.RateMin || rate > prms.RateMax) {
                errCondition = ErrorsNums.Rate;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorRate, prms.RateMin, prms.RateMax)));
            }
            else if (pTerm < prms.PTermMin || pTerm > prms.PTermMax) {
                errCondition = ErrorsNums.PTerm;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorPTerm, prms.PTermMin, prms.PTermMax)));
            }
            else if (iTerm < prms.ITermMin || iTerm > prms.ITermMax) {
                errCondition = ErrorsNums.ITerm;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorITerm, prms.ITermMin, prms.ITermMax)));
            }
            else if (dTerm < prms.DTermMin || dTerm > prms.DTermMax) {
                errCondition = ErrorsNums.DTerm;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorDTerm, prms.DTermMin, prms.DTermMax)));
            }
            else if (!util.ValidateOutputNum(output)) {
                errCondition = ErrorsNums.OutputNum;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.OutputNum));
            }
            else {
                // Only a missing DLL is caught; any other exception from the native call reaches
                // the caller.
                try {
                    errCondition = Sif142Loop2(rate, pTerm, iTerm, dTerm, output - 1);
                }
                catch (System.DllNotFoundException) {
                    errCondition = ErrorsNums.DllError;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
                }
                // Cached terms change only after the board accepts them, so the cache never holds
                // rejected values.
                if (errCondition == ErrorsNums.OK) {
                    prms.Rate[output] = rate;
                    prms.PTerm[output] = pTerm;
                    prms.ITerm[output] = iTerm;
                    prms.DTerm[output] = dTerm;
                    // A successful loop send returns a manual output to PID mode and reports the
                    // change.
                    if (prms.OutMode[output] == OutputStatus.SQM_OUT_MAN) {
                        prms.OutMode[output] = OutputStatus.SQM_OUT_PID;
                        err.OnSQMOutput(new SQMOutputEventArgs(OutputStatus.SQM_OUT_PID,
                            prms.GetOutputName(output) + " set to PID mode. ", output));
                    }
                }
                else if (errCondition != ErrorsNums.DllError) {
                    // Any nonzero native result is reported as Unknown, so the native code itself
                    // is not returned.
                    errCondition = ErrorsNums.Unknown;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Concat(errorUnexpected, output)));
                }
            }
            return (errCondition);
        }

        /// <summary>
        /// Sends the output power to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="power">Must be between 0 and 110</param>
        /// <returns>Returns status code.</returns>
        public int SendPower(int output, double power)
        {
            int errCondition = ErrorsNums.OK;
            p = power;
            if (!util.ValidateOutputNum(output)) {
                errCondition = ErrorsNums.OutputNum;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.OutputNum));
            }
            else if ((power < prms.PercentPowerMin) || (power > prms.MaxPower[output])) {
                errCondition = ErrorsNums.Power;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, errorPower));
            }
            else {
                try {
                    // Power goes to the board as a fraction, for example 45.0 percent is sent as
                    // 0.45.
                    errCondition = Sif142SetPower((output - 1), power / 100);
                }
                catch (System.DllNotFoundException) {
                    errCondition = ErrorsNums.DllError;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
                }
                // A successful power write moves a PID output to manual and reports the change;
                // other modes are left as they are.
                if (errCondition == ErrorsNums.OK)
                {
                    if (prms.OutMode[output] == OutputStatus.SQM_OUT_PID)
                    {
                        prms.OutMode[output] = OutputStatus.SQM_OUT_MAN;
                        err.OnSQMOutput(new SQMOutputEventArgs(OutputStatus.SQM_OUT_MAN,
                            prms.GetOutputName(output) + " PID -> Manual Power " + power.ToString("###.#") + "% .", output));
                    }
                }
                else if (errCondition != ErrorsNums.DllError)
                {
                    errCondition = ErrorsNums.Unknown;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Concat(errorUnexpectedPower, output)));
                }
            }
            return (errCondition);
        }

        /// <summary>
        /// Gets the output power from the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <returns>Returns power in percent</returns>
        public double GetPower(int output)
        {
            // Returns -1.0 when the output number is invalid, the DLL is missing or the driver
            // fails.
            double pwr = -1.0; 
            double[] powers = new double[18];
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                try {
                    // The native result is a fraction; 0.45 becomes 45.0 percent.
                    if (Sif142GetPower(powers) == 0)
                        pwr = powers[output - 1] * 100;
                }
                catch (System.DllNotFoundException) {
                    err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.DllError, ErrorStrings.DllError));
                }
            }
            return pwr;
        }

        /// <summary>
        /// Sends the control loop full scale.
        /// </summary>
        /// <param name="output">Must be between 1 and 18.</param>
        /// <param name="fsvolts">Must be between -10.0 and 10.0.</param>
        /// <param name="maxpwr">Must be between 0.0 and 100.0.</param>
        /// <param name="slew">Must be between 0.0 and 100.0.</param>
        /// <returns>Returns status code.</returns>
        public int SendFullScale(int output, double fsvolts,
                                double maxpwr, double slew)
        {
            int errCondition = ErrorsNums.OK;

            if (!util.ValidateOutputNum(output)) {
                errCondition = ErrorsNums.OutputNum;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.OutputNum));
            }
            else if (fsvolts < prms.FSOutMin || fsvolts > prms.FSOutMax) {
                errCondition = ErrorsNums.FSVolt;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorFSVolt, prms.FSOutMin, prms.FSOutMax)));
            }
            else if (maxpwr < prms.PercentPowerMin || maxpwr > prms.PercentPowerMax) {
                errCondition = ErrorsNums.Power;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorPower, prms.PercentPowerMin, prms.PercentPowerMax)));
            }
            else if (slew < prms.SlewRateMin || slew > prms.SlewRateMax) {
                errCondition = ErrorsNums.Slew;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorSlew, prms.SlewRateMin, prms.SlewRateMax)));
            }
            else {
                try {
                    // Maximum power and slew are sent as fractions, so 80 percent becomes 0.8.
                    errCondition = Sif142FullScale(output - 1, fsvolts, maxpwr / 100, slew / 100);
                }
                catch (System.DllNotFoundException) {
                    errCondition = ErrorsNums.DllError;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
                }
                // The cache is indexed by the 1-based output number, though the native call got
                // the 0-based one.
                if (errCondition == ErrorsNums.OK) {
                    prms.FullScale[output] = fsvolts;
                    prms.MaxPower[output] = maxpwr;
                    prms.SlewRate[output] = slew;
                }
                else if (errCondition != ErrorsNums.DllError) {
                    errCondition = ErrorsNums.Unknown;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Concat(errorUnexpectedFS, output)));
                }
            }
            return (errCondition);
        }

        /// <summary>
        /// Checks if control loop is in PID mode.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <returns>Returns boolean.</returns>
        public bool GetPIDMode(int output)
        {
            bool PIDMode = false;
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (prms.OutMode[output] == OutputStatus.SQM_OUT_PID) {
                    PIDMode = true;
                }
                else {
                    PIDMode = false;
                }
            }
            return PIDMode;
        }

        /// <summary>
        /// Set the control loop mode to either PID or manual.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="bMode">PID = true, Manual = false</param>
        public void SetPIDMode(int output, bool bMode)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (bMode){
                    SendLoop(prms.Rate[output], prms.PTerm[output], prms.ITerm[output], prms.DTerm[output], output);
                }
                else {
                    SendPower(output, GetPower(output));
                } 
            }
        }

        /// <summary>
        /// Send proportional term to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="pterm">Must be between 0.0 and 9999.0</param>
        public void SendPTerm(int output, double pterm)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (prms.OutMode[output] == OutputStatus.SQM_OUT_PID){
                    SendLoop(prms.Rate[output], pterm, prms.ITerm[output],
                        prms.DTerm[output], output);
                }
                else {
                    prms.PTerm[output] = pterm;
                }
            }
        }

        /// <summary>
        /// Send integral term to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="iterm">Must be between 0.0 and 999.9</param>
        public void SendITerm(int output, double iterm)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (prms.OutMode[output] == OutputStatus.SQM_OUT_PID) {
                    SendLoop(prms.Rate[output], prms.PTerm[output], iterm,
                        prms.DTerm[output], output);
                }
                else {
                    prms.ITerm[output] = iterm;
                }
            }
        }

        /// <summary>
        /// Send derivative term to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="dterm">Must be between 0.0 and 99.9</param>
        public void SendDTerm(int output, double dterm)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (prms.OutMode[output] == OutputStatus.SQM_OUT_PID) {
                    SendLoop(prms.Rate[output], prms.PTerm[output], prms.ITerm[output],
                        dterm, output);
                }
                else {
                    prms.DTerm[output] = dterm;
                }
            }
        }

        /// <summary>
        /// Sends the control rate to the IPL.
        /// </summary>
        /// <param name="Out">Must be between 1 and 18</param>
        /// <param name="rate">Control rate.</param>
        public void SendRate(int Out, double rate)
        {
            if (!util.ValidateOutputNum(Out)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                if (prms.OutMode[Out] == OutputStatus.SQM_OUT_PID) {
                    SendLoop(rate, prms.PTerm[Out], prms.ITerm[Out], prms.DTerm[Out], Out);
                }
                else {
                    prms.Rate[Out] = rate;
                }
            }
        }

        /// <summary>
        /// Sends the maximum power to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="maxpwr">Must be between 0.0 and 100.0</param>
        public void SendMaxPower(int output, double maxpwr)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                SendFullScale(output, prms.FullScale[output],
                    maxpwr, prms.SlewRate[output]);
            }
        }

        /// <summary>
        /// Sends the slew rate to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="slew">Must be between 0.0 and 100.0</param>
        public void SendSlewRate(int output, double slew)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                SendFullScale(output, prms.FullScale[output],
                    prms.MaxPower[output], slew);
            }
        }

        /// <summary>
        /// Sends the FullScale voltage to the IPL.
        /// </summary>
        /// <param name="output">Must be between 1 and 18</param>
        /// <param name="volts">Must be between -10.0 and 10.0</param>
        public void SendFSOut(int output, double volts)
        {
            if (!util.ValidateOutputNum(output)) {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.OutputNum, ErrorStrings.OutputNum));
            }
            else {
                SendFullScale(output, volts, prms.MaxPower[output], prms.SlewRate[output]);
            }
        }
    }
}
