/*
 * Event arguments that carry one read of sensor and output readings, with its read time and
 * timestamp.
 */
using System;

namespace Nortadex.IQM.DllInterface
{
	public class ReadEventArgs : System.EventArgs
	{
		public ReadEventArgs()
		{	}

		/// <summary>
		/// Both arrays start with 24 zeroed readings.
		/// </summary>
		private sensorReading[] SensorArray = new sensorReading[24];
		
		/// <summary>
		/// The getter returns the live array, so changes to its elements are seen by anyone holding
		/// these arguments.
		/// </summary>
		public sensorReading[] SensorReadings
		{
			get { return this.SensorArray; }
			set { this.SensorArray = value; }
		}

		private outputReading[] OutputArray = new outputReading[24];

		public outputReading[] OutputReadings
		{
			get { return this.OutputArray; }
			set { this.OutputArray = value; }
		}
		
		private double[] AnalogArray = new double[4];

		public DateTime ReadTime { get; set; }

		public double TimeStamp { get; set; }
	}
}
