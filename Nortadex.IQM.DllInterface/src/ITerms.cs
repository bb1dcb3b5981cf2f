namespace Nortadex.IQM.DllInterface
{
	public class ITerms
	{
		private double[] iterms = new double[19];

		public ITerms()
		{	}

		public double this[int index]
		{
			get
			{
				// Returned when the index fails validation.
				double iterm = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					iterm = this.iterms[index];
				}
				return iterm;
			}
			set
			{
				Utilities utl = new Utilities();

				// A write to an invalid index is silently dropped.
				if (utl.ValidateOutputNum(index))
				{
					this.iterms[index] = value;
				}
			}
		}
	}
}
