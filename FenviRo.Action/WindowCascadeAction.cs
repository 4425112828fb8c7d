/*
 * Cascades the MDI children of the current window.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class WindowCascadeAction : WindowAction {
		protected override void ExecuteTarget() {
			GetCurrWindow().LayoutMdi(MdiLayout.Cascade);
		}
	}
}
