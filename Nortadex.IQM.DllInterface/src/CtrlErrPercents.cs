/*
 * Backs Parameters.ControlError: 19 doubles starting at 0 with no index check, so an index outside
 * 0 to 18 throws.
 */
namespace Nortadex.IQM.DllInterface
{
	public class CtrlErrPercents
	{
		private double[] errpercents = new double[19];

		public CtrlErrPercents()
		{ }
		
		public double this[int index]
		{
			get
			{
				return this.errpercents[index];
			}
			set
			{
				this.errpercents[index] = value;
			}
		}
	}
}
