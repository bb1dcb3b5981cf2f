/*
 * Holds eight revision slots that SendStartup fills from the native startup call, with slot 0
 * holding its return code.
 */
namespace Nortadex.IQM.DllInterface
{
	public class Revisions
	{
		private int[] revisions = new int[8];

		public int this[int index]
		{
			get
			{
				int rev = 0;

				// An index outside 0 to 7 matches no case and reads as 0.
				switch (index)
				{
					case 0:
						rev = this.revisions[0];
						break;
					case 1:
						rev = this.revisions[1];
						break;
					case 2:
						rev = this.revisions[2];
						break;
					case 3:
						rev = this.revisions[3];
						break;
					case 4:
						rev = this.revisions[4];
						break;
					case 5:
						rev = this.revisions[5];
						break;
					case 6:
						rev = this.revisions[6];
						break;
					case 7:
						rev = this.revisions[7];
						break;
				}
				return rev;
			}
			// The setter has no such guard, so an index outside 0 to 7 throws.
			set
			{
				this.revisions[index] = value;
			}
		}
	}
}
