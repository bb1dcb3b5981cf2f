namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output rates of 19 slots, checked by the output rule. An invalid index reads as -99.
	/// </summary>
	public class Rates
	{
		private double[] rates = new double[19];

		public Rates()
		{	}

		public double this[int index]
		{
			get
			{
				double rate = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					rate = this.rates[index];
				}
				return rate;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.rates[index] = value;
				}
			}
		}
	}
}
