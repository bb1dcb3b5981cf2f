/*
 * Stores one tooling value per sensor in 25 slots. An index the sensor-number check rejects reads
 * as -99, and writing to it changes nothing.
 */
namespace Nortadex.IQM.DllInterface
{
	public class Toolings
	{
		private double[] toolings = new double[25];

		public Toolings()
		{	}

		public double this[int index]
		{
			get
			{
				double tool = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					tool = this.toolings[index];
				}
				return tool;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					this.toolings[index] = value;
				}
			}
		}

	}
}
