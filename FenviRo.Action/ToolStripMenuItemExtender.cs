/*
 * Adapts an Action to a ToolStripMenuItem: BindTarget copies caption, state, image index and
 * shortcut onto the item and routes its Click to Action.DoExecute, while the Set methods push
 * single property changes later. Most Set methods cast the extendee, so an object of another type
 * throws InvalidCastException. UnBindTarget detaches the click handler, and EndInit hands the
 * action list's image list to the item's owner.
 */
using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
    public class ToolStripMenuItemExtender : BaseExtender
    {
        public override void SetCaption(object extendee, string value)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.Text = value;
        }
        public override void SetEnabled(object extendee, bool value)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.Enabled = value;
        }
        public override void SetVisible(object extendee, bool value)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.Visible = value;
        }
        public override void SetShortcut(object extendee, Shortcut value)
        {
        }
        public override void SetShowShortcut(object extendee, bool value)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.ShowShortcutKeys = value;
        }
        public override void SetChecked(object extendee, bool value)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.Checked = value;
        }
        public override void SetImageIndex(object extendee, int ImageIndex)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)extendee;
            item.ImageIndex = ImageIndex;
        }
        public override void BindTarget(object target, Action Action)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)target;
            item.Text = Action.Caption;
            item.Enabled = Action.Enabled;
            item.Visible = Action.Visible;
            item.ImageIndex = Action.ImageIndex;
            // The action's shortcut value is cast directly to Keys for the item.
            item.ShortcutKeys = (Keys)Action.ShortCut;
            item.Checked = Action.Checked;
            item.ShowShortcutKeys = Action.ShowShortcut;
            // Removing before adding keeps a repeated BindTarget from attaching a second handler,
            // which would run the action twice per click; removal works because delegates to the
            // same method on the same instance compare equal.
            item.Click -= new EventHandler(Action.DoExecute);
            item.Click += new EventHandler(Action.DoExecute);
        }
        public override void UnBindTarget(object target, Action Action)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)target;
            // A freshly built equal delegate removes the handler that BindTarget attached.
            item.Click -= new EventHandler(Action.DoExecute);
        }
        /// <summary>
        /// An item not yet placed in a menu or strip has no owner to give the image list to.
        /// </summary>
        public override void EndInit(object target, Action Action)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)target;
            if (item.Owner == null) return;
            // An image list the owner already has is kept; only an unset one is filled.
            if (item.Owner.ImageList == null && Action.ActionList != null)
                item.Owner.ImageList = Action.ActionList.ImageList;
        }
    }
}
