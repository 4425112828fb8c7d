/*
 * Selects all text in the target text box with Ctrl+A, available only when that box exists and its
 * text is not empty.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditSelectAllAction : EditAction {
		public EditSelectAllAction() {
			ShortCut = Shortcut.CtrlA;
		}

		protected override void ExecuteTarget() {
			GetCurrTextBox().SelectAll();
		}

		public override bool UpdateTarget() {
			if (GetCurrTextBox() == null)
				return false;
			return GetCurrTextBox().Text != string.Empty;
		}
	}
}
