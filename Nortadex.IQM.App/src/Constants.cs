/*
 * Holds two shared static colours, LimeGreen as ColorEnable and Tomato as ColorDisable, for use
 * elsewhere.
 */
using System.Windows.Forms;
using System.Xml.XPath;
using Nortadex.Utilities.File;

namespace Nortadex.IQM.App
{
	internal	class	Constants
	{
		public static System.Drawing.Color ColorEnable = System.Drawing.Color.LimeGreen;
		public static System.Drawing.Color ColorDisable = System.Drawing.Color.Tomato;
	}
}
