namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output slew rates of 19 slots, checked by the output rule. An invalid index reads as
	/// -99.
	/// </summary>
	public class SlewRates
	{
		private double[] slewrates = new double[19];

		public SlewRates()
		{	}

		public double this[int index]
		{
			get
			{
				double slewrate = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					slewrate = this.slewrates[index];
				}
				return slewrate;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.slewrates[index] = value;
				}
			}
		}
	}
}
