using System;
using System.Reflection;
using System.Threading;
using Nortadex.IQM.DllInterface;
using Xunit;
using Sqm = Nortadex.IQM.DllInterface.DllInterface;

namespace Nortadex.IQM.Tests
{
    /// <summary>
    /// The card driver stand-in is one device per process: each test starts the cards anew through
    /// its own DllInterface, and stops them and the readings timer when it ends.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        protected readonly Sqm sqm = new Sqm();

        /// <summary>
        /// Sensor 1 (tooling 100 %) on output 1 at up to 100 % power, measuring every 0.1 s.
        /// </summary>
        protected void StartMeasuring()
        {
            sqm.Om.SendInit(6e6, 4e6, 6e6, 0.1);
            sqm.Mtrl.SendMaterial(1, 1, 1, 100);
            sqm.Cl.SendMaxPower(1, 100);
            sqm.Rd.SetSensorLoop(1, 1);
            sqm.Om.SendStartMeas();
        }

        /// <summary>
        /// Waits for the next reading and processes it, as the readings timer does.
        /// </summary>
        protected void NextReading()
        {
            DateTime until = DateTime.Now.AddSeconds(5);
            while (sqm.Rd.GetReadings() == 0)
            {
                Assert.True(DateTime.Now < until, "no reading");
                Thread.Sleep(10);
            }
            sqm.Rd.ProcessReading();
        }

        /// <summary>
        /// Starts the readings timer and gives a copy of the first reading it raises.
        /// </summary>
        protected ReadEventArgs FirstTimedReading()
        {
            ReadEventArgs first = null;
            ManualResetEventSlim raised = new ManualResetEventSlim();
            sqm.Rd.SqmRdEvent += (s, e) =>
            {
                if (!raised.IsSet)
                {
                    first = new ReadEventArgs
                    {
                        SensorReadings = (sensorReading[])e.SensorReadings.Clone(),
                        OutputReadings = (outputReading[])e.OutputReadings.Clone()
                    };
                    raised.Set();
                }
            };
            sqm.Rd.InitTimer();
            Assert.True(raised.Wait(5000), "no SqmRdEvent");
            return first;
        }

        public void Dispose()
        {
            StopCards(sqm);
        }

        /// <summary>
        /// Readings keeps its timer in a static field with no way to stop it, so a test stops it
        /// here; otherwise it would go on taking the next test's readings.
        /// </summary>
        internal static void StopCards(Sqm sqm)
        {
            sqm.Om.SendStartup(1);
            var timer = (System.Timers.Timer)typeof(Readings).GetField("aTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (int i = 0; timer != null && i < 2; i++)
            {
                timer.Stop();
                Thread.Sleep(50);
            }
        }
    }
}
