/*
 * Backs Parameters.SensorStabilityLimit: 19 doubles starting at 0 with no index check, so an index
 * outside 0 to 18 throws.
 */
namespace Nortadex.IQM.DllInterface
{
	public class StabilityLimit
	{
		private double[] limits = new double[19];

		public StabilityLimit()
		{ }
		
		public double this[int index]
		{
			get
			{
				return this.limits[index];
			}
			set
			{
				this.limits[index] = value;
			}
		}
	}
}
