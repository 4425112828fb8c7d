/*
 * A form with a docked rich text box under a top panel of buttons, each bound through an
 * ActionList to an action. The edit actions target rtbText, and some carry keyboard shortcuts. The
 * Show Message action is enabled only while the text holds non-whitespace content, and it displays
 * that trimmed text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ActionDemo
{
	public class ChildForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel plTop;
		private System.Windows.Forms.Button btnShow;
		/// <summary>
		/// Holds all seven actions, including Select All, which has no button.
		/// </summary>
		private FenviRo.Action.ActionList alActions;
		private FenviRo.Action.Action actShowMsg;
		private System.Windows.Forms.RichTextBox rtbText;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnCopy;
		private FenviRo.Action.EditClearAction editClearAction1;
		private FenviRo.Action.EditCopyAction editCopyAction1;
		private FenviRo.Action.EditCutAction editCutAction1;
		private FenviRo.Action.EditPasteAction editPasteAction1;
		private FenviRo.Action.EditSelectAllAction editSelectAllAction1;
		private FenviRo.Action.EditUndoAction editUndoAction1;
		private System.Windows.Forms.Button btnCut;
		private System.Windows.Forms.Button btnPaste;
		private System.Windows.Forms.Button btnUndo;
		private System.ComponentModel.Container components = null;

		public ChildForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the components container only on explicit disposal, then lets the base form
		/// dispose itself.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.plTop = new System.Windows.Forms.Panel();
			this.btnShow = new System.Windows.Forms.Button();
			this.alActions = new FenviRo.Action.ActionList();
			this.actShowMsg = new FenviRo.Action.Action();
			this.rtbText = new System.Windows.Forms.RichTextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.editClearAction1 = new FenviRo.Action.EditClearAction();
			this.editCopyAction1 = new FenviRo.Action.EditCopyAction();
			this.editCutAction1 = new FenviRo.Action.EditCutAction();
			this.editPasteAction1 = new FenviRo.Action.EditPasteAction();
			this.editSelectAllAction1 = new FenviRo.Action.EditSelectAllAction();
			this.editUndoAction1 = new FenviRo.Action.EditUndoAction();
			this.btnCut = new System.Windows.Forms.Button();
			this.btnPaste = new System.Windows.Forms.Button();
			this.btnUndo = new System.Windows.Forms.Button();
			this.plTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.alActions)).BeginInit();
			this.SuspendLayout();
			// 
			// plTop
			// 
			this.plTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.plTop.Controls.Add(this.btnUndo);
			this.plTop.Controls.Add(this.btnPaste);
			this.plTop.Controls.Add(this.btnCut);
			this.plTop.Controls.Add(this.btnCopy);
			this.plTop.Controls.Add(this.btnClear);
			this.plTop.Controls.Add(this.btnShow);
			this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.plTop.Location = new System.Drawing.Point(0, 0);
			this.plTop.Name = "plTop";
			this.plTop.Size = new System.Drawing.Size(672, 56);
			this.plTop.TabIndex = 1;
			// 
			// btnShow
			// 
			this.alActions.SetAction(this.btnShow, this.actShowMsg);
			this.btnShow.Location = new System.Drawing.Point(11, 14);
			this.btnShow.Name = "btnShow";
			this.btnShow.Size = new System.Drawing.Size(93, 27);
			this.btnShow.TabIndex = 0;
			this.btnShow.Text = "Show Message";
			// 
			// alActions
			// 
			this.alActions.Actions.Add(this.actShowMsg);
			this.alActions.Actions.Add(this.editClearAction1);
			this.alActions.Actions.Add(this.editCopyAction1);
			this.alActions.Actions.Add(this.editCutAction1);
			this.alActions.Actions.Add(this.editPasteAction1);
			this.alActions.Actions.Add(this.editSelectAllAction1);
			this.alActions.Actions.Add(this.editUndoAction1);
			// 
			// actShowMsg
			// 
			this.actShowMsg.Caption = "Show Message";
			this.actShowMsg.Tooltip = "Show Message";
			this.actShowMsg.ExecuteAction += new System.EventHandler(this.actShowMsg_ExecuteAction);
			this.actShowMsg.UpdateAction += new System.EventHandler(this.actShowMsg_UpdateAction);
			// 
			// rtbText
			// 
			this.rtbText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbText.Location = new System.Drawing.Point(0, 56);
			this.rtbText.Name = "rtbText";
			this.rtbText.Size = new System.Drawing.Size(672, 350);
			this.rtbText.TabIndex = 2;
			this.rtbText.Text = "";
			// 
			// btnClear
			// 
			this.alActions.SetAction(this.btnClear, this.editClearAction1);
			this.btnClear.Location = new System.Drawing.Point(119, 14);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(93, 27);
			this.btnClear.TabIndex = 1;
			this.btnClear.Text = "Clear";
			// 
			// btnCopy
			// 
			this.alActions.SetAction(this.btnCopy, this.editCopyAction1);
			this.btnCopy.Location = new System.Drawing.Point(225, 14);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(93, 27);
			this.btnCopy.TabIndex = 2;
			this.btnCopy.Text = "Copy";
			// 
			// editClearAction1
			// 
			this.editClearAction1.Caption = "Clear";
			this.editClearAction1.Category = "Edit";
			this.editClearAction1.TextBox = this.rtbText;
			// 
			// editCopyAction1
			// 
			this.editCopyAction1.Caption = "Copy";
			this.editCopyAction1.Category = "Edit";
			this.editCopyAction1.ShortCut = System.Windows.Forms.Shortcut.CtrlC;
			this.editCopyAction1.TextBox = this.rtbText;
			// 
			// editCutAction1
			// 
			this.editCutAction1.Caption = "Cut";
			this.editCutAction1.Category = "Edit";
			this.editCutAction1.ShortCut = System.Windows.Forms.Shortcut.CtrlX;
			this.editCutAction1.TextBox = this.rtbText;
			// 
			// editPasteAction1
			// 
			this.editPasteAction1.Caption = "Paste";
			this.editPasteAction1.Category = "Edit";
			this.editPasteAction1.ShortCut = System.Windows.Forms.Shortcut.CtrlV;
			this.editPasteAction1.TextBox = this.rtbText;
			// 
			// editSelectAllAction1
			// 
			this.editSelectAllAction1.Caption = "Select All";
			this.editSelectAllAction1.Category = "Edit";
			this.editSelectAllAction1.ShortCut = System.Windows.Forms.Shortcut.CtrlA;
			this.editSelectAllAction1.TextBox = this.rtbText;
			// 
			// editUndoAction1
			// 
			this.editUndoAction1.Caption = "Undo";
			this.editUndoAction1.Category = "Edit";
			this.editUndoAction1.ShortCut = System.Windows.Forms.Shortcut.CtrlZ;
			this.editUndoAction1.TextBox = this.rtbText;
			// 
			// btnCut
			// 
			this.alActions.SetAction(this.btnCut, this.editCutAction1);
			this.btnCut.Location = new System.Drawing.Point(335, 14);
			this.btnCut.Name = "btnCut";
			this.btnCut.Size = new System.Drawing.Size(93, 27);
			this.btnCut.TabIndex = 3;
			this.btnCut.Text = "Cut";
			// 
			// btnPaste
			// 
			this.alActions.SetAction(this.btnPaste, this.editPasteAction1);
			this.btnPaste.Location = new System.Drawing.Point(455, 14);
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size(93, 27);
			this.btnPaste.TabIndex = 4;
			this.btnPaste.Text = "Paste";
			// 
			// btnUndo
			// 
			this.alActions.SetAction(this.btnUndo, this.editUndoAction1);
			this.btnUndo.Location = new System.Drawing.Point(567, 14);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(93, 27);
			this.btnUndo.TabIndex = 6;
			this.btnUndo.Text = "Undo";
			// 
			// ChildForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(672, 406);
			this.Controls.Add(this.rtbText);
			this.Controls.Add(this.plTop);
			this.Name = "ChildForm";
			this.Text = "Mdi Child";
			this.plTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.alActions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Relies on the sender being the Action that raises the event. Text of only spaces trims
		/// to empty and disables it.
		/// </summary>
		private void actShowMsg_UpdateAction(object sender, System.EventArgs e)
		{
			(sender as FenviRo.Action.Action).Enabled = rtbText.Text.Trim() != String.Empty;
		}

		private void actShowMsg_ExecuteAction(object sender, System.EventArgs e)
		{
			// Text "  hi " is shown as "hi".
			MessageBox.Show(rtbText.Text.Trim());
		}

		private void plText_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
	  
		}
	}
}
