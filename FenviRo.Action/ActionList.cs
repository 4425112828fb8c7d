/*
 * Lets a designer attach shared actions to controls through an "Action" extender property, and
 * defines sample actions for windows and list boxes. ActionList keeps one Hashtable from each
 * target component to its action and hands the real binding work to an ActionExtender, which
 * ExtenderManager picks for the target's type. ActionCollection keeps each held action's
 * _ActionList pointing back to its owning list. A timer on the list calls DoUpdate on every action
 * every 200 ms at run time. The list subclasses supply ExecuteTarget for the work and UpdateTarget
 * to report whether the work is possible now.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using FenviRo.Action.Design;

namespace FenviRo.Action
{
	//******************************* ActionList *******************************
	/// <summary>
	/// Holds actions and gives every control type that has an extender an "Action" property;
	/// while the program runs, a timer updates all its actions.
	/// </summary>
	[ProvideProperty("Action", typeof(Component)), Designer(typeof(ActionDesigner))]
	public class ActionList : Component, IExtenderProvider, ISupportInitialize
	{
		private ActionCollection _Actions;
		private ImageList _ImageList;
		/// <summary>
		/// Maps each bound target component to its Action; a target has at most one action, while
		/// one action can serve many targets.
		/// </summary>
		private Hashtable _Targets = new Hashtable();
		private Timer _Timer = new Timer();

		public ActionList()
		{
			_Actions = new ActionCollection(this);
			// 200 ms balances how quickly action state follows the form against the cost of
			// polling every action.
			_Timer.Interval = 200;
			_Timer.Tick += new EventHandler(Timer_Tick);
			_Timer.Enabled = true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActionCollection Actions
		{
			get { return _Actions; }
		}

		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _ImageList; }
			set { _ImageList = value; }
		}

		public bool CanExtend(object extendee)
		{
			// A target is extendable only when ExtenderManager knows an extender for its type;
			// null means the designer shows no Action property for it.
			return ExtenderManager.GetActionExtender(extendee) != null;
		}

		[DefaultValue(null), Category("Action"), Editor(typeof(ActionEditor), typeof(UITypeEditor))]
		public Action GetAction(Component target)
		{
			// The Hashtable indexer returns null for a target with no action, so callers get null
			// rather than an exception.
			return (Action)_Targets[target];
		}

		public void SetAction(Component target, Action action)
		{
			ActionExtender extender = ExtenderManager.GetActionExtender(target);
			// The old binding is undone before the new one is made, so the extender, the action's
			// Targets and _Targets never keep a stale link; passing null only unbinds.
			Action old = GetAction(target);
			if (old != null)
			{
				extender.UnBindTarget(target, old);
				old.Targets.Remove(target);
				_Targets.Remove(target);
			}
			if (action == null) return;
			_Targets[target] = action;
			action.Targets.Add(target);
			extender.BindTarget(target, action);
		}

		public void BeginInit()
		{
		}

		/// <summary>
		/// Designer-generated code sets actions between BeginInit and EndInit; each extender then
		/// gets one final EndInit call per bound target, once all properties are loaded.
		/// </summary>
		public void EndInit()
		{
			foreach (DictionaryEntry entry in _Targets)
				ExtenderManager.GetActionExtender(entry.Key).EndInit(entry.Key, (Action)entry.Value);
		}

		/// <summary>
		/// Hook this to a ToolBar's ButtonClick event; the click is raised on the toolbar, so the
		/// clicked button is used to look up its action.
		/// </summary>
		public void DoToolbarExecute(object sender, ToolBarButtonClickEventArgs e)
		{
			Action action = GetAction(e.Button);
			if (action != null) action.DoExecute(e.Button, e);
		}

		/// <summary>
		/// ToolStrip counterpart: hook it to ItemClicked, and the clicked item selects the action.
		/// </summary>
		public void DoToolStripExecute(object sender, ToolStripItemClickedEventArgs e)
		{
			Action action = GetAction(e.ClickedItem);
			if (action != null) action.DoExecute(e.ClickedItem, e);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Updates are skipped while the designer hosts the list, so action logic does not run
			// on design-time controls.
			if (DesignMode) return;
			foreach (Action action in Actions) action.DoUpdate();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing the timer stops further ticks from reaching actions after the list is
			// gone.
			if (disposing) _Timer.Dispose();
			base.Dispose(disposing);
		}
	}

	//******************************* ActionCollection *******************************
	/// <summary>
	/// The actions of one list; an action added here gets the list as its ActionList, and loses
	/// it once no longer held.
	/// </summary>
	public class ActionCollection : CollectionBase
	{
		private ActionList _Owner;

		internal ActionCollection(ActionList owner)
		{
			_Owner = owner;
		}

		public Action this[int index]
		{
			get { return (Action)List[index]; }
			set { List[index] = value; }
		}

		public int Add(Action action)
		{
			return List.Add(action);
		}

		public void Remove(Action action)
		{
			List.Remove(action);
		}

		public int IndexOf(Action action)
		{
			return List.IndexOf(action);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((Action)value)._ActionList = _Owner;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			// The same action may be held twice; the back-reference is cleared only once its last
			// copy leaves the list.
			if (!List.Contains(value)) ((Action)value)._ActionList = null;
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// Remove runs before insert, so replacing an entry with the same action leaves
			// _ActionList set rather than cleared.
			OnRemoveComplete(index, oldValue);
			OnInsertComplete(index, newValue);
		}
	}

	//******************************* WindowMinimizeAll *******************************
	public class WindowMinimizeAllAction: WindowAction
	{
		protected override void ExecuteTarget()
		{
			foreach (Form child in GetCurrWindow().MdiChildren) child.WindowState = FormWindowState.Minimized;
		}
	}

	//******************************* WindowTileHorizontal *******************************
	public class WindowTileHorizontalAction: WindowAction
	{
		protected override void ExecuteTarget()
		{
			GetCurrWindow().LayoutMdi(MdiLayout.TileHorizontal);
		}
	}

	//******************************* WindowTileVertical *******************************
	public class WindowTileVerticalAction: WindowAction
	{
		protected override void ExecuteTarget()
		{
			GetCurrWindow().LayoutMdi(MdiLayout.TileVertical);
		}
	}

	//******************************* ListAction *******************************
	public class ListAction: Action
	{
		private ListBox _SourceList;

		public ListAction() { Category = "List"; }

		[DefaultValue(null), Category("ListBox")]
		public ListBox SourceList
		{
			get { return _SourceList; }
			set { _SourceList = value; }
		}

		/// <summary>
		/// The shared precondition: a source list exists, has at least one item and is enabled;
		/// each subclass adds its own checks.
		/// </summary>
		protected bool IsEnabled()
		{
			return SourceList != null && SourceList.Items.Count > 0 && SourceList.Enabled;
		}
	}

	//******************************* ListClear Action *******************************
	public class ListClearAction: ListAction
	{
		protected override void ExecuteTarget()
		{
			// Only the selection is cleared; the items stay in the list.
			SourceList.ClearSelected();
		}

		public override bool UpdateTarget()
		{
			return IsEnabled() && SourceList.SelectedItems.Count > 0;
		}
	}

	//******************************* ListDeleteSelection Action *******************************
	public class ListDeleteSelectionAction: ListAction
	{
		protected override void ExecuteTarget()
		{
			// The loop runs backwards because each removal shrinks SelectedItems; with 3 selected
			// it removes entries 2, 1, then 0, so no index goes past the end.
			for (int i = SourceList.SelectedItems.Count - 1; i >= 0; i--) SourceList.Items.Remove(SourceList.SelectedItems[i]);
		}

		public override bool UpdateTarget()
		{
			return IsEnabled() && SourceList.SelectedItems.Count > 0;
		}
	}

	//******************************* ListSelectAll Action *******************************
	public class ListSelectAllAction: ListAction
	{
		protected override void ExecuteTarget()
		{
			for (int i = 0; i < SourceList.Items.Count; i++) SourceList.SetSelected(i, true);
		}

		public override bool UpdateTarget()
		{
			// Offered only in the two multi-selection modes, since selecting every item needs a
			// list that can hold more than one selection.
			return IsEnabled() && (SourceList.SelectionMode == SelectionMode.MultiExtended || SourceList.SelectionMode == SelectionMode.MultiSimple);
		}
	}

	//******************************* ListCopySelection Action *******************************
	public class ListCopySelectionAction: ListAction
	{
		private ListBox _DestList;

		protected override void ExecuteTarget()
		{
			// Items are added to DestList and stay in SourceList, so the same objects are then
			// listed in both boxes.
			for (int i = 0; i < SourceList.SelectedItems.Count; i++) DestList.Items.Add(SourceList.SelectedItems[i]);
		}

		public override bool UpdateTarget()
		{
			return IsEnabled() && SourceList.SelectedItems.Count > 0 && DestList != null && DestList.Enabled;
		}

		[DefaultValue(null), Category("ListBox")]
		public ListBox DestList
		{
			get { return _DestList; }
			set { _DestList = value; }
		}
	}

	//******************************* ListMoveSelection Action *******************************
	public class ListMoveSelectionAction: ListAction
	{
		private ListBox _DestList;

		protected override void ExecuteTarget()
		{
			// All selected items are copied first; removal comes second and runs backwards,
			// because each removal shrinks SelectedItems.
			for (int i = 0; i < SourceList.SelectedItems.Count; i++) DestList.Items.Add(SourceList.SelectedItems[i]);
			for (int i = SourceList.SelectedItems.Count - 1; i >= 0; i--) SourceList.Items.Remove(SourceList.SelectedItems[i]);
		}

		public override bool UpdateTarget()
		{
			return IsEnabled() && SourceList.SelectedItems.Count > 0 && DestList != null && DestList.Enabled;
		}

		[DefaultValue(null), Category("ListBox")]
		public ListBox DestList
		{
			get { return _DestList; }
			set { _DestList = value; }
		}

	}

	//******************************* ActionExtender Interface *******************************
	public interface ActionExtender
	{
		void SetCaption(object extendee, string value);
		void SetEnabled(object extendee, bool value);
		void SetVisible(object extendee, bool value);
		void SetTooltip(object extendee, string value);
		void SetShortcut(object extendee, Shortcut value);
		void SetShowShortcut(object extendee, bool value);
		void SetChecked(object extendee, bool value);
		void SetImageIndex(object extendee, int ImageIndex);
		void BindTarget(object target, Action Action);
		void UnBindTarget(object target, Action Action);
		void EndInit(object target, Action Action);
	}
}
