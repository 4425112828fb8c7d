/*
 * Drop-down editor for an Action's Category. It offers only the distinct, non-empty categories
 * already used by actions in the same ActionList, sorted, under a leading "No Category" row.
 * Picking that row returns an empty string, and picking any other row returns its text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace FenviRo.Action.Design
{
	internal class CategoryEditor:System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			if (context!=null && context.Instance !=null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc == null || context==null) return null;

			// The edited instance is expected to be an Action that already belongs to an
			// ActionList.
			Action MyAction=context.Instance as Action;

			ActionList myActionList=MyAction.ActionList ;

			CategoryListBox ctrl =new CategoryListBox (myActionList.Actions,MyAction.Category ,edSvc);

			edSvc.DropDownControl(ctrl);

			return ctrl.SelectedCategory ;
		}

		private class CategoryListBox:ListBox 
		{
			// ** Fields & Properties **
			ActionCollection actList=null;
			IWindowsFormsEditorService wfes=null;
			string _Category="";
			
			public CategoryListBox(ActionCollection Actions,string Category,IWindowsFormsEditorService wfes)
			{
				actList=Actions;
				this.wfes=wfes;

				this.BorderStyle=BorderStyle.None;

				_Category=Category;
				// The Hashtable works as a set of category names. For example, categories "File",
				// "Edit", "" and "File" give the keys "File" and "Edit".
				Hashtable ht=new Hashtable (5);

				foreach (Action a in actList)
				{
					if (a.Category==string.Empty) continue;
					if (ht.ContainsKey (a.Category ) ) continue;
					ht.Add (a.Category,a.Category );
				}

				foreach (string s in ht.Values )
					Items.Add (s);

				// The list is sorted before "No Category" is inserted, so that row stays first.
				// The example above ends as "No Category", "Edit", "File".
				this.Sort ();

				Items.Insert (0,"No Category");

				// An empty category selects row 0; otherwise the matching name is selected.
				if (Category=="")
					this.SelectedIndex =0;
				else
					this.SelectedIndex =Items.IndexOf (Category);

				this.Click +=new EventHandler(CategoryListBox_Click);

			}
			private void CategoryListBox_Click(Object sender, EventArgs e) 
			{
				// Row 0 returns the empty string, so "No Category" is never stored as a category
				// name.
				if (this.SelectedIndex==0)
					_Category="";
				else
					_Category=(string) Items [this.SelectedIndex ];

				// Closing the drop-down returns control to EditValue, which reads
				// SelectedCategory.
				if (wfes!=null)
					wfes.CloseDropDown ();
			}

			public string SelectedCategory 
			{
				get
				{
					return _Category;
				}
			}
		}
	}
}
