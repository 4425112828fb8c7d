/*
 * Drop-down property editor for choosing an Action. EditValue finds the ActionList among the
 * extender providers on the edited component's site. It then shows a list box with "None" followed
 * by that list's actions and returns the clicked action, or null for "None".
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace FenviRo.Action.Design
{
	internal class ActionEditor:System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			// The drop-down is offered only when a component instance is being edited.
			if (context!=null && context.Instance !=null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			// A null result is returned when there is no editor service or context.
			if (edSvc == null || context==null) return null;

			ActionList la=null;

			System.ComponentModel.Component instance=(Component) context.Instance;
		
			IExtenderListService extSvc=(IExtenderListService) instance.Site.GetService (typeof(IExtenderListService));

			if (extSvc!=null)
			{
				IExtenderProvider[] ep=extSvc.GetExtenderProviders();

				// Providers are matched by full type name; if several lists are present, the last
				// one found is used.
				for(int i=0;i<ep.Length;i++)
					if (ep[i].GetType().FullName =="FenviRo.Action.ActionList")
					{
						la=(ActionList) ep[i];
					}
			}

			// An empty action list returns null without showing the drop-down.
			if (la.Actions.Count ==0) return null;

			ActionListBox ctrl =new ActionListBox (la.Actions,(Action)value,edSvc);

			// DropDownControl blocks until CloseDropDown is called or the drop-down is dismissed.
			edSvc.DropDownControl(ctrl);

			// If the user closes without clicking, _Action still holds the value passed in, so the
			// original action comes back.
			return ctrl.SelectedAction ;
		}

		private class ActionListBox:ListBox 
		{
			// ** Fields & Properties **
			ActionCollection actList=null;
			IWindowsFormsEditorService wfes=null;
			Action _Action=null;
			
			public ActionListBox(ActionCollection Actions,Action Action,IWindowsFormsEditorService wfes)
			{
				actList=Actions;
				this.wfes=wfes;

				this.BorderStyle=BorderStyle.None;

				_Action=Action;

				// "None" sits at index 0, so the action at list position i is at item i+1.
				Items.Add ("None");

				foreach (Action a in actList)
					Items.Add (a);

				// The current action is preselected. A null action selects "None".
				if (Action == null ) 
					this.SelectedIndex =0;
				else
					this.SelectedIndex =Items.IndexOf (Action);

				this.Click +=new EventHandler(ActionListBox_Click);

			}
			private void ActionListBox_Click(Object sender, EventArgs e) 
			{
				// Index 0 maps back to a null action; any other row is the Action object stored as
				// the item.
				if (this.SelectedIndex==0)
					_Action=null;
				else
					_Action=(FenviRo.Action.Action) Items [this.SelectedIndex ];

				if (wfes!=null)
					wfes.CloseDropDown ();
			}

			public Action SelectedAction 
			{
				get
				{
					return _Action;
				}
			}
		}
	}
}
