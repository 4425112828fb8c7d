using System;
using System.Collections;
using System.Windows.Forms;

namespace FenviRo.Action
{
	/// <summary>
	/// Maps control types to the extender that pushes action state onto that control type.
	/// </summary>
	public class ExtenderManager
	{
		private static Hashtable ActionExtenders=new Hashtable (5);

		private ExtenderManager() 
		{
			// Built-in extenders are registered when the class is first used, through the singleton
			// that its static fields create, before any caller can register a type.
			RegisterExtender (typeof(System.Windows.Forms.Button),new ButtonExtender ());
			RegisterExtender (typeof(System.Windows.Forms.MenuItem),new MenuItemExtender ());
			RegisterExtender (typeof(System.Windows.Forms.ToolBarButton),new ToolbarButtonExtender ());
			RegisterExtender (typeof(System.Windows.Forms.ToolStripButton),new ToolStripButtonExtender ());
			RegisterExtender (typeof(System.Windows.Forms.ToolStripMenuItem),new ToolStripMenuItemExtender ());
		}

        internal static ActionExtender GetActionExtender(object extendee)
        {
			// Lookup is by exact runtime type, so subclasses of Button and the others get no
			// extender unless registered.
			return ActionExtenders [extendee.GetType() ] as ActionExtender;
		}

		public static void RegisterExtender(System.Type ctrlType,ActionExtender extender)
		{
			// Hashtable.Add throws if the type is already registered.
			ActionExtenders.Add (ctrlType,extender);
		}
		static private ExtenderManager _Manager = new ExtenderManager();
	}
}
