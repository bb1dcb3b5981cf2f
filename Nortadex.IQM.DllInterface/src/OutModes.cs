namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output modes of 19 slots, checked by the output rule. An invalid index reads as -99.
	/// </summary>
	public class OutModes
	{
		private double[] outmodes = new double[19];

		public OutModes()
		{	}

		public double this[int index]
		{
			get
			{
				double om = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					om = this.outmodes[index];
				}
				return om;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.outmodes[index] = value;
				}
			}
		}
	}
}
