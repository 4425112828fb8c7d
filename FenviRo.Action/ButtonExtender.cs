/*
 * Maps an action's state onto a WinForms Button and routes the button's Click to the action.
 * BindTarget copies caption, enabled, visible and image index, sets the tooltip and hooks Click.
 * UnBindTarget clears the tooltip and unhooks Click. EndInit repeats the image-list step for an
 * action that joined its list after binding.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
	public class ButtonExtender:BaseExtender
	{
		public override void SetCaption(object extendee,string value)
		{
			Button btn=(Button) extendee ;
			btn.Text =value;
		}
		public override void SetEnabled(object extendee,bool value)
		{
			Button btn=(Button) extendee ;
			btn.Enabled=value;
		}
		public override void SetVisible(object extendee,bool value)
		{
			Button btn=(Button) extendee ;
			btn.Visible =value;
		}
		public override void SetTooltip(object extendee, string value)
        {
			_Tooltip.SetToolTip (extendee as Control ,value);
		}
		public override void SetImageIndex(object extendee, int ImageIndex) 
		{
			Button btn=(Button) extendee ;
			btn.ImageIndex =ImageIndex;
		}
		public override void BindTarget(object target, FenviRo.Action.Action Action)
		{

			Button btn=(Button) target ;

			btn.Text =Action.Caption ;
			btn.Enabled =Action.Enabled ;
			btn.Visible =Action.Visible ; 
			btn.ImageIndex=Action.ImageIndex;

			// The list's ImageList is assigned only when the button has none, so an image list set
			// on the button itself is kept.
			if (btn.ImageList ==null && Action.ActionList !=null)
				btn.ImageList =Action.ActionList.ImageList ;

			// DesignMode here is the extender's own, so tooltips are set only at run time.
			if (! DesignMode)
				_Tooltip.SetToolTip (btn,Action.Tooltip);


			// Removing before adding leaves exactly one handler when BindTarget runs again for the
			// same action, because equal delegates match on target and method.
			btn.Click -=new EventHandler (Action.DoExecute );
			btn.Click +=new EventHandler (Action.DoExecute );

		}
		public override void UnBindTarget (object target, FenviRo.Action.Action Action) 
		{
			Button btn=(Button) target ;
			// The tooltip is cleared unless the button is sited in a designer.
			if (btn.Site ==null || ! btn.Site .DesignMode) 
				_Tooltip.SetToolTip (btn,"");
			btn.Click -=new EventHandler (Action.DoExecute );
		}

		public override void EndInit(object target, FenviRo.Action.Action Action)
		{
			Button btn=(Button)target;
			if (btn.ImageList == null && Action.ActionList != null)
				btn.ImageList = Action.ActionList.ImageList;
		}
	}
}
