/*
 * Pastes into the target text box with Ctrl+V, available only when a box is found and the
 * clipboard holds text.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditPasteAction : EditAction {
		public EditPasteAction() {
			ShortCut = Shortcut.CtrlV;
		}

		protected override void ExecuteTarget() {
			GetCurrTextBox().Paste();
		}

		public override bool UpdateTarget() {
			return GetCurrTextBox() != null 
					&& Clipboard.ContainsData(DataFormats.Text);
		}
	}
}
