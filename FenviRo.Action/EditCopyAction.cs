/*
 * Copies the target text box's selection with Ctrl+C, available only while text is selected.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditCopyAction : EditAction {
		public EditCopyAction() {
			ShortCut = Shortcut.CtrlC;
		}

		protected override void ExecuteTarget() {
			GetCurrTextBox().Copy();
		}

		public override bool UpdateTarget() {
			return HasSelectedText();
		}
	}
}
