/*
 * Calls the card interface directly to check start-up data, frequency and period limits, operating
 * and simulation modes, material sends with read-back, power and PID switching, the check helpers
 * and raw card registers. Each test uses the sqm instance from DeviceTest, with one simulated
 * IQM-233 card and three sensors, and compares the returned status with ErrorsNums values or plain
 * numbers. Several tests depend on the order of their calls, because an accepted send is cached in
 * Prms and later sends reuse it.
 */
using System;
using System.Collections.Generic;
using Nortadex.IQM.DllInterface;
using Xunit;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.Tests
{
    public class CardTests : DeviceTest
    {
        [Fact]
        public void StartupFillsRevisionsAndCardInfo()
        {
            // Revision[0] reads 0 here and 904 when no cards are found, so it carries the start-up
            // result.
            Assert.Equal(0, sqm.Prms.Revision[0]);
            Assert.True(sqm.Prms.Revision[1] > 0);
            Assert.Equal(1, sqm.Prms.NumCards);
            Assert.Equal("IQM-233", sqm.Prms.CardTypeName);
            Assert.True(sqm.Prms.SimEnabled);
            Assert.Equal(3, sqm.Prms.NumSensorsTotal);
            Assert.Equal(0, sqm.Om.SendStartup(1));
        }

        [Fact]
        public void StartupWithoutCardsKeepsTheFaultCodeAndSimulates()
        {
            // With IQM233_CARDS at 0 no cards are installed; finally clears the variable so later
            // tests find the card again.
            Environment.SetEnvironmentVariable("IQM233_CARDS", "0");
            try
            {
                Sqm none = new Sqm();
                Assert.Equal(904, none.Prms.Revision[0]);
                Assert.Equal(0, none.Prms.NumCardsInstalled);
                Assert.True(none.Prms.SimEnabled);
                Assert.Equal(3, none.Prms.NumSensorsTotal);
            }
            finally
            {
                Environment.SetEnvironmentVariable("IQM233_CARDS", null);
            }
        }

        [Fact]
        public void SendInitChecksFrequencyOrderAndPeriod()
        {
            // The arguments act as maximum, minimum and initial frequency, then period: a 5e6
            // maximum below a 5.5e6 minimum returns 1, a period of 3 returns 2, and the third call
            // is accepted, as XFreqInit of 5e6 confirms.
            Assert.Equal(1, sqm.Om.SendInit(5e6, 5.5e6, 5.2e6, 0.5));
            Assert.Equal(2, sqm.Om.SendInit(6e6, 4e6, 5e6, 3));
            Assert.Equal(0, sqm.Om.SendInit(6e6, 4.5e6, 5e6, 0.25));
            // An initial frequency of 6.2e6, above the 6e6 maximum, returns 1.
            Assert.Equal(1, sqm.Om.SensorFrequency(6e6, 4.5e6, 6.2e6));
            sqm.Om.SendPeriod(1);
            double[] system = new double[5];
            Assert.Equal(0, sqm.Mtrl.GetSystem(ref system));
            // The read-back holds the frequencies from the accepted SendInit and the period of 1
            // from SendPeriod, not the earlier 0.25.
            Assert.Equal(new double[] { 6e6, 4.5e6, 5e6, 1, 1 }, system);
            Assert.Equal(5e6, sqm.Prms.XFreqInit);
            Assert.Equal(1, sqm.Prms.Period);
        }

        [Fact]
        public void OpModeSwitchesSimulateAndCardType()
        {
            // Mode 0 turns simulation off; mode 2 is refused with ErrorsNums.SIM.
            Assert.Equal(0, sqm.Om.SendOpMode(0));
            Assert.False(sqm.Prms.SimEnabled);
            Assert.Equal(ErrorsNums.SIM, sqm.Om.SendOpMode(2));
            // Simulate type 1 turns simulation on as an SQM-242, with four sensors and two
            // outputs, after which measuring starts.
            Assert.Equal(0, sqm.Om.SendSimulateType(1));
            Assert.True(sqm.Prms.SimEnabled);
            Assert.Equal("SQM-242", sqm.Prms.BoardNames[sqm.Prms.ActiveCardType]);
            Assert.Equal(4, sqm.Prms.NumSensorsTotal);
            Assert.Equal(2, sqm.Prms.NumOutputsTotal);
            Assert.Equal(0, sqm.Om.SendStartMeas());
        }

        [Fact]
        public void SendMaterialChecksEachRangeAndReadsBack()
        {
            // Checks run in the order sensor, density, Z factor, tooling, and each call breaks one
            // range, so its code is the one returned.
            Assert.Equal(ErrorsNums.SensorNum, sqm.Mtrl.SendMaterial(25, 1, 1, 100));
            Assert.Equal(ErrorsNums.Density, sqm.Mtrl.SendMaterial(2, 0.3, 1, 100));
            Assert.Equal(ErrorsNums.ZFactor, sqm.Mtrl.SendMaterial(2, 1, 10, 100));
            Assert.Equal(ErrorsNums.Tooling, sqm.Mtrl.SendMaterial(2, 1, 1, 1000));
            // This caches density 2.7, Z factor 1.5 and tooling 80 for sensor 2; the next three
            // calls send 3.5, 1.5, 80, then 3.5, 0.5, 80, then 3.5, 0.5, 50, where tooling 50 goes
            // out as 50 / 100 = 0.5.
            Assert.Equal(0, sqm.Mtrl.SendMaterial(2, 2.7, 1.5, 80));
            Assert.Equal(0, sqm.Mtrl.SendDensity(2, 3.5));
            Assert.Equal(0, sqm.Mtrl.SendZFactor(2, 0.5));
            Assert.Equal(0, sqm.Mtrl.SendTooling(2, 50));
            double[,] sensors = new double[24, 3];
            Assert.Equal(0, sqm.Mtrl.GetMaterials(ref sensors));
            // Sensor 2 is row 1 of the 24 by 3 read-back, which holds density, Z factor and the
            // tooling fraction.
            Assert.Equal(new[] { 3.5, 0.5, 0.5 }, new[] { sensors[1, 0], sensors[1, 1], sensors[1, 2] });
            Assert.Equal(3.5, sqm.Prms.Density[2]);
        }

        [Fact]
        public void PowerAndPidModeSwitchWithOutputEvents()
        {
            List<SQMOutputEventArgs> events = new List<SQMOutputEventArgs>();
            sqm.Err.SQMOutputEvent += (s, e) => events.Add(e);
            // A P term of 10000 is refused; 50 is accepted for output 1.
            Assert.Equal(ErrorsNums.PTerm, sqm.Cl.SendLoop(10, 10000, 1, 0, 1));
            Assert.Equal(0, sqm.Cl.SendLoop(10, 50, 1, 0, 1));
            sqm.Cl.SendMaxPower(1, 50);
            Assert.Equal(50, sqm.Prms.MaxPower[1]);
            // Output 19 is beyond the outputs in use, so the full-scale send is refused.
            Assert.Equal(ErrorsNums.OutputNum, sqm.Cl.SendFullScale(19, 5, 80, 10));
            // With maximum power at 50, 60 is refused and 45 is accepted, which puts output 1 into
            // manual and raises SQM_OUT_MAN.
            Assert.Equal(ErrorsNums.Power, sqm.Cl.SendPower(1, 60));
            Assert.Equal(0, sqm.Cl.SendPower(1, 45));
            Assert.False(sqm.Cl.GetPIDMode(1));
            Assert.Equal(OutputStatus.SQM_OUT_MAN, events[events.Count - 1].Event);
            Assert.Equal(45, sqm.Cl.GetPower(1), 6);
            // In manual mode a single term is only kept, and goes out with the next PID loop.
            sqm.Cl.SendPTerm(1, 20);
            Assert.False(sqm.Cl.GetPIDMode(1));
            // Back in PID mode the kept P term of 20 applies and the power returns to 10.
            sqm.Cl.SetPIDMode(1, true);
            Assert.True(sqm.Cl.GetPIDMode(1));
            Assert.Equal(OutputStatus.SQM_OUT_PID, events[events.Count - 1].Event);
            Assert.Equal(20, sqm.Prms.PTerm[1]);
            Assert.Equal(10, sqm.Cl.GetPower(1), 6);
        }

        [Fact]
        public void ValidationHelpersFollowTheActiveCards()
        {
            var util = sqm.Util;
            // With three sensors only 1 to 3 are valid; outputs are given as strings, and "None"
            // is not valid.
            Assert.False(util.NumSensorValid(0));
            Assert.True(util.NumSensorValid(3));
            Assert.False(util.NumSensorValid(4));
            Assert.False(util.NumOutputValid("None"));
            Assert.True(util.NumOutputValid("3"));
            Assert.Equal(3, util.NumOutputs());
            int word = 0;
            // Setting and then clearing bit 4 leaves the word at 0.
            util.BitSetInteger(ref word, 4);
            Assert.True(util.BitTestInteger(word, 4));
            util.BitClearInteger(ref word, 4);
            Assert.Equal(0, word);
            // 1.9 seconds count as 1 whole second.
            Assert.Equal(1, util.DiffSeconds(DateTime.Today, DateTime.Today.AddSeconds(1.9)));
            Assert.Equal("", sqm.Prms.GetOutputName(19));
            // The per-output settings take outputs 0 to 18; any other index reads as -99.
            Assert.Equal(new[] { -99.0, -99, -99 }, new[] { sqm.Prms.ITerm[19], sqm.Prms.SlewRate[20], sqm.Prms.MaxPower[24] });
        }

        [Fact]
        public void DirectCardAccessAnswersForCardOne()
        {
            int bus = 0, device = 0, function = -1;
            // The function starts at -1, so the check proves the call wrote it.
            Sqm.SqmBoardInfo(1, ref bus, ref device, ref function);
            Assert.True(bus > 0 && device > 0 && function == 0);
            // A control value written to card 1 reads back unchanged.
            Sqm.SqmWriteControl(1, 0x5A);
            Assert.Equal(0x5Au, Sqm.SqmReadControl(1));
            sqm.Om.SendStartMeas();
            Sqm.SqmPulseStart(1);
            // After the start and a pulse the status reads 3, with both low bits set; AppTests
            // watches bit 0 while measuring.
            Assert.Equal(3u, Sqm.SqmReadStatus(1));
            // The crystal count equals the initial frequency times the period; at 5e6 Hz and 0.5 s
            // that would be 2,500,000.
            Assert.Equal((uint)(sqm.Prms.XFreqInit * sqm.Prms.Period), Sqm.SqmReadXtal0Count(1));
        }
    }
}
