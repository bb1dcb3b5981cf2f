using System;
using System.Runtime.InteropServices;

namespace Nortadex.IQM.DllInterface
{
    /// <summary>
    /// Checks and sends density, Z factor and tooling for sensors numbered 1 to 24, and caches the
    /// accepted values.
    /// </summary>
    public class Material
    {
        [DllImport("iqm233.dll", EntryPoint = "Sif142Material")]
        public static extern int Sif142Material(int channel, double density, double zFact, double tooling);
        [DllImport("iqm233.dll", EntryPoint = "Sif142GetMaterial")]
        public static extern int Sif142GetMaterial(ref double[,] SensorParams, ref double[] SystemParams);


        private Parameters prms;
        private Errors err;
        private string errorDensity = "Density must be: {0} <= Density <= {1}";
        private string errorZFactor = "ZFactor must be: {0} <= ZFactor <= {1}";
        private string errorTooling = "Tooling must be: {0} <= Tooling <= {1}";
        private string errorUnexpected = "Unexpected Material Error on Sensor ";
        private Utilities util = new Utilities();
        
        public Material(Parameters prms, Errors err)
        {
            this.prms = prms;
            this.err = err;
        }

        /// <summary>
        /// Sends the material parameters to the IPL.
        /// </summary>
        /// <param name="sensor">Must be between 1 and 24</param>
        /// <param name="density">Must be between 0.01 and 30.0</param>
        /// <param name="zFactor">Must be between 0.01 and 3.0</param>
        /// <param name="tooling">Must be between 0.0 and 500.0</param>
        /// <returns>Returns 0 if OK, status code if error.</returns>
        public int SendMaterial(int sensor, double density,
                                double zFactor, double tooling)
        {
            // The native call takes a one-bit channel mask; sensor 3 gives 1 << 2, which is 4.
            int errCondition = ErrorsNums.OK;
            if (!util.ValidateSensorNum(sensor)) {
                errCondition = ErrorsNums.SensorNum;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.SensorNum));
            }
            else if (density < prms.DensityMin || density > prms.DensityMax) {
                errCondition = ErrorsNums.Density;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorDensity, prms.DensityMin, prms.DensityMax)));
            }
            else if (zFactor < prms.ZFactorMin || zFactor > prms.ZFactorMax) {
                errCondition = ErrorsNums.ZFactor;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorZFactor, prms.ZFactorMin, prms.ZFactorMax)));
            }
            else if (tooling < prms.ToolingMin || tooling > prms.ToolingMax) {
                errCondition = ErrorsNums.Tooling;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Format(errorTooling, prms.ToolingMin, prms.ToolingMax)));
            }
            else {
                try {
                    // Tooling is sent as a fraction, for example 100 becomes 1.0; zero is sent as
                    // 0.
                    if (tooling == 0) {
                        errCondition = Sif142Material(1 << (sensor - 1), density, zFactor, 0);
                    }
                    else {
                        errCondition = Sif142Material(1 << (sensor - 1), density, zFactor, tooling / 100);
                    }
                    // Here a native failure keeps the native code instead of mapping it to Unknown
                    // as ControlLoop does.
                    if (errCondition == ErrorsNums.OK) {
                        prms.Density[sensor] = density;
                        prms.ZFactor[sensor] = zFactor;
                        prms.Tooling[sensor] = tooling;
                    }
                    else {
                        err.OnSQMError(new SQMErrorEventArgs(errCondition, String.Concat(errorUnexpected, sensor)));
                    }
                }
                catch (System.DllNotFoundException) {
                    errCondition = ErrorsNums.DllError;
                    err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
                }
            }
            return (errCondition);
        }

        /// <summary>
        /// Sends the z factor to the IPL.
        /// </summary>
        /// <param name="ch">Must be between 1 and 24</param>
        /// <param name="zfactor">Must be between 0.01 and 3.0</param>
        /// <returns>Returns status code.</returns>
        public int SendZFactor(int ch, double zfactor)
        {
            int errCondition = ErrorsNums.OK;
            if (util.ValidateSensorNum(ch)) {
                errCondition = SendMaterial(ch, prms.Density[ch], zfactor, prms.Tooling[ch]);
            }
            else {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.SensorNum, ErrorStrings.SensorNum));
            }
            return errCondition;
        }

        /// <summary>
        /// Sends the tooling to the IPL.
        /// </summary>
        /// <param name="ch">Must be between 1 and 24</param>
        /// <param name="tooling">Must be between 0.0 and 500.0</param>
        /// <returns>Returns status code.</returns>
        public int SendTooling(int ch, double tooling)
        {
            int errCondition = ErrorsNums.OK;
            if (util.ValidateSensorNum(ch)) {
                errCondition = SendMaterial(ch, prms.Density[ch], prms.ZFactor[ch], tooling);
            }
            else {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.SensorNum, ErrorStrings.SensorNum));
            }
            return errCondition;
        }

        /// <summary>
        /// Sends the density to the IPL.
        /// </summary>
        /// <param name="ch">Must be between 1 and 24</param>
        /// <param name="density">Must be between 0.01 and 30.0</param>
        /// <returns>Returns status code.</returns>
        public int SendDensity(int ch, double density)
        {
            int errCondition = ErrorsNums.OK;
            if (util.ValidateSensorNum(ch)) {
                errCondition = SendMaterial(ch, density, prms.ZFactor[ch], prms.Tooling[ch]);
            }
            else {
                err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.SensorNum, ErrorStrings.SensorNum));
            }
            return errCondition;
        }

        /// <summary>
        /// Reads back system material settings from the IPL.
        /// </summary>
        /// <param name="SystemArray">Will be filled with double[5] array.</param>
        /// <returns>Returns status code</returns>
        public int GetSystem(ref double[] SystemArray)
        {
            int errCondition = ErrorsNums.OK;
            // The native call writes both arrays, so a 24 by 3 sensor array is supplied and then
            // discarded.
            double[,] SensorArray = new double[24,3];

            try
            {
                errCondition = Sif142GetMaterial(ref SensorArray, ref SystemArray);
            }
            catch (System.DllNotFoundException)
            {
                errCondition = ErrorsNums.DllError;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
            }

            return errCondition;
        }

        /// <summary>
        /// Reads back sensor materials settings from the IPL.
        /// </summary>
        /// <param name="SensorArray">Will be filled with double[24, 3] array.</param>
        /// <returns>Returns status code.</returns>
        public int GetMaterials(ref double[,] SensorArray)
        {
            int errCondition = ErrorsNums.OK;
            // A five-element system array is supplied only because the native call needs both
            // arrays.
            double[] SystemArray = new double[5];

            try
            {
                errCondition = Sif142GetMaterial(ref SensorArray, ref SystemArray);
            }
            catch (System.DllNotFoundException)
            {
                errCondition = ErrorsNums.DllError;
                err.OnSQMError(new SQMErrorEventArgs(errCondition, ErrorStrings.DllError));
            }

            return errCondition;
        }

    }
}
