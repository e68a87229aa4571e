/*
 * Loads a ResourceManager tied to this type on the first call, then looks up localized strings by
 * name.
 */
using System.Text;
using System.Resources;

namespace Autodesk.AutoCAD.ScaleList
{
	public class ScaleListStrings
	{
		private static System.Resources.ResourceManager resMgr;

		public static string GetString(string name)
		{
			if (resMgr == null) resMgr = new System.Resources.ResourceManager(typeof(ScaleListStrings));
			return resMgr.GetString(name);
		}
	}
}
