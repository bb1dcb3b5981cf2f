/*
 * Holds the card's fixed limits, the current controller settings, and the per-sensor and
 * per-output tables that OpMode and other code read and write. The limits are constant getters,
 * the settings are properties or public fields, and each table is an object created here and
 * shared by reference. The constructor seeds tooling, density and Z-factor for sensors 1 to 24 and
 * the controller values for outputs 1 to 18, mostly with their minimums. It also places the
 * starting frequency between the bounds and names the outputs. Output names stay private behind
 * GetOutputName and SetOutputName, which apply the output-number check.
 */
namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Global Parameters for the Sensor and System controller
	/// </summary>
	public class Parameters
	{
		/// <summary>
		/// Bit numbers of the sensor error word (the sensor event numbers) and of the output
		/// status word (the output event numbers).
		/// </summary>
		public enum ErrorType
		{
			DISABLED = SensorError.Disable,
			FREQUENCY = SensorError.Fail,
			QUALITY = SensorError.Quality,
			STAB_SINGLE = SensorError.StabilityOne,
			STAB_SUM = SensorError.StabilitySum,
			CONTROL = OutputStatus.SQM_OUT_CTRLERR,
			READINGS = OutputStatus.SQM_OUT_SENSERR
		}

		public Parameters()
		{
            for (int i = 1; i <= 18; i++)
            {
                this.msOutputName[i] = "Output " + (i + 1);
            }

            // Writes go through the table indexers, so a slot the sensor check rejects is skipped
            // silently. Slot 0 of each 25-slot table is not seeded.
            for (int i = 1; i <= 24; i++)
            {
                this.Tooling[i] = this.ToolingMin;
                this.Density[i] = this.DensityMin;
                this.ZFactor[i] = this.ZFactorMin;
            }

            XFreqMax = FrequencyMax;
            XFreqMin = FrequencyMin;
            // The midpoint of the bounds: 4000000 + (6100000 - 4000000) / 2 = 5050000.
            XFreqInit = FrequencyMin + ((FrequencyMax - FrequencyMin) / 2);
            // 0.5 lies between PeriodMin 0.1 and PeriodMax 2, so the first SensorFrequency or
            // SendPeriod call starts from valid stored values.
            Period = 0.5;

			for (int i = 1; i <= 18; i++)
			{
				// FullScale starts at -10 and Rate at -999.9, the low ends of their ranges, not at
				// zero.
				this.FullScale[i] = this.FSOutMin;
				this.MaxPower[i] = this.PercentPowerMin;
				this.SlewRate[i] = this.SlewRateMin;
				this.Rate[i] = this.RateMin;
				this.PTerm[i] = this.PTermMin;
				this.ITerm[i] = this.ITermMin;
				this.DTerm[i] = this.DTermMin;
				// Every output starts in PID mode.
				this.OutMode[i] = OutputStatus.SQM_OUT_PID;
				// Outputs end up named "Output 1" to "Output 18".
				this.msOutputName[i] = "Output " + i;
			}
		}

		// Some constants used over and over.
		#region SQM242 Limits

        public string DLLName
        {
            get { return "iqm233.dll"; }
        }
		/// <summary>
		/// SendInit requires XFreqMax, XFreqMin and XFreqInit all to lie within these bounds.
		/// </summary>
		public double FrequencyMin
		{
			get { return 4000000; }
		}

		public double FrequencyMax
		{
			get { return 6100000; }
		}

		public double XFreqInit { get; set; }

		public double XFreqMax { get; set; }
		
		public double XFreqMin { get; set; }

		/// <summary>
		/// SendInit rejects a period outside these bounds with ErrorsNums.Period.
		/// </summary>
		public double PeriodMin
		{
			get { return 0.1; }
		}

		public double PeriodMax
		{
			get { return 2; }
		}

		public double Period { get; set; }


		public double DensityMin
		{
			get { return 0.4; }
		}

		public double DensityMax
		{
			get { return 99.99; }
		}

		public double ZFactorMin
		{
			get { return 0.1; }
		}

		public double ZFactorMax
		{
			get { return 9.999; }
		}

		public double ToolingMin
		{
			get { return 0; }
		}

		public double ToolingMax
		{
			get { return 999; }
		}

		public double ThicknessMin
		{
			get { return 0; }
		}

		public double ThicknessMax
		{
			get { return 999.9; }
		}

		public double RateMin
		{
			get { return -999.9; }
		}

		public double RateMax
		{
			get { return 999.9; }
		}

		public double PTermMin
		{
			get { return 0; }
		}

		public double PTermMax
		{
			get { return 9999; }
		}

		public double ITermMin
		{
			get { return 0; }
		}

		public double ITermMax
		{
			get { return 999.9; }
		}

		public double DTermMin
		{
			get { return 0; }
		}

		public double DTermMax
		{
			get { return 99.9; }
		}

		public double PercentPowerMin
		{
			get { return 0; }
		}

		public double PercentPowerMax
		{
			get { return 100; }
		}

		public double FSOutMin
		{
			get { return -10; }
		}

		public double FSOutMax
		{
			get { return 10; }
		}

		public double SlewRateMin
		{
			get { return 0; }
		}

		public double SlewRateMax
		{
			get { return 100; }
		}
		#endregion

		/// <summary>
		/// Written by OpMode.SendOpMode only after the mode change succeeds.
		/// </summary>
		public int OpMode { get; set; }

		/// <summary>
		/// These are fields, not properties, because OpMode.SqmCardInfo passes them by ref to the
		/// native state query.
		/// </summary>
		public int NumCardsInstalled;
		public int NumActiveCards;
		/// <summary>
		/// Set at startup to the number of leading cards with a nonzero revision, at most six.
		/// </summary>
		public int NumCards { get; set; }
		public int NumSensorsTotal;
		public int NumOutputsTotal;
		public int NumSensorsPerCard;
		public int NumOutputsPerCard;
		public bool SimEnabled;
		public int ActiveCardType;
		public int CardTypeInstalled;
		public string CardTypeName;
		/// <summary>
		/// Holds the startup return code that the OpMode constructor stores here. Codes of 900 and
		/// above are startup faults.
		/// </summary>
		public int SqmError;

		private Utilities util = new Utilities();

		// Names of the boards installed in the system
		public readonly string[] BoardNames = { "None", "SQM-242", "IQM-233" };

		// Board types
		public readonly int[] BoardNumbers = { 0, 1, 2 };

		// Card revisions
		public Revisions Revision = new Revisions();

		// Sensor Density, Tooling, ZFactor
		public Densitys Density = new Densitys();
		public Toolings Tooling = new Toolings();
		public ZFactors ZFactor = new ZFactors();
	
		// Controller Parameters
		private string[] msOutputName = new string[19];
		public FullScales FullScale = new FullScales();
		public MaxPowers MaxPower = new MaxPowers();
		public SlewRates SlewRate = new SlewRates();
		public Rates Rate = new Rates();
		public PTerms PTerm = new PTerms();
		public ITerms ITerm = new ITerms();
		public DTerms DTerm = new DTerms();
		public OutModes OutMode = new OutModes();
		/// <summary>
		/// Unlike the tables above, these seven have no index check and are not seeded. They start
		/// at 0, and an index outside 0 to 18 throws.
		/// </summary>
		public CtrlErrPercents ControlError = new CtrlErrPercents();
		public CtrlErrLimit ControlErrorLimit = new CtrlErrLimit();
		public FailLimit SensorFailLimit = new FailLimit();
		public QualityLimit SensorQualityLimit = new QualityLimit();
		public QualityPercent SensorQuality = new QualityPercent();
		public StabilityLimit SensorStabilityLimit = new StabilityLimit();
		public StabilitySingle SensorStabilitySingle = new StabilitySingle();

		/// <summary>
		/// Returns an empty string for an output number the check rejects.
		/// </summary>
		public string GetOutputName(int OutNum)
		{
			string Value = "";
			if (this.util.ValidateOutputNum(OutNum))
			{
				Value = this.msOutputName[OutNum];
			}
			else
			{
				Value = "";
			}
			return Value;
		}

		/// <summary>
		/// A rejected output number is ignored without any error.
		/// </summary>
		public void SetOutputName(int OutNum, string sValue)
		{
			if (this.util.ValidateOutputNum(OutNum))
			{
				this.msOutputName[OutNum] = sValue;
			}
		}
	}
}
