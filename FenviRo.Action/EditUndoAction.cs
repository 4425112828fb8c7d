/*
 * Undoes the last edit in the target text box with Ctrl+Z, available only when a box is found and
 * its CanUndo is true.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditUndoAction : EditAction {
		public EditUndoAction() {
			ShortCut = Shortcut.CtrlZ;
		}

		protected override void ExecuteTarget() {
			GetCurrTextBox().Undo();
		}

		public override bool UpdateTarget() {
			if (GetCurrTextBox() == null)
				return false;
			return GetCurrTextBox().CanUndo;
		}
	}
}
