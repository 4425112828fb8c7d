/*
 * Base for window commands. GetCurrWindow uses the Form property when set, else the active form.
 * UpdateTarget is true only when that form has MDI children, so a form without children or no
 * active form gives false.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FenviRo.Action
{
	public class WindowAction : Action {
		private Form _Form;

		public WindowAction() {
			Category = "Window";
		}

		[DefaultValue(null)]
		[Category("Window")]
		public Form Form {
			get { return _Form; }
			set { _Form = value; }
		}

		protected Form GetCurrWindow() {
			if (Form != null)
				return Form;
			else
				return System.Windows.Forms.Form.ActiveForm;
		}

		protected bool HasMdiChild() {
			if (Form != null)
				return Form.MdiChildren.Length > 0;
			else if (System.Windows.Forms.Form.ActiveForm == null)
				return false;
			else
				return System.Windows.Forms.Form.ActiveForm.MdiChildren.Length > 0;
		}

		public override bool UpdateTarget() {
			return HasMdiChild();
		}
	}

}
