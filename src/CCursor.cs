/*
 * Swaps the WinForms current cursor for the life of the object and restores the earlier one on
 * Dispose; CWaitCursor preselects the wait cursor.
 */
using System;

namespace Autodesk.AutoCAD.ScaleList
{
	internal class CCursor : IDisposable
	{
		private System.Windows.Forms.Cursor saved;

		public CCursor(System.Windows.Forms.Cursor newCursor)
		{
			saved = System.Windows.Forms.Cursor.Current;

			System.Windows.Forms.Cursor.Current = newCursor;
		}

		public void Dispose()
		{
			System.Windows.Forms.Cursor.Current = saved;
		}
	}

	internal class CWaitCursor : CCursor
	{
		public CWaitCursor() : base(System.Windows.Forms.Cursors.WaitCursor)
		{
		}
	}
}
