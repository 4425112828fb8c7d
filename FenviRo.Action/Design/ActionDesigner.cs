/*
 * Designer for an ActionList. It offers one verb, which is also the double-click default action;
 * both open DsgnForm with the list. It reports the list's actions as associated components, so the
 * design environment treats them as belonging with the list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace FenviRo.Action.Design
{
	internal class ActionDesigner:System.ComponentModel.Design.ComponentDesigner
	{
		private DesignerVerb dvExecute;
		private ActionList myActionList;

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			// The cast means this designer works only on ActionList components.
			myActionList=(ActionList) component;
		}
		public ActionDesigner()
		{
			dvExecute=new DesignerVerb ("Action Designer",new EventHandler(OnExecute));
		}
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Each get builds a new collection around the same verb instance.
				DesignerVerbCollection dvc=new DesignerVerbCollection ();
				dvc.Add (dvExecute);
				return dvc;
			}
		}
		public override void DoDefaultAction()
		{
			OnExecute(null,null);
		}
		private void OnExecute(object sender,EventArgs e)
		{
			DsgnForm.ShowActionDesigner (myActionList);
		}
		public override ICollection AssociatedComponents
		{
			get
			{
				return myActionList.Actions ;
			}
		}
	}
}
