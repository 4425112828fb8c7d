/*
 * Base for edit commands. GetCurrTextBox returns the TextBox property when set; otherwise it takes
 * the focused text box of the active form, or of that form's active MDI child. HasSelectedText
 * builds on it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FenviRo.Action
{
	public class EditAction : Action {
		private TextBoxBase _TextBox;

		public EditAction() {
			Category = "Edit";
		}

		[Category("Edit")]
		[DefaultValue(null)]
		public TextBoxBase TextBox {
			get { return _TextBox; }
			set { _TextBox = value; }
		}

		internal bool HasSelectedText() {
			TextBoxBase txt = GetCurrTextBox();
			if (txt == null)
				return false;
			return txt.SelectedText != string.Empty;
		}

		internal TextBoxBase GetCurrTextBox() {
			if (TextBox != null)
				return TextBox;
			else if (Form.ActiveForm == null)
				return null;

			Form frm = Form.ActiveForm;
			if (frm.IsMdiContainer && frm.ActiveMdiChild != null)
				frm = frm.ActiveMdiChild;

			return frm.ActiveControl as TextBoxBase;
		}
	}
}
