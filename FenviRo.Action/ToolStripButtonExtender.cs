using System;
using System.Windows.Forms;

namespace FenviRo.Action
{
    /// <summary>
    /// Maps command state onto a ToolStripButton; every member casts its target to ToolStripButton
    /// and throws on any other type.
    /// </summary>
    public class ToolStripButtonExtender : BaseExtender
    {
        public override void SetCaption(object extendee, string value)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.Text = value;
        }
        public override void SetEnabled(object extendee, bool value)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.Enabled = value;
        }
        public override void SetVisible(object extendee, bool value)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.Visible = value;
        }
        public override void SetTooltip(object extendee, string value)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.ToolTipText = value;
        }
        public override void SetImageIndex(object extendee, int ImageIndex)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.ImageIndex = ImageIndex;
        }
        public override void SetChecked(object extendee, bool value)
        {
            ToolStripButton btn = (ToolStripButton)extendee;
            btn.Checked = value;
        }
        /// <summary>
        /// Copies each command property to the button, then hooks the click handling on its owning
        /// strip.
        /// </summary>
        public override void BindTarget(object target, Action Action)
        {
            ToolStripButton btn = (ToolStripButton)target;
            btn.Text = Action.Caption;
            btn.Enabled = Action.Enabled;
            btn.Visible = Action.Visible;
            btn.ToolTipText = Action.Tooltip;
            btn.ImageIndex = Action.ImageIndex;
            btn.Checked = Action.Checked;
            BindEvent(btn, Action);
        }
        /// <summary>
        /// Without an owner, or a list holding the action, there is nothing to remove; while another
        /// button on the strip is bound to the list, its handler stays.
        /// </summary>
        public override void UnBindTarget(object target, Action Action)
        {
            ToolStripButton item = (ToolStripButton)target;
            
            if (item.Owner == null || Action.ActionList == null) return;
            foreach (ToolStripItem other in item.Owner.Items)
                if (other != item && other is ToolStripButton && Action.ActionList.GetAction(other) != null) return;
            item.Owner.ItemClicked -= new ToolStripItemClickedEventHandler(Action.ActionList.DoToolStripExecute);
        }
        public override void EndInit(object target, Action Action)
        {
            ToolStripButton btn = (ToolStripButton)target;
            BindEvent(btn, Action);
        }
        /// <summary>
        /// Clicks are handled at the strip level by the action's list, so an unparented button, or an
        /// action not yet in a list, cannot be wired yet; EndInit retries once both exist.
        /// </summary>
        private void BindEvent(ToolStripButton btn, Action Action)
        {
            if (btn.Owner == null || Action.ActionList == null) return;
            // The command list's image list is given only to strips that have none, so ImageIndex
            // refers to the right images.
            if (btn.Owner.ImageList == null)
                btn.Owner.ImageList = Action.ActionList.ImageList;
            // Removing before adding keeps one subscription when several buttons on one strip
            // bind, or binding repeats.
            btn.Owner.ItemClicked -= new ToolStripItemClickedEventHandler(Action.ActionList.DoToolStripExecute);
            btn.Owner.ItemClicked += new ToolStripItemClickedEventHandler(Action.ActionList.DoToolStripExecute);
        }
    }
}
