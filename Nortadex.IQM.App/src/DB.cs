/////////////////////////////////////////////////////////////////////////////
/*! \file DB.cs
 *  \class DB
 *  \brief This class is a derived class of XML.cs specific to the DB.xml file.
 *  It creates getter and setting methods to access the DB.xml file.
 */
/////////////////////////////////////////////////////////////////////////////
using System;
using Nortadex.Utilities.Xml;


namespace Nortadex.IQM.App
{
	/// <summary>
	/// Gives the base Xml class typed accessors. Each member passes the root "IqmApp", a section
	/// element, often an item number and an attribute name to GetAttributeByName, GetAttribute or
	/// their setters. The last argument's type sets the type of the value read or written.
	/// </summary>
	public class DB : Xml
	{
		/*! Constructor.  Opens the given database file.  For a board value of 1 the
		 * sensors 5 to 8 and the outputs 4 to 6 are removed from the database.
		 * \param file = file path to use as database.
		 * \param brd = board type.
		 * \see Xml, Open()
		 */
		public DB(string file, int brd) {
			// Open has to run first, because the GetElement lookups below search the document it
			// loads.
			Open(file);
			// Any board value other than 1 leaves the loaded document unchanged.
			if (brd == 1) {
				// A NullReferenceException from any step, such as calling Remove on a lookup that
				// yields null, is swallowed and ends the block early, so the later removals never
				// run. For example, a failure at Sensor 6 leaves Sensors 7 and 8 and Outputs 4 to
				// 6 in place.
				try {
                    GetElement("IqmApp", "Sensor", "5").Remove();
                    GetElement("IqmApp", "Sensor", "6").Remove();
                    GetElement("IqmApp", "Sensor", "7").Remove();
                    GetElement("IqmApp", "Sensor", "8").Remove();
                    GetElement("IqmApp", "Output", "4").Remove();
                    GetElement("IqmApp", "Output", "5").Remove();
                    GetElement("IqmApp", "Output", "6").Remove();
				}
				catch (NullReferenceException) { }
			}
		}

		/// <summary>
		/// The Monitor flag for each sensor lives in the CoDep section. The sensor is keyed by its
		/// number as decimal text, so sensor 3 is looked up as "3".
		/// </summary>
		public	bool	GetMonitor(int sensor)
		{
            return GetAttributeByName("IqmApp", "CoDep", "Sensor", sensor.ToString(), "Monitor", false);
		}

		public bool SetMonitor(int sensor, bool value)
		{
            return SetAttributeByName("IqmApp", "CoDep", "Sensor", sensor.ToString(), "Monitor", value);
		}


		/// <summary>
		/// An output's name is its Name attribute under Output, keyed by the output number as text,
		/// with an empty string as the typed last argument.
		/// </summary>
		public	string	GetOutputName(int output)
		{
			return GetAttributeByName("IqmApp", "Output", output.ToString(), "Name", "");
		}

		public bool SetOutputName(int output, string value)
		{
			return SetAttributeByName("IqmApp", "Output", output.ToString(), "Name", value);
		}


		public	double	GetFinalThick(int output)
		{
			return GetAttributeByName("IqmApp", "Output", output.ToString(), "FinalThick", 0.0);
		}

		public	bool	SetFinalThick(int output, double value)
		{
			return SetAttributeByName("IqmApp", "Output", output.ToString(), "FinalThick", value);
		}


		/// <summary>
		/// "Auto" is passed as the typed last argument when reading SourceControl.
		/// </summary>
		public	string	GetSourceControl(int output)
		{
			return GetAttributeByName("IqmApp", "Output", output.ToString(), "SourceControl", "Auto");
		}

		public	bool	SetSourceControl(int output, string value)
		{
			return SetAttributeByName("IqmApp", "Output", output.ToString(), "SourceControl", value);
		}




		
		/// <summary>
		/// Inputs holds a bitmask in which bit (sensor - 1) marks that sensor, so sensors 1 to 32
		/// map to bits 0 to 31. For example, Inputs 5 (binary 101) gives true for sensors 1 and 3
		/// and false for sensor 2.
		/// </summary>
		public bool GetCoDepSensorInputState(int output, int sensor)
		{
            int input = GetAttributeByName("IqmApp", "CoDep", "Output", output.ToString(), "Inputs", 0);
            if ((input & (1 << (sensor - 1))) != 0) return true;
            return false;
		}

        /// <summary>
        /// This is a read-modify-write that changes only the chosen sensor's bit and writes the
        /// whole mask back, so the other sensors keep their state. For example, clearing sensor 3
        /// from Inputs 5 gives 5 &amp; ~4 = 1, and setting sensor 2 on that gives 1 | 2 = 3.
        /// </summary>
        public bool SetCoDepSensorInputState(int output, int sensor, bool value)
		{
            int input = GetAttributeByName("IqmApp", "CoDep", "Output", output.ToString(), "Inputs", 0);
            if (value == true)
                input = input | (1 << (sensor - 1));
            else
                input = input & ~(1 << (sensor - 1));
            return SetAttributeByName("IqmApp", "CoDep", "Output", output.ToString(), "Inputs", input);
		}


		/// <summary>
		/// Density, Tooling and ZFactor are float attributes kept per sensor under the Sensor
		/// section.
		/// </summary>
		public	float	GetDensity(int sensor) {
			return GetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Density", 1.0f);
		}
		public	bool	SetDensity(int sensor, float value) {
			return  SetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Density", value);
		}

		public float GetTooling(int sensor) {
			return GetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Tooling", 1.0f);
		}
		public bool SetTooling(int sensor, float value) {
			return SetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Tooling", value);
		}

		public float GetZFactor(int sensor) {
			return GetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "ZFactor", 100.0f);
		}
		public bool SetZFactor(int sensor, float value) {
			return SetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "ZFactor", value);
		}

		/// <summary>
		/// Gives the Loop attribute as a number, or -1 when it reads "None". For example, "2" gives
		/// 2. Any other text that is not an integer makes Convert.ToInt32 throw a FormatException.
		/// </summary>
		public	int		GetLoopNum(int sensor)
		{
			string	value = GetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Loop", "None");

			if (value != "None")
				return Convert.ToInt32(value);
			return -1;
		}

		/// <summary>
		/// Returns the raw Loop text, the same value GetLoopNum parses.
		/// </summary>
		public	string	GetLoop(int sensor)
		{
			return GetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Loop", "None");
		}

		public	bool	SetLoop(int sensor, string value)
		{
			return SetAttributeByName("IqmApp", "Sensor", sensor.ToString(), "Loop", value);
		}


		/// <summary>
		/// The Setup properties hold no cached copy: every get and set goes straight to the
		/// document, so a value written by any path is seen on the next read.
		/// </summary>
		public float MaxFreq {
			get { return GetAttribute("IqmApp", "Setup", "MaxFreq", 6100000.0f); }
			set { SetAttribute("IqmApp", "Setup", "MaxFreq", value); }
		}

		public float MinFreq {
			get { return GetAttribute("IqmApp", "Setup", "MinFreq", 4000000.0f); }
			set { SetAttribute("IqmApp", "Setup", "MinFreq", value); }
		}

		public float InitFreq {
			get { return GetAttribute("IqmApp", "Setup", "InitFreq", 6100000.0f); }
			set { SetAttribute("IqmApp", "Setup", "InitFreq", value); }
		}

		public float Period {
			get { return GetAttribute("IqmApp", "Setup", "Period", 0.25f); }
			set { SetAttribute("IqmApp", "Setup", "Period", value); }
		}

		public int FilterReadings {
			get { return GetAttribute("IqmApp", "Setup", "FilterReadings", 1); }
			set { SetAttribute("IqmApp", "Setup", "FilterReadings", value); }
		}

		/// <summary>
		/// Logging settings live in the Log section: Enabled is a bool and File is a string path.
		/// </summary>
		public	bool	LogEnabled
		{
			get { return GetAttribute("IqmApp", "Log", "Enabled", false); }
			set { SetAttribute("IqmApp", "Log", "Enabled", value); }
		}

		public	string	LogFile
		{
			get { return GetAttribute("IqmApp", "Log", "File", ""); }
			set { SetAttribute("IqmApp", "Log", "File", value); }
		}

		/// <summary>
		/// Display settings hold the Units text and the Control flag.
		/// </summary>
		public	string	Units
		{
			get { return GetAttribute("IqmApp", "Display", "Units", "Thickness"); }
			set { SetAttribute("IqmApp", "Display", "Units", value); }
		}

		public	bool	ControlEnabled
		{
			get { return GetAttribute("IqmApp", "Display", "Control", false); }
			set { SetAttribute("IqmApp", "Display", "Control", value); }
		}

		/// <summary>
		/// Simulation settings live in the Simulate section, with the type given as text next to
		/// the Enabled flag.
		/// </summary>
		public	string	SimType
		{
			get { return GetAttribute("IqmApp", "Simulate", "Type", "IQM-233"); }
			set { SetAttribute("IqmApp", "Simulate", "Type", value); }
		}

		public	bool	SimEnabled
		{
			get { return GetAttribute("IqmApp", "Simulate", "Enabled", true); }
			set { SetAttribute("IqmApp", "Simulate", "Enabled", value); }
		}


		/* Source Controls */

        public float GetRate(int output) {
            // The source-control values below are floats kept per output under the Output section,
            // keyed by the output number as text, the same way as Name and FinalThick.
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "Rate", 10.0f);
        }
        public	bool	SetRate(int output, float value) {
            return SetAttributeByName("IqmApp", "Output", output.ToString(), "Rate", value);
        }

        public	float	GetP(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "P", 50.0f);
        }

        public	bool	SetP(int output, float value) {
            return  SetAttributeByName("IqmApp", "Output", output.ToString(), "P", value);
        }

        public	float	GetI(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "I", 1.0f);
        }

        public	bool	SetI(int output, float value) {
            return SetAttributeByName("IqmApp", "Output", output.ToString(), "I", value);
        }

        public	float	GetD(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "D", 0.0f);
        }

        public	bool	SetD(int output, float value) {
            return  SetAttributeByName("IqmApp", "Output", output.ToString(), "D", value);
        }

        /// <summary>
        /// Volts, MaxPower and Slew follow the same pattern, with 10, 100 and 100 passed as the
        /// typed last arguments.
        /// </summary>
        public	float	GetVolts(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "Volts", 10.0f);
        }

        public	bool	SetVolts(int output, float value) {
            return SetAttributeByName("IqmApp", "Output", output.ToString(), "Volts", value);
        }

        public	float	GetMaxPower(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "MaxPower", 100.0f);
        }

        public	bool	SetMaxPower(int output, float value) {
            return SetAttributeByName("IqmApp", "Output", output.ToString(), "MaxPower", value);
        }

        public	float	GetSlew(int output) {
            return GetAttributeByName("IqmApp", "Output", output.ToString(), "Slew", 100.0f);
        }

        public	bool	SetSlew(int output, float value) {
            return SetAttributeByName("IqmApp", "Output", output.ToString(), "Slew", value);
        }
	}
}
