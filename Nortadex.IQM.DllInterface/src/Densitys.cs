/*
 * Stores one density per sensor in 25 slots. An index the sensor-number check rejects reads as
 * -99, and writing to it changes nothing.
 */
namespace Nortadex.IQM.DllInterface
{
	public class Densitys
	{
		private double[] densitys = new double[25];

		public Densitys()
		{ }

		public double this[int index]
		{
			get
			{
				double den = -99;
				
				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					den = this.densitys[index];
				}
				return den;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateSensorNum(index))
				{
					this.densitys[index] = value;
				}
			}
		}
	}
}
