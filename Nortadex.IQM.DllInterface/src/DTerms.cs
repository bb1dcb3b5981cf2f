namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output D terms of 19 slots, checked by the output rule. An invalid index reads as -99.
	/// </summary>
	public class DTerms
	{
		private double[] dterms = new double[19];

		public DTerms()
		{	}

		public double this[int index]
		{
			get
			{
				double dterm = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					dterm = this.dterms[index];
				}
				return dterm;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.dterms[index] = value;
				}
			}
		}
	}
}
