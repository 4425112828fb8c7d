using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FenviRo.Action
{
	//******************************* WindowMinimizeAll *******************************
	public class WindowMinimizeAllAction: WindowAction
	{
		protected override void ExecuteTarget()
		{
			// Only the MDI children are minimized; the main window keeps its state.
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
		private ListBox _ListBox;

		public ListAction() { Category = "List"; }

		[DefaultValue(null), Category("ListBox")]
		public ListBox SourceList
		{
			get { return _ListBox; }
			set { _ListBox = value; }
		}

		protected bool IsEnabled()
		{
			// Shared precondition: the list is assigned, has at least one item and is enabled;
			// subclasses add their own conditions.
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
			// Walk backwards because removing an item also drops it from the live SelectedItems,
			// which shifts the later indexes; a forward loop would skip every other selected item.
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
			// Only offered in the multi-select modes; in One mode each SetSelected call would
			// replace the previous one, and None rejects selection.
			return IsEnabled() && (SourceList.SelectionMode == SelectionMode.MultiExtended || SourceList.SelectionMode == SelectionMode.MultiSimple);
		}
	}

	//******************************* ListCopySelection Action *******************************
	public class ListCopySelectionAction: ListAction
	{
		private ListBox _DestList;

		protected override void ExecuteTarget()
		{
			// The same objects are added, not copies, and the source is untouched; running it
			// twice puts duplicates in DestList.
			for (int i = 0; i < SourceList.SelectedItems.Count; i++) DestList.Items.Add(SourceList.SelectedItems[i]);
		}

		public override bool UpdateTarget()
		{
			// Also requires an enabled target list, so the action stays disabled until DestList is
			// set.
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
			// Copy first, while the selection still exists; the removal loop below empties
			// SelectedItems, so reversing the two loops would move nothing.
			for (int i = 0; i < SourceList.SelectedItems.Count; i++) DestList.Items.Add(SourceList.SelectedItems[i]);
			// Reverse order for the same reason as in ListDeleteSelectionAction: each removal
			// shrinks SelectedItems.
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
