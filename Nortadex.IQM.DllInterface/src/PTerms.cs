namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output P terms of 19 slots, checked by the output rule. An invalid index reads as -99.
	/// </summary>
	public class PTerms
	{
		private double[] pterms = new double[19];

		public PTerms()
		{	}

		public double this[int index]
		{
			get
			{
				double pterm = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					pterm = this.pterms[index];
				}
				return pterm;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.pterms[index] = value;
				}
			}
		}
	}
}
