/*
 * Dialog that lists the registered action types under their categories and returns the one picked.
 * On load it fills a tree with one node per category and one child per type, tagging each child
 * with its Type. A 200 ms timer enables Ok only while a type node is selected, and double-clicking
 * such a node also accepts. ActionType reads the node kept when the form closes, so it is read
 * after ShowDialog returns.
 */
namespace FenviRo.Action.Design {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class StdActionForm : System.Windows.Forms.Form {
        private System.Windows.Forms.TreeView tvAction;
        private System.Windows.Forms.Label lblActions;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timerUpdate;
        private System.ComponentModel.IContainer components;

        public StdActionForm() {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Form Designer

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            tvAction = new System.Windows.Forms.TreeView();
            lblActions = new System.Windows.Forms.Label();
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            timerUpdate = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // tvAction
            // 
            tvAction.ImageIndex = -1;
            tvAction.Location = new System.Drawing.Point(16, 40);
            tvAction.Name = "tvAction";
            tvAction.SelectedImageIndex = -1;
            tvAction.Size = new System.Drawing.Size(392, 392);
            tvAction.TabIndex = 0;
            tvAction.DoubleClick += new System.EventHandler(this.tvAction_DoubleClick);
            // 
            // lblActions
            // 
            lblActions.Location = new System.Drawing.Point(16, 16);
            lblActions.Name = "lblActions";
            lblActions.Size = new System.Drawing.Size(248, 16);
            lblActions.TabIndex = 1;
            lblActions.Text = "Available Standard Actions";
            // 
            // btnOk
            // 
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(216, 443);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(88, 32);
            btnOk.TabIndex = 2;
            btnOk.Text = "Ok";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(312, 443);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 32);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            // 
            // timerUpdate
            // 
            timerUpdate.Enabled = true;
            timerUpdate.Interval = 200;
            timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // StdActionForm
            // 
            AcceptButton = this.btnOk;
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            CancelButton = this.btnCancel;
            ClientSize = new System.Drawing.Size(424, 485);
            ControlBox = false;
            Controls.Add(this.btnCancel);
            Controls.Add(this.btnOk);
            Controls.Add(this.lblActions);
            Controls.Add(this.tvAction);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StdActionForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Standard Actions";
            Load += new System.EventHandler(this.StdActionForm_Load);
            ResumeLayout(false);

        }
        #endregion
        private void timerUpdate_Tick(object sender, System.EventArgs e) {
            btnOk.Enabled = HasValidAction();
        }

        /// <summary>
        /// Category nodes carry no tag, so only the type leaves count as valid.
        /// </summary>
        private bool HasValidAction() {
            if (tvAction.SelectedNode == null)
                return false;
            return tvAction.SelectedNode.Tag is Type;
        }

        private void StdActionForm_Load(object sender, System.EventArgs e) {
            // The outer list maps each category name to a SortedList whose values are action
            // types; both levels enumerate in key order.
            SortedList list = ActionManager.GetActionCategories();
            foreach (string key in list.Keys) {
                TreeNode node = tvAction.Nodes.Add(key);
                SortedList acts = list[key] as SortedList;
                foreach (Type act in acts.Values) {
                    TreeNode actNode = node.Nodes.Add(act.FullName);
                    actNode.Tag = act;
                }
            }
            tvAction.ExpandAll();
        }

        private void tvAction_DoubleClick(object sender, System.EventArgs e) {
            if (HasValidAction())
                this.DialogResult = DialogResult.OK;
        }

        private TreeNode _SelectedNode;

        /// <summary>
        /// Mono clears the tree's selection once the closed dialog's handle is gone, so the choice
        /// is kept as the dialog closes.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            _SelectedNode = tvAction.SelectedNode;
            base.OnFormClosing(e);
        }

        public Type ActionType {
            get { return _SelectedNode.Tag as Type; }
        }
    }
}
