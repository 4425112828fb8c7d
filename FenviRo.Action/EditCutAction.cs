/*
 * Cuts the target text box's selection with Ctrl+X, available only while text is selected.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditCutAction : EditAction {
		public EditCutAction() {
			ShortCut = Shortcut.CtrlX;
		}

		protected override void ExecuteTarget() {
			GetCurrTextBox().Cut();
		}

		public override bool UpdateTarget() {
			return HasSelectedText();
		}
	}
}
