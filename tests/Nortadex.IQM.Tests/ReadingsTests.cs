/*
 * Drives the Readings part of the simulated card driver through the DllInterface that DeviceTest
 * creates and stops for each test, and checks what it reports. Readings are taken either one at a
 * time with NextReading or from the first event of the readings timer with FirstTimedReading.
 * Sensor and output status events raised on Err are gathered into two lists, so tests can check
 * the order and text of failures and recoveries. Several tests change Prms limits or the Om init
 * values after StartMeasuring, so those values must be set before the readings they are meant to
 * affect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nortadex.IQM.DllInterface;
using Xunit;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.Tests
{
    public class ReadingsTests : DeviceTest
    {
        private readonly List<SQMSensorEventArgs> sensorEvents = new List<SQMSensorEventArgs>();
        private readonly List<SQMOutputEventArgs> outputEvents = new List<SQMOutputEventArgs>();

        /// <summary>
        /// xUnit builds a new instance for each test, so both event lists begin empty and hold only
        /// the events of that one test.
        /// </summary>
        public ReadingsTests()
        {
            sqm.Err.SQMSensorEvent += (s, e) => sensorEvents.Add(e);
            sqm.Err.SQMOutputEvent += (s, e) => outputEvents.Add(e);
        }

        [Fact]
        public void TimedReadingsGiveRatesFromPowerAndToolingAndOutputAverages()
        {
            // Sensor 2 at tooling 50 % joins sensor 1 on output 1, so the output's rate is the
            // mean of both sensors. At 20 % power that gives 20 and 10, and a mean of 15. Sensor 3
            // is not mapped, so its rate stays 0.
            StartMeasuring();
            sqm.Mtrl.SendMaterial(2, 1, 1, 50);
            sqm.Rd.SetSensorLoop(2, 1);
            sqm.Cl.SendPower(1, 20);
            // A subscriber that throws does not stop the readings that follow.
            bool thrown = false;
            // Delegates run in the order they were added, so this handler throws before the
            // handler that FirstTimedReading adds sees the first raise.
            sqm.Rd.SqmRdEvent += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException(); } };
            ReadEventArgs reading = FirstTimedReading();
            Assert.Equal(20, reading.SensorReadings[0].rate, 6);
            Assert.Equal(10, reading.SensorReadings[1].rate, 6);
            Assert.Equal(0, reading.SensorReadings[2].rate);
            Assert.Equal(15, reading.OutputReadings[0].rate, 6);
            Assert.Equal(20, reading.OutputReadings[0].power, 6);
        }

        [Fact]
        public void FilteredRateIsTheMeanOfTheReadingsInTheFilter()
        {
            StartMeasuring();
            // With a filter of 4, the fifth power of 10 pushes out the first 10, so the mean is
            // (20 + 30 + 40 + 10) / 4 = 25 for both the rate and the output power.
            sqm.Rd.SetFilterSize(4);
            foreach (double power in new[] { 10.0, 20, 30, 40 })
            {
                sqm.Cl.SendPower(1, power);
                NextReading();
            }
            // The fifth reading, 10 again, takes the place of the first.
            sqm.Cl.SendPower(1, 10);
            ReadEventArgs reading = FirstTimedReading();
            Assert.Equal(25, reading.SensorReadings[0].rate, 6);
            Assert.Equal(25, reading.OutputReadings[0].power, 6);
            // The ring holds at most 10 readings.
            sqm.Rd.SetFilterSize(11);
            Assert.Equal(10, sqm.Rd.GetFilterSize());
        }

        [Fact]
        public void MappingAValidSensorRaisesNoError()
        {
            List<SQMErrorEventArgs> errors = new List<SQMErrorEventArgs>();
            sqm.Err.SQMErrorEvent += (s, e) => errors.Add(e);
            sqm.Rd.SetSensorLoop(2, 3);
            Assert.Empty(errors);
            Assert.Equal(3, sqm.Rd.GetSensorLoop(2));
            // Output 19 is refused: exactly one error is raised, with the INVALID_OUTPUT_NUM code.
            sqm.Rd.SetSensorLoop(2, 19);
            Assert.Equal((int)Errors.ErrorReference.INVALID_OUTPUT_NUM, errors.Single().ErrorNum);
            // A map that the driver refuses is reported as a failure and not kept.
            int[] loops = Enumerable.Repeat(-1, 25).ToArray();
            loops[1] = 19;
            Assert.NotEqual(0, sqm.Rd.SendMapSensors(loops));
            Assert.Equal(-1, sqm.Rd.GetSensorLoop(1));
        }

        [Fact]
        public void AnalogMapFindsAClashWithChannelFour()
        {
            int[] AnalogLoops() => Enumerable.Range(1, 4).Select(sqm.Rd.GetAnalogLoop).ToArray();
            sqm.Rd.SetSensorLoop(1, 1);
            sqm.Rd.SetAnalogLoop(1, 3);
            // Channel 1 accepts output 3 even though sensor 1 is mapped to output 1.
            Assert.Equal(new[] { 3, -1, -1, -1 }, AnalogLoops());
            // Output 3 moves to channel 2, and channel 1 is freed, whatever sensor 1's loop.
            sqm.Rd.SetAnalogLoop(2, 3);
            Assert.Equal(new[] { -1, 3, -1, -1 }, AnalogLoops());
            // A sensor put on output 3 takes it from the analog channel.
            sqm.Rd.SetSensorLoop(24, 3);
            Assert.Equal(new[] { -1, -1, -1, -1 }, AnalogLoops());
            // Entries 1 to 4 are analog channels 1 to 4. The second map puts output 2 on channels
            // 2 and 4, so it returns 1 and the map from the first call stays in force.
            Assert.Equal(0, sqm.Rd.SendMapAnalog(new[] { -1, 1, 2, -1, 3 }));
            Assert.Equal(1, sqm.Rd.SendMapAnalog(new[] { -1, -1, 2, -1, 2 }));
            Assert.Equal(new[] { 1, 2, -1, 3 }, AnalogLoops());
        }

        [Fact]
        public void ZeroAllZerosEveryValidSensor()
        {
            // Sensor 3, the last of the card, on output 3, the last output.
            StartMeasuring();
            sqm.Cl.SendMaxPower(3, 100);
            sqm.Rd.SetSensorLoop(3, 3);
            // Both mapped sensors build up thickness at 50 % before ZeroAll, so a zero thickness
            // afterwards shows the reset and not just an idle sensor.
            sqm.Cl.SendPower(1, 50);
            sqm.Cl.SendPower(3, 50);
            NextReading();
            sqm.Cl.SendPower(1, 0);
            sqm.Cl.SendPower(3, 0);
            sqm.Rd.ZeroAll();
            ReadEventArgs reading = FirstTimedReading();
            Assert.Equal(0, reading.SensorReadings[0].thickness);
            Assert.Equal(0, reading.SensorReadings[2].thickness);
        }

        [Fact]
        public void AnalogReadingsGiveTheWrittenInputWhileMeasuring()
        {
            double[] analog = new double[4];
            // Before measuring starts, GetAnalog returns 0. After each reading while measuring, it
            // returns 1 with the filtered volts in entry 0.
            Assert.Equal(0, sqm.Rd.GetAnalog(ref analog));
            StartMeasuring();
            sqm.Rd.SetFilterSize(3);
            List<double> means = new List<double>();
            for (int volts = 1; volts <= 5; volts++)
            {
                // The ADC write is static on DllInterface, not on this instance.
                Sqm.SqmWriteADC0(1, volts, 10);
                NextReading();
                Assert.Equal(1, sqm.Rd.GetAnalog(ref analog));
                means.Add(analog[0]);
            }
            // Slot 1 is still empty for the first mean; from the third reading on, each reading
            // takes the oldest slot.
            Assert.Equal(new[] { 0.5, 1, 2, 3, 4 }, means);
        }

        [Fact]
        public void CrystalBelowMinimumFrequencyFailsAfterThreeReadingsAndRecoversAfterThree()
        {
            StartMeasuring();
            // The minimum is 1 Hz below the initial frequency, so any thickness fails the crystal.
            sqm.Om.SendInit(6e6, 6e6 - 1, 6e6, 0.1);
            sqm.Cl.SendPower(1, 50);
            NextReading();
            NextReading();
            // Two failing readings raise nothing; the sensor event comes only on the third.
            Assert.Empty(sensorEvents);
            NextReading();
            Assert.Equal("Sensor 1 Crystal Failure.", sensorEvents.Single().Text);
            Assert.Equal(SensorError.Fail, sensorEvents.Single().Event);
            // Sensor 1 was the only crystal of output 1.
            Assert.Equal("All crystals failed on Output 1!", outputEvents.Last().Text);
            Assert.Equal(3, sqm.Prms.SensorFailLimit[18]);

            sqm.Cl.SendPower(1, 0);
            // With power at 0 and the thickness zeroed, three more readings are needed before the
            // sensor reports OK again.
            Assert.Equal(0, sqm.Rd.ZeroSensor(1));
            NextReading();
            NextReading();
            NextReading();
            Assert.Equal(SensorError.OK, sensorEvents.Last().Event);
        }

        [Fact]
        public void ZeroSensorSetsItsThicknessBackToZero()
        {
            StartMeasuring();
            sqm.Cl.SendPower(1, 50);
            NextReading();
            sqm.Cl.SendPower(1, 0);
            Assert.Equal(0, sqm.Rd.ZeroSensor(1));
            Assert.Equal(0, FirstTimedReading().SensorReadings[0].thickness);
        }

        [Fact]
        public void RateFarFromSetpointFailsQualityThenControl()
        {
            StartMeasuring();
            // Tooling 50 % reads half the set-point rate: a deviation of -50 %.
            sqm.Mtrl.SendTooling(1, 50);
            // Quality and control limits are set to 1 so that one bad window is enough to trip
            // each check.
            sqm.Cl.SendLoop(10, 50, 1, 0, 1);
            sqm.Prms.SensorQuality[1] = 5;
            sqm.Prms.SensorQualityLimit[1] = 1;
            sqm.Prms.ControlError[1] = 1;
            sqm.Prms.ControlErrorLimit[1] = 1;
            // The quality window averages 16 deviations: -50 / 16 is within 5 %, -100 / 16 is not.
            NextReading();
            Assert.Empty(sensorEvents);
            NextReading();
            Assert.Equal(SensorError.Quality, sensorEvents.Single().Event);
            // Sensor 1 was the only crystal of output 1.
            Assert.Equal("All crystals failed on Output 1!", outputEvents.Single().Text);
            // Readings continue until a second output event arrives or 5 s pass. The last event
            // must then be the control error, not another quality error.
            DateTime until = DateTime.Now.AddSeconds(5);
            while (outputEvents.Count == 1 && DateTime.Now < until)
            {
                NextReading();
            }
            Assert.Equal((int)Parameters.ErrorType.CONTROL, outputEvents.Last().Event);
            Assert.Equal("Control error on Output 1!", outputEvents.Last().Text);
        }

        [Fact]
        public void FrequencyStepUpFailsSingleStability()
        {
            StartMeasuring();
            sqm.Cl.SendPower(1, 50);
            // With a single-step stability limit of 1, two steady readings at 50 % pass, and only
            // the jump caused by zeroing fails.
            sqm.Prms.SensorStabilitySingle[1] = 1;
            NextReading();
            NextReading();
            Assert.Empty(sensorEvents);
            // Zeroing the thickness makes the frequency step back up by about 4 Hz.
            sqm.Rd.ZeroSensor(1);
            NextReading();
            Assert.Equal(SensorError.StabilityOne, sensorEvents.Single().Event);
        }

        [Fact]
        public void ClearStatusEnablesEverySensorAgainButTheSecondOfADualPair()
        {
            StartMeasuring();
            sqm.Rd.SetSensorLoop(2, 1);
            sqm.Rd.SetSensorEnabled(2, false);
            sqm.Rd.SetSensorEnabled(24, false);
            sensorEvents.Clear();
            // ClearStatus raises an OK event for each sensor from 1 to 24 in turn, and it enables
            // sensor 24 again after it was disabled.
            sqm.Rd.ClearStatus();
            Assert.True(sqm.Rd.GetSensorEnabled(24));
            Assert.Equal(Enumerable.Range(1, 24), sensorEvents.Select(e => e.Sensor));
            Assert.All(sensorEvents, e => Assert.Equal(SensorError.OK, e.Event));
            // Sensor 2 is mapped again, so it reads and counts in its output's average.
            sqm.Cl.SendPower(1, 20);
            ReadEventArgs reading = FirstTimedReading();
            Assert.Equal(20, reading.SensorReadings[1].rate, 6);
            Assert.Equal(20, reading.OutputReadings[0].rate, 6);
            // Setting 24 as dual also marks 23 as dual. After the next ClearStatus, 23 is enabled
            // and 24 stays disabled.
            sqm.Rd.SetSensorDual(24, true);
            Assert.True(sqm.Rd.GetSensorDual(23));
            sqm.Rd.ClearStatus();
            Assert.True(sqm.Rd.GetSensorEnabled(23));
            Assert.False(sqm.Rd.GetSensorEnabled(24));
        }

        [Fact]
        public void DisablingTheLastSensorOfAnOutputFailsItsReadings()
        {
            // No measurement is started. Disabling raises its events at once, and the sensor's
            // name is used in the text.
            sqm.Rd.SetSensorLoop(1, 1);
            sqm.Rd.SetSensorName(1, "Left");
            sqm.Rd.SetSensorEnabled(1, false);
            Assert.False(sqm.Rd.GetSensorEnabled(1));
            Assert.Equal("Left Sensor Disabled.", sensorEvents.Single().Text);
            Assert.Equal("All crystals failed on Output 1!", outputEvents.Single().Text);
            sqm.Rd.SetSensorEnabled(1, true);
            Assert.True(sqm.Rd.GetSensorEnabled(1));
            Assert.Equal(SensorError.OK, sensorEvents.Last().Event);
        }
    }
}
