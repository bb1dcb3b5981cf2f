/*
 * Wraps the native driver's reading, mapping and zeroing calls, and turns raw crystal and power
 * readings into filtered per-sensor and per-output values. A 10 ms timer started by InitTimer
 * stops itself and calls GetReadings until it returns 0. After each nonzero return it calls
 * ProcessReading, which copies the reading into a ring of filter slots, averages rate and power,
 * groups sensors by output loop and runs the frequency, stability, quality and control checks, and
 * then it raises SqmRdEvent. Sensor and analog assignments are kept 1-based in sensorLoop and
 * analogLoop and are sent to the driver as zero-based maps by SendMapSensors and SendMapAnalog.
 * Faults are stored as bit words per sensor and per output, and SetSensorError and SetOutputEvent
 * report each change through the Errors helper.
 */
using System;
using System.Runtime.InteropServices;
using System.Timers;
using System.Collections.Generic;


namespace Nortadex.IQM.DllInterface
{
    /// <summary>
    /// The extern methods in this class are P/Invoke entry points into the native driver library.
    /// The reading calls fill the arrays passed in, which the wrappers then copy into the filter
    /// ring. Each returns an int status that the wrappers interpret, and a missing library shows up
    /// as DllNotFoundException, which each wrapper reports as DLL_LOAD_ERROR.
    /// </summary>
    public class Readings
    {

        //returns sensor and power readings
        //sensors 1 - 24, power 1-18
        //SIF2.42 for all builds of IQM
        [DllImport("iqm233.dll")]
        public static extern int Sif142GetReadings([MarshalAs(UnmanagedType.LPArray, SizeConst = 108)] double[,] sensors, [MarshalAs(UnmanagedType.LPArray, SizeConst = 18)] double[] power);


        //returns sensor and power readings
        //sensors 1 - 25, power 1-18
        //IQM for IQM-231 only
        [DllImport("iqm233.dll")]
        public static extern int IqmGetReadings([MarshalAs(UnmanagedType.LPArray, SizeConst = 108)] double[,] sensors, [MarshalAs(UnmanagedType.LPArray, SizeConst = 18)] double[] power, [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] double[] time);


        //returns analog readings
        [DllImport("iqm233.dll")]
        public static extern int Sif142GetAnReadings([MarshalAs(UnmanagedType.LPArray, SizeConst = 108)] double[] sensors,
                                                  [MarshalAs(UnmanagedType.LPArray, SizeConst = 18)] double[] power);

        //maps logical sensors to physical sensors based on the index of the array
        //SIF2.42 for all builds of IQM
        [DllImport("iqm233.dll")]
        public static extern int Sif142MapSensors([MarshalAs(UnmanagedType.LPArray, SizeConst = 25)] int[] sensors);


        //maps logical outputs to physical outputs based on the index of the array
        //cannot assign more than one logical sensor to an output
        //ex map[0] = 0 for Thickness #
        [DllImport("iqm233.dll")]
        public static extern int Sif142MapAnSensors([MarshalAs(UnmanagedType.LPArray, SizeConst = 25)] int[] outputs);


        //zeros thickness readings
        //ex. Sif142Zero2(0) for Rate readings; Sif142Zero2(1) for Thickness
        [DllImport("iqm233.dll")]
        public static extern int Sif142Zero2(int chan);


        // Zeros an individual sensor's thickness readings
        // ex. Sif142ZeroSensor(1) zeros sensor one
        [DllImport("iqm233.dll")]
        public static extern int Sif142ZeroSensor(int sensor);





        /// <summary>
        /// Raised from the timer callback once per reading taken from the driver, after
        /// ProcessReading has run. Handlers therefore run on the timer's thread-pool thread, and
        /// the next reading isn't processed until they return.
        /// </summary>
        public event System.EventHandler<ReadEventArgs> SqmRdEvent;







        /// <summary>
        /// Number of ring slots in each filter list, 0 through 10. The ring uses only slots 1
        /// through filterSize, so at most 10 readings are averaged and slot 0 stays idle.
        /// </summary>
        private const int rdgFilterMax = 11; // 10 readings
        /// <summary>
        /// These messages go out with the driver's nonzero status when a sensor map, an analog map
        /// or a zeroing call is refused.
        /// </summary>
        public const string UnreslovedMapSensorErrorString = "Unresolved Map Sensors Error";
        public const string UnreslovedAnMapSensorErrorString = "Unresolved Analog Map Error";
        public const string UnexpectedZeroThickness = "Unexpected ZeroThickness Error";

        /// <summary>
        /// Row numbers in the 4 by 24 reading matrix the driver fills, with columns by zero-based
        /// sensor. The power and deviation names reuse the values 2 and 3.
        /// </summary>
        enum Index { rate = 0, thickness = 1, frequency = 2, power = 2, counts = 3, deviation = 3 };

        //filter readings for power, rates and uniformity
        private List<double[]> pwrFilter = new List<double[]>(rdgFilterMax);
        /// <summary>
        /// The constructor adds power slots 0 through 10 to pwrFilter in order, so a list index is
        /// the slot number. Each slot holds the 18 output power values of one reading.
        /// </summary>
        private double[] pwrFilter0 = new double[18];
        private double[] pwrFilter1 = new double[18];
        private double[] pwrFilter2 = new double[18];
        private double[] pwrFilter3 = new double[18];
        private double[] pwrFilter4 = new double[18];
        private double[] pwrFilter5 = new double[18];
        private double[] pwrFilter6 = new double[18];
        private double[] pwrFilter7 = new double[18];
        private double[] pwrFilter8 = new double[18];
        private double[] pwrFilter9 = new double[18];
        private double[] pwrFilter10 = new double[18];
        /// <summary>
        /// Power from the driver lands here before ProcessReading or GetAnalog copies it into the
        /// current slot. GetReadings, GetAnalog and ClearBuff all write into it.
        /// </summary>
        private double[] pwrFilterTmp = new double[18];

        //filter readings for analog channels
        private List<double[]> analogFilter = new List<double[]>(rdgFilterMax);
        /// <summary>
        /// Analog slots hold one reading of four channels each and are registered in analogFilter
        /// the same way as the power slots.
        /// </summary>
        private double[] analogFilter0 = new double[4];
        private double[] analogFilter1 = new double[4];
        private double[] analogFilter2 = new double[4];
        private double[] analogFilter3 = new double[4];
        private double[] analogFilter4 = new double[4];
        private double[] analogFilter5 = new double[4];
        private double[] analogFilter6 = new double[4];
        private double[] analogFilter7 = new double[4];
        private double[] analogFilter8 = new double[4];
        private double[] analogFilter9 = new double[4];
        private double[] analogFilter10 = new double[4];
        /// <summary>
        /// GetAnalog has the driver fill this buffer, then copies it into the current analog slot.
        /// </summary>
        private double[] analogFilterTmp = new double[4];

        //filter readings for crystals
        private List<double[,]> rdgFilter = new List<double[,]>(rdgFilterMax);
        /// <summary>
        /// Crystal slots: each is a 4 by 24 matrix, with rows indexed by Index and columns by
        /// zero-based sensor number.
        /// </summary>
        private double[,] rdgFilter0 = new double[4, 24];
        private double[,] rdgFilter1 = new double[4, 24];
        private double[,] rdgFilter2 = new double[4, 24];
        private double[,] rdgFilter3 = new double[4, 24];
        private double[,] rdgFilter4 = new double[4, 24];
        private double[,] rdgFilter5 = new double[4, 24];
        private double[,] rdgFilter6 = new double[4, 24];
        private double[,] rdgFilter7 = new double[4, 24];
        private double[,] rdgFilter8 = new double[4, 24];
        private double[,] rdgFilter9 = new double[4, 24];
        private double[,] rdgFilter10 = new double[4, 24];
        /// <summary>
        /// Driver target for crystal readings. GetReadings fills it and ProcessReading copies it
        /// into the ring, while ClearBuff uses it to discard queued readings.
        /// </summary>
        private double[,] rdgFilterTmp = new double[4, 24];

        //arrays that are turned over to application
        private sensorReading[] sensorArray = new sensorReading[25];
        /// <summary>
        /// ProcessReading writes per-output averages here for outputs 1 to 18, at indexes 0 to 17.
        /// It fills sensorArray at indexes 0 to 23.
        /// </summary>
        private outputReading[] outputArray = new outputReading[25];
        private double[] analogArray = new double[4];

        //internal control loop uniformity sum. LoopSum[0] is ignored
        private sensorReading[] loopSum = new sensorReading[19];

        //reference rdgNum, not used if filtering is off
        private int rdgNum = 1;
        /// <summary>
        /// How many slots the moving average spans, from 1 to 10 as clamped by SetFilterSize.
        /// rdgNum wraps back to 1 once it reaches this value.
        /// </summary>
        private int filterSize = 4;

        //order of usage, size off filter at startup is 1
        private int filterCount = 1;

        //sensor name,info
        private string[] sensorName = new string[25];
        /// <summary>
        /// Indexed by sensor number 1 to 24, as sensorName is. SetSensorDual sets the pairs (1,2),
        /// (3,4) and so on together.
        /// </summary>
        private bool[] sensorDual = new bool[25];

        //used to determine if quality, stability, or frequnecy errors occur
        //have occurred
        private int[] sensorError = new int[25];

        //mapping variables
        //must be managed through the Readings class or it can lead
        //to undetermined results
        private int[] sensorLoop = new int[25];
        /// <summary>
        /// Analog channel assignments at indexes 1 to 4: the output number, or -1 when unassigned.
        /// SendMapAnalog copies a proposed map here when the driver returns 0.
        /// </summary>
        private int[] analogLoop = new int[5];

        //as the mapping of logical loops is changed it calls mapSensor 
        //with a zero based array where the index is the physical sensor
        //and the value is the logical sensor - 1  
        //it will not map the sensors until we set loop to greater than -1

        //frequency counter resets to zero if the change doesnt for so long
        private int[] failCount = new int[25];

        //deviation limit has occured when DevCnt = 10
        private int[] qualityCount = new int[25];

        //time deviation checked every 16th reading
        //minimize performance loss
        private double[,] qualityDev = new double[25, 18];
        /// <summary>
        /// Next write position, 0 to 15, in each sensor's ring of deviations in qualityDev.
        /// </summary>
        private int[] qualityIndex = new int[25];

        /// <summary>
        /// Frequency from the previous reading, by sensor number. A value of 0 means there is none
        /// yet, and CheckStability then treats the current reading as no change.
        /// </summary>
        private double[] lastFreq = new double[25];
        /// <summary>
        /// Running total of upward frequency steps, compared with the stability sum limit.
        /// ClearStatus resets it, and so does enabling the sensor.
        /// </summary>
        private int[] stabilitySum = new int[25];
        /// <summary>
        /// Bit words of output events, indexed by output number and read and written through the
        /// util bit helpers.
        /// </summary>
        private int[] outputStatus = new int[19];

        //control error timer
        private DateTime[] controlErrTimer = new DateTime[19];

        //helper classes are passed in from DllInterface
        private ControlLoop ctrl;
        private Material mtrl;
        private Parameters prms;
        private Errors err;
        private Utilities util;

        //object for our timer
        static System.Timers.Timer aTimer;

        //create a lock for syncronous calls if needed
        bool blockCalls = false;

        //used to avoid dependency on other tools
        int arrayCount = 0;

        //time stamp sent by the IQM firmware with the readings
        double timeStamp = 0;

        /// <summary>
        /// Stores the shared helpers and sets defaults: names "Sensor n", no dual pairs, sensors 1
        /// to 24 and analog channels 1 to 4 unassigned (-1), and a frequency fail limit of 3 for
        /// loops 1 to 18 in the shared Parameters.
        /// </summary>
        public Readings(ControlLoop ctrl, Material mtrl, Parameters prms, Errors err)
        {

            this.ctrl = ctrl;
            this.mtrl = mtrl;
            this.prms = prms;
            this.err = err;
            util = new Utilities(prms);

            //set defaults names/parameters
            //for all necessary variables
            for (int i = 1; i <= 24; i++)
            {
                sensorName[i] = "Sensor " + i;
                sensorDual[i] = false;
                sensorLoop[i] = -1;
            }

            for (int i = 1; i <= 18; i++)
            {
                // CheckFreq indexes SensorFailLimit by a sensor's loop, so a sensor needs three
                // net negative frequency readings before it is flagged as a crystal failure.
                prms.SensorFailLimit[i] = 3;
            }

            for (int i = 1; i <= 4; i++)
            {
                analogLoop[i] = -1;
            }

            // ProcessReading and GetAnalog address slots by list index, while the clearing code
            // addresses the same arrays through their fields. Both views must refer to the same
            // objects, with rdgFilter0 at index 0.
            rdgFilter.Add(rdgFilter0);
            rdgFilter.Add(rdgFilter1);
            rdgFilter.Add(rdgFilter2);
            rdgFilter.Add(rdgFilter3);
            rdgFilter.Add(rdgFilter4);
            rdgFilter.Add(rdgFilter5);
            rdgFilter.Add(rdgFilter6);
            rdgFilter.Add(rdgFilter7);
            rdgFilter.Add(rdgFilter8);
            rdgFilter.Add(rdgFilter9);
            rdgFilter.Add(rdgFilter10);

            pwrFilter.Add(pwrFilter0);
            pwrFilter.Add(pwrFilter1);
            pwrFilter.Add(pwrFilter2);
            pwrFilter.Add(pwrFilter3);
            pwrFilter.Add(pwrFilter4);
            pwrFilter.Add(pwrFilter5);
            pwrFilter.Add(pwrFilter6);
            pwrFilter.Add(pwrFilter7);
            pwrFilter.Add(pwrFilter8);
            pwrFilter.Add(pwrFilter9);
            pwrFilter.Add(pwrFilter10);

            analogFilter.Add(analogFilter0);
            analogFilter.Add(analogFilter1);
            analogFilter.Add(analogFilter2);
            analogFilter.Add(analogFilter3);
            analogFilter.Add(analogFilter4);
            analogFilter.Add(analogFilter5);
            analogFilter.Add(analogFilter6);
            analogFilter.Add(analogFilter7);
            analogFilter.Add(analogFilter8);
            analogFilter.Add(analogFilter9);
            analogFilter.Add(analogFilter10);
        }


        /// <summary>
        /// Pulls one set of crystal and power readings into rdgFilterTmp and pwrFilterTmp and
        /// stores the driver's time stamp. The driver's return value is passed back unchanged, and
        /// OnTimedEvent keeps calling while it is nonzero.
        /// </summary>
        public int GetReadings()
        {
            int ret = 0;

            try
            {
                double[] timeT = new double[1];

                ret = Readings.IqmGetReadings(rdgFilterTmp, pwrFilterTmp, timeT);
                // Kept for OnTimedEvent, which puts it into the event arguments.
                timeStamp = timeT[0];
            }
            catch (DllNotFoundException)
            {

                // ret stays 0 here, so the timer loop ends instead of processing the buffer again.
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.DLL_LOAD_ERROR, ErrorStrings.DllError));
            }

            return ret;
        }

        /// <summary>
        /// Turns the reading held in the temporary buffers into published values. GetReadings must
        /// run first, and this method must run once per reading, because it advances the ring
        /// position rdgNum at the end.
        /// </summary>
        public void ProcessReading()
        {
            int loopNum;
            // Per-loop sums and counted-sensor totals for loops 1 to 18, stored at index loop - 1.
            sensorReading[] tempSumArray = new sensorReading[18];
            int[] counter = new int[18];

            // The newest driver reading is copied into the current ring slot before averaging. The
            // loops below read slots 1..filterCount, which holds the current slot.
            Array.Copy(rdgFilterTmp, rdgFilter[rdgNum], rdgFilterTmp.Length);
            Array.Copy(pwrFilterTmp, pwrFilter[rdgNum], pwrFilterTmp.Length);

            double tmp;
            for (int i = 1; i < 24 + 1; i++)
            {
                int index = i - 1;
                tmp = 0;
                for (int j = 1; j < filterCount + 1; j++)
                {
                    tmp += rdgFilter[j][(int) Index.rate, index];
                }
                // Rate is a moving average over the filled slots. Example: filterCount 3 with
                // rates 1.0, 1.2 and 1.1 gives 1.1.
                sensorArray[index].rate = tmp / filterCount;
                // This must follow the rate assignment, because RateDevSensor reads
                // sensorArray[index].rate.
                sensorArray[index].deviation = RateDevSensor(i);
                // Thickness, frequency and counts are taken from the newest reading only, not
                // averaged.
                sensorArray[index].thickness = rdgFilter[rdgNum][(int)Index.thickness, index];
                sensorArray[index].frequency = rdgFilter[rdgNum][(int)Index.frequency, index];
                sensorArray[index].counts = rdgFilter[rdgNum][(int)Index.counts, index];

                // A sensor adds to its loop's average only when it is assigned (loop above 0),
                // enabled, accepted by util.NumSensorValid and has a prms.Tooling entry above 0.
                // The checks below run only under that same condition.
                loopNum = GetSensorLoop(i);
                //count the total sensors on each loop
                if (loopNum > 0 && GetSensorEnabled(i) && util.NumSensorValid(i) && prms.Tooling[i] > 0)
                {
                    counter[loopNum - 1] = counter[loopNum - 1] + 1;
                    tempSumArray[loopNum - 1].rate = tempSumArray[loopNum - 1].rate + sensorArray[index].rate;
                    tempSumArray[loopNum - 1].deviation = tempSumArray[loopNum - 1].deviation + sensorArray[index].deviation;
                    tempSumArray[loopNum - 1].thickness = tempSumArray[loopNum - 1].thickness + sensorArray[index].thickness;
                    // Frequency and stability are checked on each counted reading, whatever the
                    // control mode.
                    CheckFreq(i);
                    CheckStability(i);

                    // Quality and control checks run only while ctrl.GetPIDMode reports true for
                    // this loop. CheckControl receives this sensor's own deviation, so any counted
                    // sensor within the control limit restarts the loop's control timer.
                    if (loopNum > 0 && GetSensorEnabled(i) && ctrl.GetPIDMode(loopNum))
                    {
                        CheckQuality(i);
                        CheckControl(loopNum, sensorArray[index].deviation);
                    }
                }

            }

            //sum the values for uniformity
            for (loopNum = 1; loopNum <= 18; loopNum++)
            {

                // Loops with no counted sensor publish zeros instead of dividing by a zero count.
                if (counter[loopNum - 1] > 0)
                {
                    // Example: two sensors on loop 2 with rates 1.0 and 1.4 give
                    // outputArray[1].rate of 1.2.
                    outputArray[loopNum - 1].rate = tempSumArray[loopNum - 1].rate / counter[loopNum - 1];
                    outputArray[loopNum - 1].deviation = tempSumArray[loopNum - 1].deviation / counter[loopNum - 1];
                    outputArray[loopNum - 1].thickness = tempSumArray[loopNum - 1].thickness / counter[loopNum - 1];

                }
                else
                {
                    outputArray[loopNum - 1].rate = 0;
                    outputArray[loopNum - 1].deviation = 0;
                    outputArray[loopNum - 1].thickness = 0;
                }

                double tPower = 0;
                for (int i = 1; i <= filterCount; i++)
                {
                    tPower += pwrFilter[i][loopNum - 1];
                }

                // Power is averaged over the same filled slots and multiplied by 100. Example:
                // 0.25 and 0.35 with filterCount 2 give 30. It is computed for all 18 outputs,
                // even those with no counted sensor.
                outputArray[loopNum - 1].power = tPower / filterCount * 100;
            }

            // rdgNum walks the ring of slots 1..filterSize, and slot 0 is never used. filterCount
            // follows rdgNum upward until it reaches filterSize, so early averages divide only by
            // the slots filled so far. Example with filterSize 4: after readings 1, 2 and 3,
            // filterCount is 2, 3 and 4. From then on it stays at 4 while rdgNum wraps 4 to 1.
            if (rdgNum == filterSize)
            {
                rdgNum = 1;
            }
            else
            {
                rdgNum++;
                if (filterCount < filterSize)
                {
                    filterCount = rdgNum;
                }
            }
        }

        /// <summary>
        /// Reads the four analog channels and power into the current ring slot and writes their
        /// filtered averages into the caller's array, which needs at least 4 elements; the
        /// parameter hides the analogArray field. It uses rdgNum and filterCount as ProcessReading
        /// left them and doesn't advance them. When the driver returns 0 or less, or the library is
        /// missing, the caller's array is left unchanged.
        /// </summary>
        public int GetAnalog(ref double[] analogArray)
        {
            int ret = 0;

            try
            {
                ret = Readings.Sif142GetAnReadings(analogFilterTmp, pwrFilterTmp);

                // Both copies go into the slot at rdgNum, the same slot the next ProcessReading
                // writes.
                Array.Copy(analogFilterTmp, analogFilter[rdgNum], analogFilterTmp.Length);
                Array.Copy(pwrFilterTmp, pwrFilter[rdgNum], pwrFilterTmp.Length);
            }
            catch (DllNotFoundException)
            {
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.DLL_LOAD_ERROR, ErrorStrings.DllError));
            }
            if (ret > 0)
            {



                double tmp;
                for (int j = 0; j <= 3; j++)
                {
                    tmp = 0;
                    for (int i = 1; i <= filterCount; i++)
                    {
                        tmp += analogFilter[i][j];
                    }
                    // Example: channel values 2.0 and 4.0 with filterCount 2 average to 3.0.
                    analogArray[j] = tmp / filterCount;
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes a proposed map, senLoop, indexed 1 to 24 with output numbers or -1. Analog
        /// channels that share an output with any proposed sensor are released first, so sensors
        /// win such clashes. It then builds the driver's zero-based map and sends it; on a 0 return
        /// it copies the proposal into sensorLoop for enabled sensors, and otherwise it reports the
        /// driver's code. It returns the driver's status, or DLL_LOAD_ERROR.
        /// </summary>
        public int SendMapSensors(int[] senLoop)
        {

            // Driver map indexed by zero-based physical sensor, whose values are zero-based output
            // numbers or negative for none.
            int[] mapSen = new int[25];
            int ret = 0;

            //keep in mind that we have to check the mapping of the
            //previous call to Sif142MapSensors and see if it still returns
            //the same values.  
            for (int i = 1; i <= 4; i++)
            {
                // Releasing goes through SetAnalogLoop, which resends the analog map at once,
                // before the sensor map is sent.
                if (GetAnalogLoop(i) >= 0)
                {
                    for (int j = 1; j <= 24; j++)
                    {
                        if (GetAnalogLoop(i) == senLoop[j])
                        {
                            SetAnalogLoop(i, -1);
                            break;
                        }

                    }
                }
            }

            //return values are sensor -1 or -2
            //see sif142 documentation
            //sets the logical sensors to point to correct
            //physical sensors
            //check against the settings for dual sensors
            for (int i = 0; i < 24; i++)
            {
                int addIndex = i + 1;
                // NumSensorValid takes the zero-based index i here. Example values: output 3
                // becomes 2, an unassigned sensor (-1) becomes -2, and a sensor outside the card
                // range becomes -1.
                if (NumSensorValid(i))
                {
                    mapSen[i] = senLoop[addIndex] - 1;
                    //prioritze on the dual sensor
                    //ie og sensor #3 is loop 4 but if 
                    //dual sensor #2 is on loop 2
                    //then change mapping to -1
                    //to disable that sensor
                    //also change the og mapping

                    //recall that sensorLoop = senLoop at entry

                    if (i % 2 == 1 && GetSensorDual(addIndex))
                    {
                        // For the second sensor of a dual pair (even sensor number, odd i), the
                        // first sensor's output wins. Example: sensors 3 and 4 are dual and sensor
                        // 3 is on output 2, so mapSen[3] becomes 1 whatever senLoop[4] holds, and
                        // sensorLoop[4] is set to 2 before the driver is called.
                        mapSen[i] = senLoop[addIndex - 1] - 1;
                        sensorLoop[addIndex] = senLoop[addIndex - 1];
                    }
                }
                else
                {
                    mapSen[i] = -1;
                }

                // This runs after the dual rule, so a disabled sensor is sent as -1 in every case.
                if (!GetSensorEnabled(addIndex))
                {
                    mapSen[i] = -1;
                }
            }


            try
            {
                ret = Readings.Sif142MapSensors(mapSen);
                if (ret == 0)
                {
                    //if we get to this point then we know
                    //we are ok for passing in values
                    for (int i = 1; i <= 24; i++)
                    {

                        // Disabled sensors keep their previous entry, so a later map built from
                        // sensorLoop still carries their last output.
                        if (GetSensorEnabled(i))
                        {
                            sensorLoop[i] = senLoop[i];
                        }
                    }
                }
                else
                {
                    // A nonzero driver status is reported with the map error text and returned to
                    // the caller.
                    err.OnSQMError(new SQMErrorEventArgs(ret, UnreslovedMapSensorErrorString));
                }
            }
            catch (DllNotFoundException)
            {
                ret = (int)Errors.ErrorReference.DLL_LOAD_ERROR;
                err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.DllError));
            }

            return ret;
        }

        /// <summary>
        /// Returns 1 if two analog channels 1..4 in lAnalogLoop name the same output, and then sends
        /// nothing. Negative entries are unassigned and never clash. Otherwise it sends the map, in
        /// which index is the channel minus 1 and the value is the output minus 1, and keeps it in
        /// analogLoop only when the driver accepts it by returning 0.
        /// </summary>
        public int SendMapAnalog(int[] lAnalogLoop)
        {


            // ret doubles as the clash flag. The first duplicate sets it to 1, which then stops
            // the driver call from running.
            int ret = 0;
            for (int i = 1; i <= 4; i++)
            {
                if (lAnalogLoop[i] >= 0)
                {
                    //test against other map outputs
                    for (int j = (i + 1); j <= 4; j++)
                    {
                        if (lAnalogLoop[i] == lAnalogLoop[j])
                        {
                            ret = 1;
                            break;
                        }
                    }
                }
            }

            if (ret == 0)
            {
                // Only the first four entries are filled, with channel i at index i - 1. An
                // unassigned channel (-1) is sent as -2.
                int[] mapAn = new int[25];
                for (int i = 1; i <= 4; i++)
                {
                    mapAn[i - 1] = lAnalogLoop[i] - 1;
                }

                try
                {
                    ret = Readings.Sif142MapAnSensors(mapAn);
                    if (ret == 0)
                    {
                        for (int i = 1; i <= 4; i++)
                        {
                            analogLoop[i] = lAnalogLoop[i];
                        }
                    }
                    else
                    {
                        err.OnSQMError(new SQMErrorEventArgs(ret, UnreslovedAnMapSensorErrorString));
                    }
                }
                catch (DllNotFoundException)
                {
                    ret = (int)Errors.ErrorReference.DLL_LOAD_ERROR;
                    err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.DllError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Zeroes each sensor accepted by util.NumSensorValid, then each output accepted by either
        /// util.NumOutputValid overload. Each successful zero calls ClearBuff, so the driver queue
        /// is drained and the filter restarted after every step.
        /// </summary>
        public void ZeroAll()
        {
            for (int i = 1; i <= 24; i++)
            {
                if (util.NumSensorValid(i))
                {
                    this.ZeroSensor(i);
                }
            }

            for (int i = 1; i <= 18; i++)
            {
                if (util.NumOutputValid(i) || util.NumOutputValid(i, prms.NumCards, prms.Revision[7]))
                {
                    this.ZeroThickness( i);
                }
            }
        }



        /// <summary>
        /// Zeroes one sensor's thickness; it takes a 1-based sensor number and passes it to the
        /// driver zero-based. It returns 0 on success, INVALID_SENSOR_NUM when validation fails,
        /// ZERO_THICKNESS_UNKNOWN_ERROR for any nonzero driver status, or DLL_LOAD_ERROR, and also
        /// reports each failure through err.
        /// </summary>
        public int ZeroSensor(int sensor)
        {
            int ret;

            if (!util.ValidateSensorNum(sensor))
            {
                ret = (int)Errors.ErrorReference.INVALID_SENSOR_NUM;
                err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.SensorNum));
            }
            else
            {
                try
                {
                    ret = Sif142ZeroSensor(sensor - 1);

                    // After a successful zero, the queued readings and the filter history still
                    // hold the old thickness, so ClearBuff discards both.
                    if (ret == 0)
                        this.ClearBuff();
                    else
                    {
                        ret = (int)Errors.ErrorReference.ZERO_THICKNESS_UNKNOWN_ERROR;
                        err.OnSQMError(new SQMErrorEventArgs(ret, UnexpectedZeroThickness));
                    }

                }
                catch (DllNotFoundException)
                {
                    ret = (int)Errors.ErrorReference.DLL_LOAD_ERROR;
                    err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.DllError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Zeroes thickness for a 1-based output number, which goes to the driver zero-based;
        /// validation also receives loop - 1. Return values and error reports follow the same
        /// pattern as ZeroSensor.
        /// </summary>
        public int ZeroThickness(int loop)
        {
            int ret;

            if (!util.ValidateOutputNum(loop - 1))
            {
                ret = (int)Errors.ErrorReference.INVALID_OUTPUT_NUM;
                err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.OutputNum));
            }
            else
            {
                try
                {
                    ret = Sif142Zero2(loop - 1);

                    if (ret == 0)
                        this.ClearBuff();
                    else
                    {
                        ret = (int)Errors.ErrorReference.ZERO_THICKNESS_UNKNOWN_ERROR;
                        err.OnSQMError(new SQMErrorEventArgs(ret, UnexpectedZeroThickness));
                    }
                }
                catch (DllNotFoundException)
                {
                    ret = (int)Errors.ErrorReference.DLL_LOAD_ERROR;
                    err.OnSQMError(new SQMErrorEventArgs(ret, ErrorStrings.DllError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Clears the monitoring counters and error bits for sensors and outputs, restarts the
        /// control timers at the current time, and resends the sensor map from sensorLoop.
        /// </summary>
        public void ClearStatus()
        {

            for (int i = 0; i <= 24; i++)
            {
                failCount[i] = 0;
                qualityCount[i] = 0;
                qualityIndex[i] = 0;
                stabilitySum[i] = 0;
                lastFreq[i] = 0;
                // Zeroing the word clears every bit at once, DISABLED included, without raising
                // the per-bit events.
                sensorError[i] = 0;
                for (int j = 0; j < 18; j++)
                {
                    qualityDev[i, j] = 0;
                }
            }

            for (int i = 0; i <= 18; i++)
            {
                outputStatus[i] = 0;
                // Starting at the current time means CheckControl measures its limit from this
                // reset.
                controlErrTimer[i] = DateTime.Now;
            }

            // Every sensor is enabled again, so the driver map is sent anew and each sensor is
            // reported OK.
            this.SendMapSensors(sensorLoop);
            // After each sensor is reported OK, the second sensor of a dual pair is disabled
            // again. That sets its DISABLED bit, resends the map and raises a Disable event.
            for (int i = 1; i <= 24; i++)
            {
                err.OnSQMSensor(new SQMSensorEventArgs(SensorError.OK, GetSensorName(i) + " Sensor OK.", i));

                if (i % 2 == 0 && sensorDual[i])
                {
                    SetSensorEnabled(i, false);
                }
            }

        }

        /// <summary>
        /// Counts negative frequencies up and other readings down, holding the count between 0 and
        /// the loop's SensorFailLimit; a limit of 0 or less turns the check off. Example with limit
        /// 3: negative, negative, good, negative, negative step the count 1, 2, 1, 2, 3, and the
        /// last step sets the FREQUENCY error. Three good readings then bring the count back to 0
        /// and clear the error.
        /// </summary>
        private void CheckFreq(int sensor)
        {
            // failCount is indexed zero-based, while the other per-sensor arrays in these checks
            // use the sensor number.
            int index = sensor - 1;

            if (GetSensorLoop(sensor) >= 0 && prms.SensorFailLimit[GetSensorLoop(sensor)] > 0)
            {

                if (sensorArray[index].frequency < 0)
                {
                    if (failCount[index] < prms.SensorFailLimit[GetSensorLoop(sensor)])
                    {
                        failCount[index] = failCount[index] + 1;

                        if (failCount[index] == prms.SensorFailLimit[GetSensorLoop(sensor)])
                            SetSensorError(sensor, (int)Parameters.ErrorType.FREQUENCY, true);


                    }
                }
                else if (failCount[index] > 0)
                {
                    failCount[index] = failCount[index] - 1;

                    if (failCount[index] == 0)
                        SetSensorError(sensor, (int)Parameters.ErrorType.FREQUENCY, false);
                }
            }

        }

        /// <summary>
        /// Percent deviation of the sensor's filtered rate from its loop's setpoint in prms.Rate.
        /// Example: rate 1.1 against setpoint 1.0 gives 10. With a setpoint of 0 the raw rate is
        /// returned, capped at 100, and an unassigned sensor gives 0.
        /// </summary>
        private double RateDevSensor(int sensor)
        {
            double tmp;
            if (GetSensorLoop(sensor) >= 0)
            {
                if (prms.Rate[GetSensorLoop(sensor)] != 0)
                    tmp = (sensorArray[sensor-1].rate - prms.Rate[GetSensorLoop(sensor)]) * 100 / prms.Rate[GetSensorLoop(sensor)];
                else if (sensorArray[sensor - 1].rate > 100)
                    tmp = 100;
                else
                    tmp = sensorArray[sensor - 1].rate;

            }
            else
                tmp = 0;

            return tmp;
        }

        /// <summary>
        /// Keeps a ring of the last 16 deviations per sensor and compares the size of their mean
        /// with the loop's SensorQuality limit. Each result over the limit raises qualityCount and
        /// each one within it lowers the count; reaching SensorQualityLimit sets QUALITY. Once that
        /// bit is set the check is skipped, so only ClearStatus clears it. The ring starts at
        /// zeros: four readings at 8 give 32 / 16 = 2.
        /// </summary>
        private void CheckQuality(int sensor)
        {
            double dTmp = 0;
            if (GetSensorLoop(sensor) >= 0 && GetSensorEnabled(sensor) && !GetSensorError(sensor, (int)Parameters.ErrorType.FREQUENCY) && prms.SensorQualityLimit[GetSensorLoop(sensor)] > 0 && prms.SensorQuality[GetSensorLoop(sensor)] > 0 && !GetSensorError(sensor, (int)Parameters.ErrorType.QUALITY))
            {
                qualityDev[sensor, qualityIndex[sensor]] = RateDevSensor(sensor);

                qualityIndex[sensor] = (qualityIndex[sensor] + 1) % 16;

                for (int i = 0; i <= 15; i++)
                {
                    dTmp = dTmp + qualityDev[sensor, i];
                }

                if (Math.Abs(dTmp / 16) >= prms.SensorQuality[GetSensorLoop(sensor)])
                {
                    if (qualityCount[sensor] < prms.SensorQualityLimit[GetSensorLoop(sensor)])
                    {
                        qualityCount[sensor] = qualityCount[sensor] + 1;
                        //if the quality limit of checks out of spec is reached we fail
                        if (qualityCount[sensor] == prms.SensorQualityLimit[GetSensorLoop(sensor)])
                            SetSensorError(sensor, (int)Parameters.ErrorType.QUALITY, true);

                    }
                }
                else if (qualityCount[sensor] > 0)
                {
                    qualityCount[sensor] = qualityCount[sensor] - 1;
                }

            }
        }

        /// <summary>
        /// Flags upward frequency jumps and ignores downward ones. A single step above
        /// SensorStabilitySingle sets STAB_SINGLE, and the running sum reaching
        /// SensorStabilityLimit sets STAB_SUM. Example with a single limit of 25 and a sum limit of
        /// 50: a step of 30 sets STAB_SINGLE, and a following step of 20 brings the sum to 50 and
        /// sets STAB_SUM.
        /// </summary>
        private void CheckStability(int sensor)
        {

            double tmp;

            if (GetSensorLoop(sensor) >= 0 && GetSensorEnabled(sensor) && !GetSensorError(sensor, (int)Parameters.ErrorType.FREQUENCY))
            {
                if (prms.SensorStabilityLimit[GetSensorLoop(sensor)] > 0 || prms.SensorStabilitySingle[GetSensorLoop(sensor)] > 0)
                {
                    // The first reading after a reset seeds lastFreq, so its step is 0 and it
                    // can't raise an error.
                    if (lastFreq[sensor] == 0)
                    {
                        lastFreq[sensor] = sensorArray[sensor - 1].frequency;
                    }

                    tmp = sensorArray[sensor - 1].frequency - lastFreq[sensor];

                    if (tmp > 0)
                    {

                        if (!GetSensorError(sensor, (int)Parameters.ErrorType.STAB_SINGLE) && prms.SensorStabilitySingle[GetSensorLoop(sensor)] > 0 && tmp > prms.SensorStabilitySingle[GetSensorLoop(sensor)])
                            SetSensorError(sensor, (int)Parameters.ErrorType.STAB_SINGLE, true);

                        if (!GetSensorError(sensor, (int)Parameters.ErrorType.STAB_SUM))
                        {
                            // The cast drops fractions, so a step of 0.7 adds nothing to the sum.
                            stabilitySum[sensor] = stabilitySum[sensor] + (int)tmp;

                            if (prms.SensorStabilityLimit[GetSensorLoop(sensor)] > 0 && stabilitySum[sensor] >= prms.SensorStabilityLimit[GetSensorLoop(sensor)])
                            {
                                SetSensorError(sensor, (int)Parameters.ErrorType.STAB_SUM, true);
                            }
                        }

                    }
                }
            }

            // This is updated even when the checks are skipped, so the next step is measured from
            // the latest reading.
            lastFreq[sensor] = sensorArray[sensor - 1].frequency;
        }

        /// <summary>
        /// Raises the CONTROL event for an output when deviations stay outside plus or minus
        /// ControlError for more than ControlErrorLimit seconds, as measured by util.DiffSeconds.
        /// The timer holds the last time a deviation was within limits. Example: with ControlError
        /// 5 and limit 10, a deviation held at 7 for 11 seconds raises the event. Once the event is
        /// set, the check stops until the bit is cleared.
        /// </summary>
        private void CheckControl(int output, double dev)
        {
            if (prms.ControlErrorLimit[output] > 0 && prms.ControlError[output] > 0 && GetOutputEvent(output, (int)Parameters.ErrorType.CONTROL) == false)
            {
                // Year 1 marks a DateTime that was never set, so the timer starts now instead of
                // reporting a huge elapsed time.
                if (controlErrTimer[output].Year == 1)
                    controlErrTimer[output] = DateTime.Now;

                if (Math.Abs(dev) <= prms.ControlError[output])
                    controlErrTimer[output] = DateTime.Now;

                if (util.DiffSeconds(controlErrTimer[output], DateTime.Now) > prms.ControlErrorLimit[output])
                    SetOutputEvent(output,(int)Parameters.ErrorType.CONTROL,true);


            }
        }

        /// <summary>
        /// A sensor counts as enabled when its DISABLED bit is clear; its other error bits don't
        /// matter here. An invalid number reports an error and returns false.
        /// </summary>
        public bool GetSensorEnabled(int sensor)
        {
            bool ret = false;

            if (util.ValidateSensorNum(sensor))
            {
                ret = !GetSensorError(sensor, (int)Parameters.ErrorType.DISABLED);
            }
            else
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));

            return ret;
        }

        /// <summary>
        /// Enabling resets the sensor's frequency, quality and stability history so old counts
        /// can't fail it again at once, but it leaves other error bits set. The DISABLED bit
        /// changes through SetSensorError, which resends the map when the bit is set, or when
        /// clearing it leaves no bits.
        /// </summary>
        public void SetSensorEnabled(int sensor, bool state)
        {
            if (util.ValidateSensorNum(sensor))
            {

                if (state)
                {
                    failCount[sensor - 1] = 0;
                    qualityCount[sensor] = 0;
                    qualityIndex[sensor] = 0;
                    for (int i = 0; i <= 15; i++)
                    {
                        qualityDev[sensor, i] = 0;
                    }
                    stabilitySum[sensor] = 0;
                    lastFreq[sensor] = 0;
                }

                SetSensorError(sensor, (int)Parameters.ErrorType.DISABLED, !state);

            }
            else
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));


        }

        /// <summary>
        /// Assigns an analog channel (1 to 4) to an output, or passes -1 to release it. Any other
        /// channel already on that output is released in the proposal, so the output is held by
        /// this channel alone. The whole proposal goes to SendMapAnalog, which updates analogLoop
        /// when the driver accepts it.
        /// </summary>
        public void SetAnalogLoop(int analog, int output)
        {

            int[] outLoop = new int[5];

            if (util.ValidateOutputNum(output) || output == -1)
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (analogLoop[i] == output)
                    {
                        outLoop[i] = -1;
                    }
                    else
                    {
                        outLoop[i] = analogLoop[i];
                    }
                }

                //assign new sensor to loop
                outLoop[analog] = output;
                SendMapAnalog(outLoop);
            }
            else
            {
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_OUTPUT_NUM, ErrorStrings.OutputNum));
            }
        }


        /// <summary>
        /// Returns the channel's output number, or -1 when it is unassigned. A channel outside 1 to
        /// 4 also gives -1 and reports an invalid-number error.
        /// </summary>
        public int GetAnalogLoop(int analog)
        {
            int ret;
            if (analog >= 1 && analog <= 4)
            {
                ret = analogLoop[analog];
            }
            else
            {
                ret = -1;
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));
            }
            return ret;
        }

        /// <summary>
        /// Copies the current sensor map, changes one sensor's output (-1 unassigns it) and sends
        /// the whole map through SendMapSensors. This method doesn't write sensorLoop itself.
        /// </summary>
        public void SetSensorLoop(int sensor, int output)
        {
            if (util.ValidateSensorNum(sensor))
            {
                if (util.ValidateOutputNum(output) || output == -1)
                {

                    int[] outLoop = new int[25];
                    for (int i = 1; i <= 24; i++)
                    {
                        outLoop[i] = sensorLoop[i];
                    }

                    //assign new sensor to loop
                    outLoop[sensor] = output;
                    SendMapSensors(outLoop);
                }
                else
                {
                    err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_OUTPUT_NUM, ErrorStrings.OutputNum));
                }

            }
            else
            {
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));
            }
        }


        /// <summary>
        /// Returns the sensor's output number, or -1 when the sensor is unassigned or the number is
        /// invalid; an invalid number also reports an error. Callers that test for &gt;= 0 treat
        /// both cases alike.
        /// </summary>
        public int GetSensorLoop(int sensor)
        {
            int ret;
            if (util.ValidateSensorNum(sensor))
            {
                ret = sensorLoop[sensor];
            }
            else
            {
                ret = -1;
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));
            }
            return ret;
        }

        /// <summary>
        /// Checks a zero-based sensor index against the fitted hardware. With NumCards 0, indexes 0
        /// to 24 pass; otherwise the limit is NumCards times NumSensorsPerCard. Example: 2 cards of
        /// 6 sensors accept indexes 0 to 11.
        /// </summary>
        public bool NumSensorValid(int sensor)
        {
            bool ret;
            if (prms.NumCards == 0 && sensor >= 0 && sensor <= 24)
            {
                ret = true;
            }
            else if (sensor >= 0 && sensor < prms.NumCards * prms.NumSensorsPerCard)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Changes one error bit of a sensor and reports the change. A call that matches the
        /// current bit does nothing, so each event is raised once per transition. When setting a
        /// bit, only DISABLED resends the sensor map; clearing resends it and reports OK once no
        /// bits remain.
        /// </summary>
        private void SetSensorError(int sensor, int error, bool state)
        {

            if (GetSensorError(sensor, error) != state)
            {
                if (state)
                {
                    util.BitSetInteger(ref sensorError[sensor], error);

                    switch (error)
                    {
                        case ((int)Parameters.ErrorType.DISABLED):
                            this.SendMapSensors(sensorLoop);
                            err.OnSQMSensor(new SQMSensorEventArgs(SensorError.Disable, GetSensorName(sensor) + " Sensor Disabled.", sensor));
                            break;
                        case ((int)Parameters.ErrorType.FREQUENCY):
                            err.OnSQMSensor(new SQMSensorEventArgs(SensorError.Fail, GetSensorName(sensor) + " Crystal Failure.", sensor));
                            break;
                        case ((int)Parameters.ErrorType.QUALITY):
                            err.OnSQMSensor(new SQMSensorEventArgs(SensorError.Quality, GetSensorName(sensor) + " Quality Failure.", sensor));
                            break;
                        case ((int)Parameters.ErrorType.STAB_SINGLE):
                            err.OnSQMSensor(new SQMSensorEventArgs(SensorError.StabilityOne, GetSensorName(sensor) + " Stability single failure.", sensor));
                            break;
                        case ((int)Parameters.ErrorType.STAB_SUM):
                            err.OnSQMSensor(new SQMSensorEventArgs(SensorError.StabilitySum, GetSensorName(sensor) + " Stability sum failure.", sensor));
                            break;
                        default:
                            break;
                    }

                    // When a sensor faults, the other sensors on its output are scanned. If none
                    // is still enabled with a good crystal, a READINGS event is raised for the
                    // output.
                    if (GetSensorLoop(sensor) >= 0 && GetOutputEvent(GetSensorLoop(sensor), (int)Parameters.ErrorType.READINGS) == false)
                    {
                        //check if all sensors on the loop are disabled
                        int i;
                        // The faulted sensor is scanned too. A stability error leaves it enabled
                        // with no crystal or quality failure, so a stability fault alone never
                        // raises READINGS.
                        for (i = 1; i <= 24; i++)
                        {
                            if (GetSensorLoop(i) == GetSensorLoop(sensor) && GetSensorEnabled(i) && !GetSensorError(i, (int)Parameters.ErrorType.FREQUENCY) && !GetSensorError(i, (int)Parameters.ErrorType.QUALITY))
                            {
                                break;
                            }
                        }

                        // i reaches 25 only if the scan finished without finding an enabled sensor
                        // free of crystal and quality failures on the loop.
                        if (i == 25)
                            SetOutputEvent(GetSensorLoop(sensor), (int)Parameters.ErrorType.READINGS, true);

                    }




                }
                else
                {
                    // Clearing one bit leaves the others set; the map is resent and OK reported
                    // only when the whole word reaches 0.
                    util.BitClearInteger(ref sensorError[sensor], error);

                    if (sensorError[sensor] == 0)
                    {
                        this.SendMapSensors(sensorLoop);
                        err.OnSQMSensor(new SQMSensorEventArgs(SensorError.OK, GetSensorName(sensor) + " Sensor OK.", sensor));
                    }
                }

            }
        }

        /// <summary>
        /// The sensor number is not range-checked here; indexes 0 to 24 fit the array.
        /// </summary>
        public bool GetSensorError(int sensor, int error)
        {

            return util.BitTestInteger(sensorError[sensor], error);
        }

        /// <summary>
        /// Returns the whole bit word; 0 means no error of any kind, DISABLED included.
        /// </summary>
        public int GetSensorErrorWord(int sensor)
        {
            return sensorError[sensor];
        }


        public int GetFilterSize()
        {
            return filterSize;
        }

        /// <summary>
        /// Values of rdgFilterMax and above are clamped to rdgFilterMax - 1, the most readings the
        /// slots 1..10 hold, and values of 0 or less keep the old size.
        /// The filter is cleared and restarted in every case.
        /// </summary>
        public void SetFilterSize(int value)
        {
            if (value > 0)
            {
                if (value < rdgFilterMax)
                {
                    filterSize = value;
                }
                else
                {
                    filterSize = rdgFilterMax - 1;
                }
            }

            // Only rows 0 to 2 (rate, thickness, frequency) of the crystal slots are zeroed.
            // Because rdgNum and filterCount restart at 1 and ProcessReading writes a slot before
            // averaging over it, its averages don't read values left from before the reset.
            for (int i = 0; i < 24; i++)
            {
                for (int ii = 0; ii < 3; ii++)
                {
                    rdgFilter0[ii, i] = 0;
                    rdgFilter1[ii, i] = 0;
                    rdgFilter2[ii, i] = 0;
                    rdgFilter3[ii, i] = 0;
                    rdgFilter4[ii, i] = 0;
                    rdgFilter5[ii, i] = 0;
                    rdgFilter6[ii, i] = 0;
                    rdgFilter7[ii, i] = 0;
                    rdgFilter8[ii, i] = 0;
                    rdgFilter9[ii, i] = 0;
                    rdgFilter10[ii, i] = 0;
                }
            }
            // Slot 1 with a one-slot average is the same state the fields start with.
            rdgNum = 1;
            filterCount = 1;
        }


        /// <summary>
        /// Sets an output event bit and raises its event when the bit was clear; a call with state
        /// false clears the bit without an event. Only READINGS and CONTROL have messages, and each
        /// names the output through prms.GetOutputName.
        /// </summary>
        private void SetOutputEvent(int output, int error, Boolean state)
        {
            if (state && GetOutputEvent(output, error) == false)
            {
                util.BitSetInteger(ref outputStatus[output], error);
                switch (error)
                {
                    case ((int)Parameters.ErrorType.READINGS):
                        err.OnSQMOutput(new SQMOutputEventArgs((int)Parameters.ErrorType.READINGS, "All crystals failed on " + prms.GetOutputName(output) + "!", output));
                        break;
                    case ((int)Parameters.ErrorType.CONTROL):
                        err.OnSQMOutput(new SQMOutputEventArgs((int)Parameters.ErrorType.CONTROL, "Control error on " + prms.GetOutputName(output) + "!", output));
                        break; 
                }

            }
            else
            {
                util.BitClearInteger(ref outputStatus[output], error);
            }
        }

        private Boolean GetOutputEvent(int output, int error)
        {
            return util.BitTestInteger(outputStatus[output], error);
        }

        /// <summary>
        /// Returns the name set for sensor 1 to 24, which defaults to "Sensor n". An invalid number
        /// gives an empty string and an error report.
        /// </summary>
        public string GetSensorName(int sensor)
        {
            string ret;
            if (util.ValidateSensorNum(sensor))
            {
                ret = sensorName[sensor];
            }
            else
            {
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));
                ret = "";
            }
            return ret;
        }

        public void SetSensorName(int sensor, string value)
        {
            if (util.ValidateSensorNum(sensor))
            {
                sensorName[sensor] = value;
            }
            else
            {
                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.INVALID_SENSOR_NUM, ErrorStrings.SensorNum));
            }
        }

        /// <summary>
        /// Reads the dual flag by index without a range check.
        /// </summary>
        public bool GetSensorDual(int index)
        {
            return sensorDual[index];
        }

        /// <summary>
        /// Dual sensors are set in pairs. An odd index also sets index + 1 and an even index also
        /// sets index - 1. Example: 1 sets 2, and 4 sets 3.
        /// </summary>
        public void SetSensorDual(int index, bool state)
        {
            sensorDual[index] = state;

            if (index % 2 == 1)
                sensorDual[index + 1] = state;
            else
                sensorDual[index - 1] = state;
        }

        /// <summary>
        /// Calls Sif142GetReadings until it returns 0 or less and throws the values away. It then
        /// restarts the crystal filter as SetFilterSize does, without changing filterSize.
        /// ZeroSensor and ZeroThickness call it so thickness from before the zero doesn't reach an
        /// average.
        /// </summary>
        public void ClearBuff()
        {
            try
            {
                while (Readings.Sif142GetReadings(rdgFilterTmp, pwrFilterTmp) > 0)
                {

                }
            }
            catch (DllNotFoundException)
            {

                err.OnSQMError(new SQMErrorEventArgs((int)Errors.ErrorReference.DLL_LOAD_ERROR, ErrorStrings.DllError));
            }

            for (int i = 0; i < 24; i++)
            {
                for (int ii = 0; ii < 3; ii++)
                {
                    rdgFilter0[ii, i] = 0;
                    rdgFilter1[ii, i] = 0;
                    rdgFilter2[ii, i] = 0;
                    rdgFilter3[ii, i] = 0;
                    rdgFilter4[ii, i] = 0;
                    rdgFilter5[ii, i] = 0;
                    rdgFilter6[ii, i] = 0;
                    rdgFilter7[ii, i] = 0;
                    rdgFilter8[ii, i] = 0;
                    rdgFilter9[ii, i] = 0;
                    rdgFilter10[ii, i] = 0;
                }
            }

            filterCount = 1;
            rdgNum = 1;
        }

        /// <summary>
        /// aTimer is static, so a single timer is shared by all instances of the class. Its Elapsed
        /// handler runs on a thread-pool thread.
        /// </summary>
        public void InitTimer()
        {
            aTimer = new System.Timers.Timer(10);


            // Hook up the Elapsed event for the timer. 

            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimedEvent);
            aTimer.Enabled = true;

            GC.KeepAlive(aTimer);
        }

        //when the timer goes off get the readings.
        //Timer behaves like an interrupt and has to be shut down
        //while we are processing the readings
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {

            int retVal = 0;


            // The timer is stopped while the driver queue is drained, so a second Elapsed callback
            // cannot run ProcessReading at the same time and overwrite the shared filter slots. It
            // is re-enabled after GetReadings returns 0, and also when a subscriber or the
            // processing throws, so the readings go on.
            aTimer.Enabled = false;

            try
            {
                // Each nonzero return means a reading is waiting. The loop processes and publishes
                // readings until the driver returns 0, so one tick can publish several.
                while ((retVal = GetReadings()) != 0)
                {
                    ProcessReading();
                    ReadEventArgs rdgEvArgs = new ReadEventArgs();
                    rdgEvArgs.SensorReadings = sensorArray;
                    rdgEvArgs.OutputReadings = outputArray;
                    rdgEvArgs.TimeStamp = timeStamp;
                    // ReadTime backdates a reading by Period times (retVal - 1) seconds, treating
                    // retVal as the count of readings still queued, this one included. The product
                    // is cast to long before scaling by 10,000,000 ticks per second, so only whole
                    // seconds remain. Example: Period 2 and retVal 3 give a time 4 seconds
                    // earlier.
                    rdgEvArgs.ReadTime = DateTime.Now - new TimeSpan((long)(prms.Period * (retVal - 1))*10000000);
                    this.OnSqmReadEvent(rdgEvArgs);
                }
            }
            finally
            {
                aTimer.Enabled = true;
            }
        }


        protected virtual void OnSqmReadEvent(ReadEventArgs e)
        {

            // Copying the delegate to a local means a handler removed by another thread between
            // the null check and the call can't cause a NullReferenceException.
            EventHandler<ReadEventArgs> handler = SqmRdEvent;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
