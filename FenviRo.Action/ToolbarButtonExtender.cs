using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	/// <summary>
	/// Pushes action state onto ToolBarButtons; clicks are handled at the parent ToolBar, which
	/// sends them to the ActionList.
	/// </summary>
	public class ToolbarButtonExtender:BaseExtender
	{
		public override void SetCaption(object extendee,string value)
		{
			ToolBarButton btn=(ToolBarButton) extendee ;
			btn.Text =value;
		}
		public override void SetEnabled(object extendee,bool value)
		{
			ToolBarButton btn=(ToolBarButton) extendee ;
			btn.Enabled=value;
		}
		public override void SetVisible(object extendee,bool value)
		{
			ToolBarButton btn=(ToolBarButton) extendee ;
			btn.Visible =value;
		}
		public override void SetTooltip(object extendee, string value)
		{
			ToolBarButton btn=(ToolBarButton) extendee ;
			btn.ToolTipText =value;
		}
		public override void SetImageIndex(object extendee, int ImageIndex) 
		{
			ToolBarButton btn=(ToolBarButton) extendee ;
			btn.ImageIndex =ImageIndex;
		}

		public override void BindTarget(object target, FenviRo.Action.Action Action)
		{
			ToolBarButton btn=(ToolBarButton) target ;

			// The caption is copied only when the action asks for it, leaving the button's text
			// unchanged otherwise.
			if (Action.ShowToolBarButtonCaption) btn.Text =Action.Caption ;

			btn.Enabled =Action.Enabled ;
			btn.Visible =Action.Visible ; 
			btn.ToolTipText=Action.Tooltip;
			btn.ImageIndex=Action.ImageIndex;

			BindEvent (btn,Action);

		}
		public override void UnBindTarget (object target, FenviRo.Action.Action Action) 
		{
			ToolBarButton btn=(ToolBarButton) target ;

			// handle the parent, or an action no longer in a list, to be null!
			if (btn.Parent ==null || Action.ActionList ==null) return;

			// All buttons on a toolbar share one ButtonClick handler, so it stays while another
			// button of the toolbar is bound to the list.
			foreach (ToolBarButton other in btn.Parent.Buttons)
				if (other !=btn && Action.ActionList.GetAction (other) !=null) return;
			btn.Parent.ButtonClick -=new ToolBarButtonClickEventHandler(Action.ActionList.DoToolbarExecute) ;
		}
		public override void EndInit(object target, FenviRo.Action.Action Action)
		{
			ToolBarButton btn=(ToolBarButton) target ;
			BindEvent (btn,Action);
		}

		private void BindEvent(ToolBarButton btn,FenviRo.Action.Action Action)
		{
			// Without a parent toolbar, or a list holding the action, there is nothing to hook;
			// EndInit retries once the button has been added to one and the action to its list.
			if (btn.Parent ==null || Action.ActionList ==null) return;
			if (btn.Parent.ImageList ==null) 
				btn.Parent.ImageList =Action.ActionList.ImageList ;

			// Removing before adding keeps one handler per toolbar however many of its buttons are
			// bound.
			btn.Parent.ButtonClick -=new ToolBarButtonClickEventHandler(Action.ActionList.DoToolbarExecute) ;
			btn.Parent.ButtonClick +=new ToolBarButtonClickEventHandler(Action.ActionList.DoToolbarExecute) ;
		}
	}
}
