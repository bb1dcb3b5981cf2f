namespace Nortadex.IQM.DllInterface
{
	/// <summary>
	/// Per-output full scales of 19 slots, checked by the output rule. An invalid index reads as
	/// -99.
	/// </summary>
	public class FullScales
	{
		private double[] fullscales = new double[19];

		public FullScales()
		{	}
		
		public double this[int index]
		{
			get
			{
				double fullscale = -99;

				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					fullscale = this.fullscales[index];
				}
				return fullscale;
			}
			set
			{
				Utilities utl = new Utilities();

				if (utl.ValidateOutputNum(index))
				{
					this.fullscales[index] = value;
				}
			}
		}
	}
}
