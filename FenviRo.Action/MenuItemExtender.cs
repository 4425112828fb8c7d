/*
 * Binds actions to classic MenuItems. The setters map caption, enabled, visible, shortcut,
 * shortcut display and checked state. BindTarget copies those from the action and hooks Click to
 * the action's DoExecute. BindEvent turns on owner drawing, with measure and draw handlers from
 * the action, only when the action's list has an ImageList. UnBindTarget removes all three
 * handlers. EndInit runs BindEvent again, so it reflects the list and image list as they stand
 * after initialization.
 */
using System;
using System.Windows.Forms;


namespace FenviRo.Action
{
	public class MenuItemExtender:BaseExtender
	{
		public override void SetCaption(object extendee,string value)
		{
			MenuItem mnu=(MenuItem) extendee;
			mnu.Text=value ;
		}
		public override void SetEnabled(object extendee,bool value)
		{
			MenuItem mnu=(MenuItem) extendee;
			mnu.Enabled=value ;
		}
		public override void SetVisible(object extendee,bool value)
		{
			MenuItem mnu=(MenuItem) extendee ;
			mnu.Visible =value;
		}
		public override void SetShortcut(object extendee, System.Windows.Forms.Shortcut value)
		{
			MenuItem mnu=(MenuItem) extendee ;
			mnu.Shortcut=value;
		}
		public override void SetShowShortcut(object extendee, bool value)
		{
			MenuItem mnu=(MenuItem) extendee ;
			mnu.ShowShortcut=value;
		}
		public override void SetChecked(object extendee, bool value) 
		{
			MenuItem mnu=(MenuItem) extendee ;
			mnu.Checked =value ;
		}

		public override void BindTarget(object target, FenviRo.Action.Action Action)
		{

			MenuItem mnu=(MenuItem) target ;

			mnu.Text =Action.Caption ;
			mnu.Enabled =Action.Enabled ;
			mnu.Visible =Action.Visible ; 
			mnu.Shortcut =Action.ShortCut ;
			mnu.Checked =Action.Checked ;
			mnu.ShowShortcut =Action.ShowShortcut ;

			// Removing before adding keeps a single Click handler when an item is bound again to
			// the same action.
			mnu.Click -=new EventHandler (Action.DoExecute );
			mnu.Click +=new EventHandler (Action.DoExecute );

			// bind event handlers
			BindEvent (mnu,Action);
		}
		public override void UnBindTarget (object target, FenviRo.Action.Action Action) 
		{
			MenuItem mnu=(MenuItem) target ;
			mnu.Click -=new EventHandler (Action.DoExecute );
			mnu.MeasureItem -=new MeasureItemEventHandler (Action.OnMeasureItem );
			mnu.DrawItem -=new DrawItemEventHandler (Action.OnDrawItem );
			// Owner drawing is turned off once its handlers are gone, so the menu paints the item
			// itself again.
			mnu.OwnerDraw =false;
		}

		/// <summary>
		/// EndInit covers an action that joined a list, or a list that got an ImageList, after
		/// BindTarget ran.
		/// </summary>
		public override void EndInit(object target, FenviRo.Action.Action Action)
		{
			MenuItem mnu=(MenuItem) target ;
			// bind event handlers
			BindEvent (mnu,Action);
		}

		/// <summary>
		/// Draw handlers are removed first, so an item is never hooked twice and loses them, and owner
		/// draw, if the image list is gone.
		/// </summary>
		private void BindEvent(MenuItem item,FenviRo.Action.Action Action)
		{
			//clear the event first
			item.MeasureItem -=new MeasureItemEventHandler (Action.OnMeasureItem );
			item.DrawItem -=new DrawItemEventHandler (Action.OnDrawItem );
			item.OwnerDraw =false;
			// need an actionlist with an image list
			if (Action.ActionList ==null) return;
			if (Action.ActionList.ImageList ==null) return;

			item.MeasureItem +=new MeasureItemEventHandler (Action.OnMeasureItem );
			item.DrawItem +=new DrawItemEventHandler (Action.OnDrawItem );

			// Owner drawing is enabled only after both handlers are attached.
			item.OwnerDraw =true;
		}
	}
}
