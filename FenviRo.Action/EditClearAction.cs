/*
 * Clears the target text box; available whenever GetCurrTextBox finds one.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class EditClearAction : EditAction {
		public EditClearAction() {}

		protected override void ExecuteTarget() {
			GetCurrTextBox().Clear();
		}

		public override bool UpdateTarget() {
			return GetCurrTextBox() != null;
		}
	}
}
