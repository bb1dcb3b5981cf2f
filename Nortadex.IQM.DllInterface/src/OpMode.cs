/*
 * Drives the card through native calls in iqm233.dll, records each accepted setting in the shared
 * Parameters, and reports faults and mode messages through the Errors object. Construction runs
 * SendStartup(0), which starts the card, copies its revisions, counts the cards and asks for
 * simulate mode through SendOpMode(1). Every mode change passes through SendSimulate, which ends
 * by refreshing the card counts and type with SqmCardInfo. SendInit checks the frequencies and
 * period against the Parameters bounds before the native init, and SensorFrequency and SendPeriod
 * reuse the stored half of those values. A DllNotFoundException is caught at every native call
 * rather than thrown.
 */
using System;
using System.Runtime.InteropServices;

namespace Nortadex.IQM.DllInterface
{
	public class OpMode
	{
		/// <summary>
		/// Shared with the caller. Startup, init and mode changes write their results here.
		/// </summary>
		private Parameters prms;
		/// <summary>
		/// Event sink for errors and messages. Inside the methods, a local int named err holds the
		/// return code, which is a separate thing.
		/// </summary>
		private Errors err;
		/// <summary>
		/// True from a native startup until a shutdown. It stops SendStartup(0) from starting the
		/// card twice, and it makes a shutdown do nothing when nothing was started.
		/// </summary>
		private bool loaded;

		[DllImport("iqm233.dll")]
		public static extern int Sif142Simulate(int mode);
        [DllImport("iqm233.dll")]
        public static extern int Sif142Startup2(int mode, int[] rev);
		[DllImport("iqm233.dll")]
		public static extern int Sif142Init(double xMax, double xMin, double xInit, double per);
		[DllImport("iqm233.dll")]
		public static extern int Sif142StartMeas();

        [DllImport("iqm233.dll")]
        public static extern void SqmSimulate(int type);

        [DllImport("iqm233.dll")]
        public static extern void SqmSystemState(ref int installedtype, ref int runningtype, ref int numcards, ref int outputs, ref int sensors, ref int outputspercard, ref int sensorspercard, ref int sim, ref int numsimcards);

		/// <summary>
		/// Only SendSimulate writes this, and only after the native call returns 0.
		/// </summary>
		private int Mode { get; set; }

		private string errorUnknown = "Unexpected SendSimulate Error";
		private string errorSim = "SQM mode must be Normal(0) or Simulate(1)";
		private string msgNormalMode = "SQM242 set to normal mode.";
		private string msgSimMode = "SQM242 set to simulate mode.";

		/// <summary>
		/// {0} and {1} are filled with FrequencyMin and FrequencyMax.
		/// </summary>
		private string errorFrequency = "Frequency must be: {0} <= XFMin <= XFInit <= XFmax <=  {1}";
		private string errorPeriod = "Period must be: {0} <= Period <= {1}";
		private string errorUnknownInit = "Unresolved Init Error";

		private string errorUnknownStartMeas = "Unexpected StartMeas Error";

		public  OpMode(Parameters prms, Errors err)
		{
			this.prms = prms;
			this.err = err;
			this.Mode = 1;

			// loaded is still false at this point, so the startup branch runs. SqmError gets the
			// startup return code, or 910 when the DLL cannot be loaded.
			prms.SqmError = this.SendStartup(0);
		}

		public int SendStartup(int mode)
		{
			int[] rev = new int[8];

			if (mode == 0)
			{
				if (!this.loaded)
				{
					try
					{
						// The return value overwrites rev[0], so Revision[0] holds the status code
						// that is checked below, not a revision.
						rev[0] = OpMode.Sif142Startup2(0, rev);

						for (int i = 0; i < 8; i++)
						{
							this.prms.Revision[i] = rev[i];
						}

						// Counts the leading cards with a nonzero revision, up to six. For
						// example, revisions 5, 3, 0 in slots 1 to 3 give NumCards 2. If slot 1 is
						// 0, NumCards keeps its earlier value.
						for (int i = 1; i <= 6; i++)
						{
							if (this.prms.Revision[i] > 0)
							{
								this.prms.NumCards = i;
							}
							else
							{
								break;
							}
						}

						// This is set before the fault check, so after a fault code a later
						// SendStartup(0) does nothing.
						this.loaded = true;
						this.SendOpMode(1);
					}
					catch (DllNotFoundException)
					{
						// loaded stays false here, so a later SendStartup(0) tries again.
						this.prms.Revision[0] = rev[0] = 910;
					}
					// Codes of 900 and above are startup faults. When the DLL is missing,
					// Revision[0] holds 910 too, so the message is chosen from it.
					if (rev[0] >= 900)
					{
						switch (prms.Revision[0])
						{
							case 901:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "Two SQM-242 cards jumpered as slave."));
								break;
							case 902:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "Two SQM-242 cards jumpered as master."));
								break;
							case 903:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "SQM-242 is jumpered as a slave."));
								break;
							case 904:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "No SQM-242 card found."));
								break;
							case 905:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "No SQM-242 interrupt not enabled."));
								break;
							case 906:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "No SQM-242 driver found."));
								break;
							case 907:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "WinDriver Error."));
								break;
							case 908:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "Invalid WinDriver Version found."));
								break;
							case 909:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "No SQM-242 driver found."));
								break;
							case 910:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], ErrorStrings.DllError));
								break;
							// Any other code of 900 or above lands here, including 900 itself and
							// 911.
							default:
								this.err.OnSQMError(new SQMErrorEventArgs(this.prms.Revision[0], "No vaild WinDriver License error."));
								break;
						}
					}
				}
			}
			else
			{
				// Any nonzero mode takes this branch. If nothing was loaded, it makes no native
				// call and returns 0.
				if (this.loaded)
				{
					try
					{
						rev[0] = OpMode.Sif142Startup2(-1, rev);
						this.loaded = false;
					}
					catch (DllNotFoundException)
					{
						// No event is raised on this path, so the caller sees only the returned
						// 910.
						rev[0] = 910;
					}
                }
			}
			return rev[0];
		}
		
		/// <summary>
		/// Frequencies are checked before the period, so input that fails both reports only the
		/// frequency error. With the bounds 4000000 and 6100000, max 6000000, min 5000000, init
		/// 5500000 and period 0.5 pass, while init 6500000 fails. Parameters change only when the
		/// native init returns 0.
		/// </summary>
		public int SendInit(double xFreqMax, double xFreqMin, double xFreqInit, double period)
		{
			int err = 0;

			if (xFreqMax >= this.prms.FrequencyMin && xFreqMax <= this.prms.FrequencyMax &&
				xFreqMin >= this.prms.FrequencyMin && xFreqMin <= this.prms.FrequencyMax &&
				xFreqInit >= this.prms.FrequencyMin && xFreqInit <= this.prms.FrequencyMax &&
				xFreqMax >= xFreqInit && xFreqInit >= xFreqMin)
			{
				if (period >= this.prms.PeriodMin && period <= this.prms.PeriodMax)
				{
					try
					{
						if (OpMode.Sif142Init(xFreqMax, xFreqMin, xFreqInit, period) == 0)
						{
							this.prms.XFreqMax = xFreqMax;
							this.prms.XFreqMin = xFreqMin;
							this.prms.XFreqInit = xFreqInit;
							this.prms.Period = period;
						}
						else
						{
							// The native result itself is dropped, and every nonzero result
							// becomes 12.
							err = 12;
							this.err.OnSQMError(new SQMErrorEventArgs(err, this.errorUnknownInit));
						}
					}
					catch (DllNotFoundException)
					{
						err = ErrorsNums.DllError;
						this.err.OnSQMError(new SQMErrorEventArgs(err, ErrorStrings.DllError));
					}
				}
				else
				{
					err = ErrorsNums.Period;
					this.err.OnSQMError(new SQMErrorEventArgs(err, string.Format(errorPeriod, this.prms.PeriodMin, this.prms.PeriodMax)));
				}
			}
			else
			{
				err = ErrorsNums.Frequency;
				this.err.OnSQMError(new SQMErrorEventArgs(err, string.Format(errorFrequency, this.prms.FrequencyMin, this.prms.FrequencyMax)));
			}

			return err;
		}
		
		/// <summary>
		/// Returns 0 on success. Any nonzero native result becomes ErrorsNums.Unknown.
		/// </summary>
		public int SendStartMeas()
		{
			int err = 0;

			try
			{
				err = OpMode.Sif142StartMeas();
				if (err != 0)
				{
					err = ErrorsNums.Unknown;
					this.err.OnSQMError(new SQMErrorEventArgs(err, this.errorUnknownStartMeas));
				}
			}
			catch (DllNotFoundException)
			{
				err = ErrorsNums.DllError;
				this.err.OnSQMError(new SQMErrorEventArgs(err, ErrorStrings.DllError));
			}
			return err;
		}

		/// <summary>
		/// Reached only through SendOpMode. SqmCardInfo runs before it returns on every path,
		/// including a rejected mode and a DLL that cannot be loaded.
		/// </summary>
		private int SendSimulate(int mode)
		{
			int err = 0;
			switch (mode)
			{
				case 0:
				case 1:
					// When slot 1 holds no revision, normal mode is replaced by simulate. This
					// happens, for example, after the DLL could not be loaded at startup, which
					// leaves Revision[1] at 0.
					if (prms.Revision[1] == 0 && mode == 0)
					{
						mode = 1;
					}
					try
					{
						err = OpMode.Sif142Simulate(mode);	// set mode.
						if (err == 0)
						{
							this.Mode = mode;

                            // The message follows the mode actually sent, so a forced switch from
                            // 0 reports simulate mode.
                            switch (Mode)
							{
								case 0:
									this.err.OnSQMOutput(new SQMOutputEventArgs(err, this.msgNormalMode, 0));
									break;
								default:
                                    this.err.OnSQMOutput(new SQMOutputEventArgs(err, this.msgSimMode, 0));
									break;
							}
						}
						else
						{
							err = ErrorsNums.Unknown;	// Unexpected Error
							this.err.OnSQMError(new SQMErrorEventArgs(err, this.errorUnknown));
						}
					}
					catch (DllNotFoundException)
					{
						err = ErrorsNums.DllError;
						this.err.OnSQMError(new SQMErrorEventArgs(err, ErrorStrings.DllError));
					}
					break;
				default:
					err = ErrorsNums.SIM;	// Not a valid SQM mode
					this.err.OnSQMError(new SQMErrorEventArgs(err, errorSim));
					break;
			}
			SqmCardInfo();
		return err;
		}

        /// <summary>
        /// Sets the simulated card type, then requests simulate mode again. If the DLL cannot be
        /// loaded, it returns before the mode change.
        /// </summary>
        public int SendSimulateType(int type)
        {
            try
            {
                SqmSimulate(type);
            }
            catch (DllNotFoundException)
            {
                this.err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.DllError, ErrorStrings.DllError));
                return ErrorsNums.DllError;
            }
            return this.SendOpMode(1);
        }

        public void SqmCardInfo()
        {
            int simflag = 0;
            try
            {
                // Fields rather than properties are passed here because C# allows ref only on
                // variables and fields. If the call throws, they keep their old values.
                SqmSystemState(ref prms.CardTypeInstalled, ref prms.ActiveCardType, ref prms.NumCardsInstalled, ref prms.NumOutputsTotal, ref prms.NumSensorsTotal, ref prms.NumOutputsPerCard, ref prms.NumSensorsPerCard, ref simflag, ref prms.NumActiveCards);
            }
            catch (DllNotFoundException)
            {
                this.err.OnSQMError(new SQMErrorEventArgs(ErrorsNums.DllError, ErrorStrings.DllError));
            }
            // simflag stays 0 when the call throws, so SimEnabled becomes false in that case.
            prms.SimEnabled = System.Convert.ToBoolean(simflag);
            // BoardNames has three entries, so a CardTypeInstalled outside 0 to 2 throws
            // IndexOutOfRangeException.
            prms.CardTypeName = prms.BoardNames[prms.CardTypeInstalled];
        }

		/// <summary>
		/// prms.OpMode records the requested mode only when SendSimulate returns 0.
		/// </summary>
		public int SendOpMode(int mode)
		{
			int err = SendSimulate(mode);

			if (err == 0)
			{
				this.prms.OpMode = mode;
			}
			return err;
		}

		/// <summary>
		/// Keeps the stored Period, so only the three frequencies change.
		/// </summary>
		public int SensorFrequency(double maxFreq, double minFreq, double initFreq)
		{
			return SendInit(maxFreq, minFreq, initFreq, this.prms.Period);
		}

		/// <summary>
		/// Keeps the stored frequencies. The return code is discarded, so a failure shows only
		/// through the error event.
		/// </summary>
		public void SendPeriod(double period)
		{
			SendInit(this.prms.XFreqMax, this.prms.XFreqMin, this.prms.XFreqInit, period);
		}
	}
}
