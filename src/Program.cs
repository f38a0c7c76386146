/*
 * Builds the logic, which creates the main window, then runs that window until it closes.
 */
using System;
using System.Windows.Forms;

namespace Kotoli
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run( new KotoliLogic().Form );
		}
	}
}
