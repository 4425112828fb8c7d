/*
 * Provides the base component for per-control-type action extenders. Every member is a virtual
 * no-op, so a subclass overrides only what its control supports and inherits harmless empty calls
 * for the rest. Subclasses are registered by control type in ExtenderManager. Derived extenders
 * share the static ToolTip.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace FenviRo.Action
{
	/// <summary>
	/// These attributes keep extenders out of the toolbox and out of the designer's component tray.
	/// </summary>
	[ToolboxItem (false),DesignTimeVisible(false)]
	public abstract class BaseExtender:System.ComponentModel.Component,ActionExtender
	{
		/// <summary>
		/// A single ToolTip is shared by every extender instance in the process, and tooltip text
		/// is set and cleared per control on it.
		/// </summary>
		internal static ToolTip _Tooltip=new ToolTip ();

		public BaseExtender()
		{
		}

        public virtual void SetCaption(object extendee, string value)
        {
        }

        public virtual void SetEnabled(object extendee, bool value)
        {
        }

        public virtual void SetVisible(object extendee, bool value)
        {
        }

        public virtual void SetTooltip(object extendee, string value)
        {
        }
        
        public virtual void SetShortcut(object extendee, Shortcut value)
        {
        }

        public virtual void SetShowShortcut(object extendee, bool value)
        {
        }

        public virtual void SetChecked(object extendee, bool value)
        {
        }

        public virtual void SetImageIndex(object extendee, int ImageIndex)
        {
        }
        
        /// <summary>
        /// BindTarget, UnBindTarget and EndInit hook a control to an action, unhook it, and finish
        /// wiring after initialization.
        /// </summary>
        public virtual void BindTarget(object target, FenviRo.Action.Action Action)
        {
        }

        public virtual void UnBindTarget(object target, FenviRo.Action.Action Action)
        {
        }

		public virtual void EndInit(object target, FenviRo.Action.Action Action)
        {
        }
    }
}
