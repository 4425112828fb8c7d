/*
 * Modal dialog for editing the Actions collection of an ActionList inside a design-time host. The
 * left list shows the distinct categories, with a "[No Category]" entry first and an "[All
 * Actions]" entry last; picking one fills the action list, and picking an action shows it in the
 * property grid. Toolbar buttons create, delete and reorder actions, and each keeps the list box,
 * ActionList.Actions and the designer host in step. A 200 ms timer enables buttons from the
 * current selection. Change-service handlers are attached on load and detached on closing, and
 * they react to renames and event wiring. ActionList must be set and sited before the form loads.
 */
namespace FenviRo.Action.Design {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using Action = FenviRo.Action.Action;

    internal class DsgnForm : System.Windows.Forms.Form {
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.ListBox lbCategory;
        private System.Windows.Forms.Splitter splCategory;
        private System.Windows.Forms.ListBox lbAction;
        private System.Windows.Forms.ToolBarButton tbtnNewAction;
        private System.Windows.Forms.ImageList ilAction;
        private System.Windows.Forms.ToolBarButton tbtnExit;
        private System.Windows.Forms.ToolBar tbAction;
        private DsgnPropertyGrid pgAction;
        private System.Windows.Forms.ToolBarButton tbtnSeparator1;
        private System.Windows.Forms.ToolBarButton tbtnDelete;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.ToolBarButton tbtnStdAction;
        private System.Windows.Forms.ToolBarButton tbtnUp;
        private System.Windows.Forms.ToolBarButton tbtnDown;
        private System.Windows.Forms.ToolBarButton tbtnSeparator2;
        private System.Windows.Forms.Splitter splList;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Collection being edited; its Site supplies every designer service the form uses, so it
        /// must be sited.
        /// </summary>
        private ActionList _ActionList;

        public DsgnForm() {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DsgnForm));
            pnlList = new System.Windows.Forms.Panel();
            lbAction = new System.Windows.Forms.ListBox();
            splCategory = new System.Windows.Forms.Splitter();
            lbCategory = new System.Windows.Forms.ListBox();
            tbAction = new System.Windows.Forms.ToolBar();
            tbtnNewAction = new System.Windows.Forms.ToolBarButton();
            tbtnStdAction = new System.Windows.Forms.ToolBarButton();
            tbtnDelete = new System.Windows.Forms.ToolBarButton();
            tbtnSeparator1 = new System.Windows.Forms.ToolBarButton();
            tbtnUp = new System.Windows.Forms.ToolBarButton();
            tbtnDown = new System.Windows.Forms.ToolBarButton();
            tbtnSeparator2 = new System.Windows.Forms.ToolBarButton();
            tbtnExit = new System.Windows.Forms.ToolBarButton();
            ilAction = new System.Windows.Forms.ImageList(components);
            pgAction = new DsgnPropertyGrid(components);
            timerUpdate = new System.Windows.Forms.Timer(components);
            splList = new System.Windows.Forms.Splitter();
            pnlList.SuspendLayout();
            SuspendLayout();
            // 
            // pnlList
            // 
            pnlList.Controls.Add(this.lbAction);
            pnlList.Controls.Add(this.splCategory);
            pnlList.Controls.Add(this.lbCategory);
            pnlList.Controls.Add(this.tbAction);
            pnlList.Dock = System.Windows.Forms.DockStyle.Top;
            pnlList.Location = new System.Drawing.Point(0, 0);
            pnlList.Name = "pnlList";
            pnlList.Size = new System.Drawing.Size(576, 200);
            pnlList.TabIndex = 0;
            // 
            // lbAction
            // 
            lbAction.Dock = System.Windows.Forms.DockStyle.Fill;
            lbAction.ItemHeight = 12;
            lbAction.Location = new System.Drawing.Point(163, 28);
            lbAction.Name = "lbAction";
            lbAction.Size = new System.Drawing.Size(413, 172);
            lbAction.TabIndex = 3;
            lbAction.SelectedIndexChanged += new System.EventHandler(this.lbAction_SelectedIndexChanged);
            // 
            // splCategory
            // 
            splCategory.Location = new System.Drawing.Point(160, 28);
            splCategory.Name = "splCategory";
            splCategory.Size = new System.Drawing.Size(3, 172);
            splCategory.TabIndex = 2;
            splCategory.TabStop = false;
            // 
            // lbCategory
            // 
            lbCategory.Dock = System.Windows.Forms.DockStyle.Left;
            lbCategory.ItemHeight = 12;
            lbCategory.Location = new System.Drawing.Point(0, 28);
            lbCategory.Name = "lbCategory";
            lbCategory.Size = new System.Drawing.Size(160, 172);
            lbCategory.TabIndex = 1;
            lbCategory.SelectedIndexChanged += new System.EventHandler(this.lbCategory_SelectedIndexChanged);
            // 
            // tbAction
            // 
            tbAction.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbtnNewAction,
            this.tbtnStdAction,
            this.tbtnDelete,
            this.tbtnSeparator1,
            this.tbtnUp,
            this.tbtnDown,
            this.tbtnSeparator2,
            this.tbtnExit});
            tbAction.DropDownArrows = true;
            tbAction.ImageList = this.ilAction;
            tbAction.Location = new System.Drawing.Point(0, 0);
            tbAction.Name = "tbAction";
            tbAction.ShowToolTips = true;
            tbAction.Size = new System.Drawing.Size(576, 28);
            tbAction.TabIndex = 0;
            tbAction.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbAction_ButtonClick);
            // 
            // tbtnNewAction
            // 
            tbtnNewAction.ImageIndex = 0;
            tbtnNewAction.ToolTipText = "New Action";
            // 
            // tbtnStdAction
            // 
            tbtnStdAction.ImageIndex = 3;
            tbtnStdAction.ToolTipText = "New Standard Action";
            // 
            // tbtnDelete
            // 
            tbtnDelete.ImageIndex = 2;
            tbtnDelete.ToolTipText = "Delete";
            // 
            // tbtnSeparator1
            // 
            tbtnSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnUp
            // 
            tbtnUp.ImageIndex = 4;
            tbtnUp.ToolTipText = "Up";
            // 
            // tbtnDown
            // 
            tbtnDown.ImageIndex = 5;
            tbtnDown.ToolTipText = "Down";
            // 
            // tbtnSeparator2
            // 
            tbtnSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnExit
            // 
            tbtnExit.ImageIndex = 1;
            tbtnExit.ToolTipText = "Exit";
            // 
            // ilAction
            // 
            ilAction.ImageSize = new System.Drawing.Size(16, 16);
            ilAction.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAction.ImageStream")));
            ilAction.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(254)))));
            // 
            // pgAction
            // 
            pgAction.CommandsVisibleIfAvailable = true;
            pgAction.Dock = System.Windows.Forms.DockStyle.Fill;
            pgAction.LargeButtons = false;
            pgAction.LineColor = System.Drawing.SystemColors.ScrollBar;
            pgAction.Location = new System.Drawing.Point(0, 200);
            pgAction.Name = "pgAction";
            pgAction.Size = new System.Drawing.Size(576, 333);
            pgAction.TabIndex = 1;
            pgAction.Text = "PropertyGrid";
            pgAction.ViewBackColor = System.Drawing.SystemColors.Window;
            pgAction.ViewForeColor = System.Drawing.SystemColors.WindowText;
            pgAction.SelectedObjectsChanged += new System.EventHandler(this.pgAction_SelectedObjectsChanged);
            pgAction.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgAction_PropertyValueChanged);
            // 
            // timerUpdate
            // 
            timerUpdate.Enabled = true;
            timerUpdate.Interval = 200;
            timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // splList
            // 
            splList.Dock = System.Windows.Forms.DockStyle.Top;
            splList.Location = new System.Drawing.Point(0, 200);
            splList.Name = "splList";
            splList.Size = new System.Drawing.Size(576, 3);
            splList.TabIndex = 2;
            splList.TabStop = false;
            // 
            // DsgnForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            ClientSize = new System.Drawing.Size(576, 533);
            ControlBox = false;
            Controls.Add(this.splList);
            Controls.Add(this.pgAction);
            Controls.Add(this.pnlList);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DsgnForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Action Designer";
            Closing += new System.ComponentModel.CancelEventHandler(this.DsgnForm_Closing);
            Load += new System.EventHandler(this.DsgnForm_Load);
            pnlList.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        public ActionList ActionList {
            get { return _ActionList;}
            set { _ActionList = value; }
        }

        /// <summary>
        /// Shows the designer modally for the given list and disposes the form once the dialog
        /// returns.
        /// </summary>
        public static void ShowActionDesigner(ActionList actList) {
            DsgnForm f = new DsgnForm();
            f.ActionList = actList;
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Routes each toolbar button to its handler; separators match no branch and do nothing.
        /// </summary>
        private void tbAction_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            if (e.Button == tbtnExit)
                this.Close();
            else if (e.Button == tbtnNewAction)
                NewAction();
            else if (e.Button == tbtnStdAction)
                NewStdAction();
            else if (e.Button == tbtnDelete)
                DeleteAction();
            else if (e.Button == tbtnUp)
                UpAction();
            else if (e.Button == tbtnDown)
                DownAction();
        }

        /// <summary>
        /// Moves the selected action one place up. The item above is removed and reinserted at the
        /// selected index, which after the removal lies just below the selection; e.g. with [A, B]
        /// and B selected at 1, removing A gives [B], inserting at 1 gives [B, A]. Relies on
        /// CanUpAction so index - 1 is valid.
        /// </summary>
        private void UpAction() {
            int currIndex = lbAction.SelectedIndex;
            object old = lbAction.Items[currIndex - 1];
            object sel = lbAction.SelectedItem;
            lbAction.Items.Remove(old);
            lbAction.Items.Insert(currIndex, old);
            SwapActions(old, sel);
        }
        /// <summary>
        /// Swaps the two actions by their own positions in ActionList.Actions, not by list-box
        /// positions, so the swap stays correct when the list box shows only one category.
        /// </summary>
        private void SwapActions(object old, object sel) {
            int oldIndex = this.ActionList.Actions.IndexOf(old as Action);
            int currIndex = this.ActionList.Actions.IndexOf(sel as Action);
            this.ActionList.Actions[currIndex] = old as Action;
            this.ActionList.Actions[oldIndex] = sel as Action;
        }

        /// <summary>
        /// Moves the selected action down by pulling out the item below and reinserting it at the
        /// selected index, which places it above the selection. Relies on CanDownAction so index +
        /// 1 exists.
        /// </summary>
        private void DownAction() {
            int currIndex = lbAction.SelectedIndex;
            object old = lbAction.Items[currIndex + 1];
            object sel = lbAction.SelectedItem;
            lbAction.Items.Remove(old);
            lbAction.Items.Insert(currIndex, old);
            SwapActions(old, sel);
        }

        /// <summary>
        /// Creates an action of the type chosen in the standard-action dialog and keeps the
        /// category that type sets in its constructor. Both lists are then rebuilt, since that
        /// category may be new.
        /// </summary>
        private void NewStdAction() {
            StdActionForm dlg = new StdActionForm();
            if (dlg.ShowDialog() == DialogResult.OK) {
                NewActionType(true, dlg.ActionType);
                RefreshActions();
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Creates a plain Action in the currently shown category and selects it, which also shows
        /// it in the property grid.
        /// </summary>
        private void NewAction() {
            Action act = NewActionType(false, typeof(Action));
            lbAction.Items.Add(act);
            lbAction.SelectedItem = act;
        }

        /// <summary>
        /// Creates the action through the designer host so it belongs to the designed container.
        /// The name-creation service supplies a unique name, which also becomes the caption. When
        /// DefaultCategory is false the category comes from the selected category entry; the action
        /// is then appended to ActionList.Actions.
        /// </summary>
        private Action NewActionType(bool DefaultCategory, Type ActionType) {
            INameCreationService nameService = (INameCreationService)this.ActionList.Site.GetService(typeof(INameCreationService));

            IDesignerHost host = (IDesignerHost)this.ActionList.Site.GetService(typeof(IDesignerHost));
            string name = nameService.CreateName(this.ActionList.Container, ActionType);
            Action act = (Action)host.CreateComponent(ActionType, name);
            act.Caption = name;
            if (!DefaultCategory)
                act.Category = GetCategory();
            this.ActionList.Actions.Add(act);
            return act;
        }

        /// <summary>
        /// Removes the selected action from the list box and from the collection, then has the host
        /// destroy the component; relies on CanDeleteAction for a selection.
        /// </summary>
        private void DeleteAction() {
            Action act = lbAction.SelectedItem as Action;
            lbAction.Items.Remove(act);
            this.ActionList.Actions.Remove(act);
            IDesignerHost host = (IDesignerHost)this.ActionList.Site.GetService(typeof(IDesignerHost));
            host.DestroyComponent(act);
        }

        /// <summary>
        /// The first and last category entries are the "[No Category]" and "[All Actions]" entries,
        /// so both map to an empty category.
        /// </summary>
        private string GetCategory() {
            if (lbCategory.SelectedIndex == 0
                || lbCategory.SelectedIndex == lbCategory.Items.Count - 1)
                return "";
            else
                return lbCategory.SelectedItem as string;
        }

        /// <summary>
        /// The two subscriptions here are removed in DsgnForm_Closing; RefreshActions then fills
        /// both lists for the first time.
        /// </summary>
        private void DsgnForm_Load(object sender, System.EventArgs e) {
            IComponentChangeService chgSrv = (IComponentChangeService)this.ActionList.Site.GetService(typeof(IComponentChangeService));
            chgSrv.ComponentRename += new ComponentRenameEventHandler(chgSrv_ComponentRename);
            chgSrv.ComponentChanged += new ComponentChangedEventHandler(chgSrv_ComponentChanged);
            RefreshActions();
        }

        /// <summary>
        /// Rebuilds the category list from the categories in use; e.g. actions in "Window", "",
        /// "Edit" and "Edit" yield [No Category], Edit, Window, [All Actions]. Selecting index 0 at
        /// the end triggers lbCategory_SelectedIndexChanged, which refills the action list. Errors
        /// are shown in a message box instead of propagating.
        /// </summary>
        private void RefreshActions() {
            try {
                // Clears the grid first so no action stays shown while the lists are rebuilt.
                pgAction.SelectedObject = null;
                // Used only as a set of distinct non-empty category names; every value is null.
                Hashtable categories = new Hashtable(5);
                foreach (Action act in this.ActionList.Actions) {
                    if (act.Category == string.Empty
                            || categories.ContainsKey(act.Category))
                        continue;
                    else
                        categories.Add(act.Category, null);
                }
                lbCategory.Items.Clear();
                foreach (string cat in categories.Keys) {
                    lbCategory.Items.Add(cat);
                }
                // Turning sorting on sorts the names already added; turning it off again lets the
                // two fixed entries go at the very start and end instead of being sorted in.
                lbCategory.Sorted = true;
                lbCategory.Sorted = false;
                lbCategory.Items.Insert(0, "[No Category]");
                lbCategory.Items.Add("[All Actions]");
                lbCategory.SelectedIndex = 0;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fills the action list for the chosen category. The last entry shows every action, the
        /// first shows those with an empty category, and any other shows those whose category
        /// equals its text.
        /// </summary>
        private void lbCategory_SelectedIndexChanged(object sender, System.EventArgs e) {
            string cat = "";
            lbAction.Items.Clear();
            if (lbCategory.SelectedIndex == lbCategory.Items.Count - 1) {
                foreach (Action act in this.ActionList.Actions) {
                    lbAction.Items.Add(act);
                }
                return;
            }
            if (lbCategory.SelectedIndex > 0)
                cat = lbCategory.SelectedItem as string;

            foreach (Action act in this.ActionList.Actions) {
                if (act.Category == cat)
                    lbAction.Items.Add(act);
            }
        }

        private void lbAction_SelectedIndexChanged(object sender, System.EventArgs e) {
            pgAction.SelectedObject = lbAction.SelectedItem;
        }

        /// <summary>
        /// Only a Category change regroups actions, so only then are both lists rebuilt, which also
        /// reselects the first category.
        /// </summary>
        private void pgAction_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            if (e.ChangedItem.Label == "Category")
                RefreshActions();
        }

        /// <summary>
        /// Removing and reinserting the selected item makes the list box redraw its text after a
        /// rename; it is then selected again. An item must be selected; with none, the index is -1
        /// and RemoveAt throws.
        /// </summary>
        private void RefreshAction() {
            int currIndex = lbAction.SelectedIndex;
            object sel = lbAction.SelectedItem;
            lbAction.Items.RemoveAt(currIndex);
            lbAction.Items.Insert(currIndex, sel);
            lbAction.SelectedIndex = currIndex;
        }

        /// <summary>
        /// Polled every 200 ms so Delete, Up and Down are enabled only when the selection makes
        /// their handlers' index use valid.
        /// </summary>
        private void timerUpdate_Tick(object sender, System.EventArgs e) {
            tbtnDelete.Enabled = CanDeleteAction();
            tbtnUp.Enabled = CanUpAction();
            tbtnDown.Enabled = CanDownAction();
        }

        private bool CanDeleteAction() {
            return lbAction.SelectedIndex != -1;
        }

        private bool CanUpAction() {
            return lbAction.SelectedIndex > 0;
        }

        /// <summary>
        /// Down needs a selection that is not the last item; e.g. with 3 items, only indices 0 and
        /// 1 qualify.
        /// </summary>
        private bool CanDownAction() {
            return lbAction.SelectedIndex > -1 &&
                lbAction.SelectedIndex < lbAction.Items.Count - 1;

        }

        /// <summary>
        /// Gives the grid a site that wraps the selected component's own site, so the events tab
        /// can reach the designer host. With no sited selection, the grid is left without a site.
        /// </summary>
        protected virtual void UpdatePropertyGridSite() {
            pgAction.Site = null;
            IServiceProvider sp = GetPropertyGridServiceProvider();
            if (sp != null) {
                pgAction.Site = new PgSite(sp, pgAction);
                pgAction.PropertyTabs.AddTabType(typeof(System.Windows.Forms.Design.EventsTab));
            }
        }

        /// <summary>
        /// Uses the first of several selected objects, else the single one; only a Component has a
        /// Site, so anything else yields null.
        /// </summary>
        protected virtual IServiceProvider GetPropertyGridServiceProvider() {
            object val = null;
            if (pgAction.SelectedObjects != null && pgAction.SelectedObjects.Length > 0)
                val = pgAction.SelectedObjects[0];
            else
                val = pgAction.SelectedObject;

            if (val is Component)
                return (val as Component).Site;
            return null;
        }

        /// <summary>
        /// Runs on every selection change, so the site and the events button follow the action
        /// being edited.
        /// </summary>
        private void pgAction_SelectedObjectsChanged(object sender, EventArgs e) {
            UpdatePropertyGridSite();
            pgAction.CommandsVisibleIfAvailable = false;
            pgAction.ShowEvents(true);
        }

        private void chgSrv_ComponentRename(object sender, ComponentRenameEventArgs e) {
            RefreshAction();
        }

        /// <summary>
        /// Detaches the handlers added in DsgnForm_Load, so the shared change service stops calling
        /// into this closed form.
        /// </summary>
        private void DsgnForm_Closing(object sender, CancelEventArgs e) {
            IComponentChangeService chgSrv = (IComponentChangeService)this.ActionList.Site.GetService(typeof(IComponentChangeService));
            chgSrv.ComponentChanged -= new ComponentChangedEventHandler(chgSrv_ComponentChanged);
            chgSrv.ComponentRename -= new ComponentRenameEventHandler(chgSrv_ComponentRename);
        }

        /// <summary>
        /// A non-null new value for a member named UpdateAction or ExecuteAction closes the dialog.
        /// Clearing such a member, or a change with no member, leaves it open.
        /// </summary>
        private void chgSrv_ComponentChanged(object sender, ComponentChangedEventArgs e) {
            if (e.Member == null) return;
            if (e.Member.DisplayName == "UpdateAction"
                || e.Member.DisplayName == "ExecuteAction") {
                if (e.NewValue == null)
                    return;
                else
                    this.Close();
            }
        }

        /// <summary>
        /// Minimal site for the property grid. It names the grid as its component and reports no
        /// container, no name and no design mode. Only IDesignerHost requests are forwarded to the
        /// wrapped provider.
        /// </summary>
        class PgSite : System.ComponentModel.ISite, IServiceProvider {
            private IServiceProvider sp;
            private System.ComponentModel.IComponent comp;

            public PgSite(IServiceProvider sp, IComponent comp) {
                this.sp = sp;
                this.comp = comp;
            }

            IComponent ISite.Component {
                get { return comp; }
            }

            IContainer ISite.Container {
                get { return null; }
            }

            bool ISite.DesignMode {
                get { return false; }
            }

            string ISite.Name {
                get { return null; }
                set { }
            }

            object IServiceProvider.GetService(Type t) {
                if (t.Equals(typeof(IDesignerHost)))
                    return sp.GetService(t);
                else
                    return null;
            }
        }
    }
}
