/*
 * Backs Parameters.SensorQuality: 19 doubles starting at 0 with no index check, so an index
 * outside 0 to 18 throws.
 */
namespace Nortadex.IQM.DllInterface
{
	public class QualityPercent
	{
		private double[] percents = new double[19];

		public QualityPercent()
		{ }

		public double this[int index]
		{
			get
			{
				return this.percents[index];
			}
			set
			{
				this.percents[index] = value;
			}
		}
	}
}
