/*
 * Arranges the minimized MDI child icons of the current window.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class WindowArrangeAction : WindowAction {
		protected override void ExecuteTarget() {
			GetCurrWindow().LayoutMdi(MdiLayout.ArrangeIcons);
		}
	}
}
