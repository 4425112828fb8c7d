/*
 * Closes the current window; unlike its base, it is available whenever a window exists, even
 * without MDI children.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class WindowCloseAction : WindowAction {
		protected override void ExecuteTarget() {
			GetCurrWindow().Close();
		}

		public override bool UpdateTarget() {
			return GetCurrWindow() != null;
		}
	}
}
