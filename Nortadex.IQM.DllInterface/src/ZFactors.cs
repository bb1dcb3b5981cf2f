/*
 * Stores one Z-factor per sensor in 25 slots. An index the sensor-number check rejects reads as
 * -99, and writing to it changes nothing.
 */
namespace Nortadex.IQM.DllInterface
{
	public class ZFactors
	{
		private double[] zfactors = new double[25];

		public ZFactors()
		{	}

		public double this[int index]
		{
			get
			{
				double zf = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					zf = this.zfactors[index];
				}
				return zf;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					this.zfactors[index] = value;
				}
			}
		}
	}
}
