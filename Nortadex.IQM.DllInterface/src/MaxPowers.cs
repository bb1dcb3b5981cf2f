namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output maximum powers of 19 slots, checked by the output rule. An invalid index reads as
	/// -99.
	/// </summary>
	public class MaxPowers
	{
		double[] maxpowers = new double[19];

		public MaxPowers()
		{	}

		public double this[int index]
		{
			get
			{
				double maxpower = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					maxpower = this.maxpowers[index];
				}
				return maxpower;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.maxpowers[index] = value;
				}
			}
		}
	}
}
