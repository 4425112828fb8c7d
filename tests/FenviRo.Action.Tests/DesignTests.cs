/*
 * Drives the ActionList design tools on a DesignSurface whose root is a Form. The constructor
 * loads the surface and creates one ActionList through the host, so each fact starts from an
 * empty, sited list; Dispose tears the surface down. Press, Rows, Edit and Find work the
 * designer's forms by hand: toolbar buttons are chosen by tooltip, list rows are read as displayed
 * text, and grid edits are followed by a change notification. Grid plays the property grid's part
 * toward a UITypeEditor and clicks a chosen row of whatever list the editor drops down.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;
using Action = FenviRo.Action.Action;

namespace FenviRo.Action.Tests
{
	public class DesignTests : IDisposable
	{
		/// <summary>The host's part: the Windows Forms designer names new components.</summary>
		class Names : INameCreationService
		{
			/// <summary>
			/// Lower-cases the first letter of the type name and appends the lowest unused number
			/// from 1, so a second Action becomes action2 while action1 exists.
			/// </summary>
			public string CreateName(IContainer container, Type dataType)
			{
				string stem = char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1);
				for (int i = 1; ; i++)
					if (container.Components[stem + i] == null) return stem + i;
			}
			/// <summary>
			/// Accepts every name, so renaming a site is never refused here.
			/// </summary>
			public bool IsValidName(string name) { return true; }
			public void ValidateName(string name) { }
		}

		class Surface : DesignSurface
		{
			/// <summary>
			/// Registered before BeginLoad so components created on the surface are named by Names.
			/// </summary>
			public Surface() { ServiceContainer.AddService(typeof(INameCreationService), new Names()); }
		}

		readonly Surface surface = new Surface();
		readonly IDesignerHost host;
		readonly ActionList list;

		public DesignTests()
		{
			// Created components are sited in the host's container and get names such as action1.
			surface.BeginLoad(typeof(Form));
			host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			// Created through the host so it is sited and has a designer, which the facts fetch
			// with GetDesigner.
			list = (ActionList)host.CreateComponent(typeof(ActionList));
		}

		public void Dispose()
		{
			surface.Dispose();
		}

		static void Press(Form form, string tip)
		{
			ToolBar bar = Ui.Find<ToolBar>(form, "tbAction");
			foreach (ToolBarButton button in bar.Buttons)
				if (button.ToolTipText == tip)
				{
					// Pumps messages until the button reports enabled, then asserts it.
					Ui.Pump(() => button.Enabled);
					Assert.True(button.Enabled, tip + " enabled");
					// Raises the toolbar's ButtonClick through its protected OnButtonClick, the
					// path a real click on the button takes.
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(button) });
					return;
				}
			// A tooltip matching no button throws, with the tooltip as the message.
			throw new ArgumentException(tip);
		}

		static string[] Rows(ListBox box)
		{
			string[] rows = new string[box.Items.Count];
			// GetItemText gives the text the list box displays for each item.
			for (int i = 0; i < rows.Length; i++) rows[i] = box.GetItemText(box.Items[i]);
			return rows;
		}

		/// <summary>Sets a property of the grid's object and reports it changed, as an edit in the grid does.</summary>
		static void Edit(PropertyGrid grid, string label, object value)
		{
			// Climbs from the selected item to the root so Find searches every category.
			GridItem item = grid.SelectedGridItem;
			while (item.Parent != null) item = item.Parent;
			item = Find(item, label);
			object old = item.Value;
			// The value is set through the descriptor, then PropertyValueChanged is raised with
			// the old value, so the grid's handlers react as to a user edit.
			item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
			typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
		}

		static GridItem Find(GridItem parent, string label)
		{
			// Depth-first search in which the first match wins; returns null when no label
			// matches.
			foreach (GridItem item in parent.GridItems)
			{
				if (item.Label == label) return item;
				GridItem found = Find(item, label);
				if (found != null) return found;
			}
			return null;
		}

		[Fact]
		public void TheActionDesignerEditsTheListsActions()
		{
			IDesigner designer = host.GetDesigner(list);
			// The list's designer offers the action designer as its first verb and reports the
			// list's Actions as its associated components.
			Assert.Equal("Action Designer", designer.Verbs[0].Text);
			Assert.Same(list.Actions, ((ComponentDesigner)designer).AssociatedComponents);
			// The body runs once a form named DsgnForm is shown. check is called after the verb
			// returns.
			System.Action check = Ui.WhenShown("DsgnForm", form =>
			{
				ListBox categories = Ui.Find<ListBox>(form, "lbCategory"), actions = Ui.Find<ListBox>(form, "lbAction");
				PropertyGrid grid = Ui.Find<PropertyGrid>(form, "pgAction");
				// An empty list shows only the two fixed rows.
				Assert.Equal(new[] { "[No Category]", "[All Actions]" }, Rows(categories));
				Press(form, "New Action");
				Press(form, "New Action");
				Action first = list.Actions[0], second = list.Actions[1];
				// A new action takes its site name as its caption.
				Assert.Equal(new[] { "action1", "action2" }, new[] { first.Caption, second.Caption });
				Assert.Same(second, actions.SelectedItem);
				Assert.Same(second, grid.SelectedObject);

				Edit(grid, "Category", "File");
				Assert.Equal("File", second.Category);
				// Giving second a category adds a File row between the fixed ones. The
				// still-selected [No Category] view now holds only first.
				Assert.Equal(new[] { "[No Category]", "File", "[All Actions]" }, Rows(categories));
				Assert.Equal(new object[] { first }, new ArrayList(actions.Items).ToArray());
				categories.SelectedIndex = 1;
				// With the File row selected, a new action takes that category.
				Press(form, "New Action");
				Assert.Equal("File", list.Actions[2].Category);
				Assert.Equal(new object[] { second, list.Actions[2] }, new ArrayList(actions.Items).ToArray());

				// Row 2 is now [All Actions], which lists all three.
				categories.SelectedIndex = 2;
				Assert.Equal(3, actions.Items.Count);
				actions.SelectedIndex = 2;
				// Up on the last row also moves it in list.Actions, giving first, third, second.
				Press(form, "Up");
				Assert.Equal(new[] { first, list.Actions[1], second }, new ArrayList(list.Actions).ToArray());
				Assert.Same(list, second.ActionList);
				actions.SelectedIndex = 0;
				// Down on the first row moves first to index 1.
				Press(form, "Down");
				Assert.Same(first, list.Actions[1]);
				Assert.Equal(Rows(actions)[1], actions.GetItemText(first));

				actions.SelectedItem = second;
				second.Site.Name = "renamed";
				// The row text begins with the site name, so a rename shows up in it.
				Assert.Equal("renamed", Rows(actions)[2].Split(' ')[0]);
				((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).OnComponentChanged(second, null, null, null);
				actions.SelectedItem = first;
				// Delete removes the action from Actions, unsites it, and leaves two rows.
				Press(form, "Delete");
				Assert.Equal(-1, list.Actions.IndexOf(first));
				Assert.Null(first.Site);
				Assert.Equal(2, actions.Items.Count);
				Press(form, "Exit");
			});
			designer.Verbs[0].Invoke();
			check();
			// Changes made in the form stay in the list after Exit: three created, one deleted.
			Assert.Equal(2, list.Actions.Count);
		}

		[Fact]
		public void StandardActionsAreChosenByTypeAndCreatedOnTheSurface()
		{
			SortedList categories = ActionManager.GetActionCategories();
			// Keys are the categories set by each standard action's constructor, sorted.
			Assert.Equal(new[] { "Dataset", "Edit", "Internet", "List", "Window" }, new ArrayList(categories.Keys).ToArray());
			Assert.Same(typeof(BrowseUrlAction), ((SortedList)categories["Internet"])["FenviRo.Action.BrowseUrlAction"]);
			Assert.Equal(7, ((SortedList)categories["Window"]).Count);

			System.Action check = Ui.WhenShown("DsgnForm", form =>
			{
				// Cancelling the dialog adds no action.
				System.Action cancelled = Ui.WhenShown("StdActionForm", dialog => Ui.Find<Button>(dialog, "btnCancel").PerformClick());
				Press(form, "New Standard Action");
				cancelled();
				Assert.Empty(list.Actions);

				System.Action chosen = Ui.WhenShown("StdActionForm", dialog =>
				{
					TreeView tree = Ui.Find<TreeView>(dialog, "tvAction");
					Button ok = Ui.Find<Button>(dialog, "btnOk");
					Assert.Equal(5, tree.Nodes.Count);
					// Node 4 is Window, the fifth sorted category. While a category node is
					// selected, OK stays disabled.
					tree.SelectedNode = tree.Nodes[4];
					Ui.Pump(() => !ok.Enabled);
					Assert.False(ok.Enabled);
					// Child 2 is the third Window type in full-name order. Selecting a type node
					// enables OK.
					tree.SelectedNode = tree.Nodes[4].Nodes[2];
					Assert.Equal("FenviRo.Action.WindowCascadeAction", tree.SelectedNode.Text);
					Ui.Pump(() => ok.Enabled);
					ok.PerformClick();
				});
				Press(form, "New Standard Action");
				chosen();
				// The new action's category gets its own row.
				Assert.Equal(new[] { "[No Category]", "Window", "[All Actions]" }, Rows(Ui.Find<ListBox>(form, "lbCategory")));
				Press(form, "Exit");
			});
			host.GetDesigner(list).Verbs[0].Invoke();
			check();
			WindowCascadeAction action = (WindowCascadeAction)list.Actions[0];
			Assert.Equal("Window", action.Category);
			// Created on the surface, so Names gives it the name windowCascadeAction1.
			Assert.Same(action, host.Container.Components["windowCascadeAction1"]);
			// Pumps messages for a while, then checks that nothing disabled the sited action in
			// design mode.
			Ui.Pump(400);
			Assert.True(action.Enabled, "no update in design mode");
		}

		/// <summary>What a property grid hands an editor: the context and the drop-down, where the user clicks row Pick.</summary>
		class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			public object Instance { get; set; }
			public int Pick;
			public string[] Rows;
			public bool Closed;
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			/// <summary>
			/// Serves only the editor service, so an editor finds DropDownControl and CloseDropDown
			/// here and nothing else.
			/// </summary>
			public object GetService(Type type) { return type == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { Closed = true; }
			/// <summary>
			/// Every dialog is answered with Cancel.
			/// </summary>
			public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }

			/// <summary>
			/// Hosts the control on a shown form so it can be clicked. The control is removed
			/// before the form is disposed, so it is not disposed with the form.
			/// </summary>
			public void DropDownControl(Control control)
			{
				using (Form drop = new Form())
				{
					drop.Controls.Add(control);
					drop.Show();
					Click(control);
					drop.Controls.Remove(control);
				}
			}

			/// <summary>
			/// Records every row as text, then selects row Pick and raises Click. A Pick of -1 only
			/// records, as when the drop-down is left without a choice.
			/// </summary>
			void Click(Control control)
			{
				ListBox box = control as ListBox;
				ListView view = control as ListView;
				if (box != null)
				{
					Rows = Rows(box);
					if (Pick >= 0) box.SelectedIndex = Pick;
				}
				else
				{
					Rows = new string[view.Items.Count];
					for (int i = 0; i < Rows.Length; i++) Rows[i] = view.Items[i].Text;
					if (Pick >= 0) view.Items[Pick].Selected = true;
				}
				if (Pick >= 0)
					typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
			}

			/// <summary>
			/// Instance is set so the editor can find the edited component. EditValue gets this
			/// object as both context and service provider.
			/// </summary>
			public object Edit(object component, string property, object value)
			{
				Instance = component;
				UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties(component)[property].GetEditor(typeof(UITypeEditor));
				Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(this));
				return editor.EditValue(this, this, value);
			}
		}

		[Fact]
		public void ThePropertyEditorsPickFromTheList()
		{
			Button button = (Button)host.CreateComponent(typeof(Button));
			Action open = (Action)host.CreateComponent(typeof(Action)), save = (Action)host.CreateComponent(typeof(Action));
			open.Category = "File";
			list.Actions.Add(open);
			list.Actions.Add(save);
			Grid grid = new Grid { Pick = 2 };
			// Pick 2 chooses action2, that is save, since row 0 is None.
			Assert.Same(save, grid.Edit(button, "Action", open));
			Assert.Equal(new[] { "None", "action1 [FenviRo.Action.Action]", "action2 [FenviRo.Action.Action]" }, grid.Rows);
			Assert.True(grid.Closed);
			// Choosing None gives null.
			Assert.Null(new Grid { Pick = 0 }.Edit(button, "Action", open));

			grid = new Grid { Pick = 1 };
			// The rows are No Category plus the categories used by the list's actions; here that
			// is File from open.
			Assert.Equal("File", grid.Edit(save, "Category", ""));
			Assert.Equal(new[] { "No Category", "File" }, grid.Rows);
			// No Category gives an empty string, while Pick -1 keeps the old value.
			Assert.Equal("", new Grid { Pick = 0 }.Edit(open, "Category", "File"));
			Assert.Equal("File", new Grid { Pick = -1 }.Edit(open, "Category", "File"));

			list.ImageList = new ImageList();
			System.Drawing.Bitmap red = new System.Drawing.Bitmap(16, 16);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(red)) g.Clear(System.Drawing.Color.Red);
			list.ImageList.Images.Add(new System.Drawing.Bitmap(16, 16));
			list.ImageList.Images.Add(red);
			grid = new Grid { Pick = 2 };
			// Rows are [none] followed by one row per image index, so Pick 2 gives 1.
			Assert.Equal(1, grid.Edit(open, "ImageIndex", -1));
			Assert.Equal(new[] { "[none]", "0", "1" }, grid.Rows);
			Assert.Equal(-1, new Grid { Pick = 0 }.Edit(open, "ImageIndex", 1));

			UITypeEditor images = (UITypeEditor)TypeDescriptor.GetProperties(open)["ImageIndex"].GetEditor(typeof(UITypeEditor));
			Assert.True(images.GetPaintValueSupported());
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(20, 20))
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
			{
				// Paints image 1, the red one, into the rectangle. The later calls with -1 and 7
				// leave the red pixel as it was.
				images.PaintValue(new PaintValueEventArgs(new Grid { Instance = open }, 1, g, new System.Drawing.Rectangle(0, 0, 20, 20)));
				Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
				images.PaintValue(new PaintValueEventArgs(new Grid { Instance = open }, -1, g, new System.Drawing.Rectangle(0, 0, 20, 20)));
				images.PaintValue(new PaintValueEventArgs(new Grid { Instance = open }, 7, g, new System.Drawing.Rectangle(0, 0, 20, 20)));
				Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
			}

			TypeConverter index = TypeDescriptor.GetProperties(open)["ImageIndex"].Converter;
			// [none], an empty string and any negative number all convert to -1.
			Assert.Equal(new object[] { 3, -1, -1, -1 }, new[] { index.ConvertFromString("3"), index.ConvertFromString("[none]"), index.ConvertFromString(""), index.ConvertFromString("-2") });
			Assert.Equal(new[] { "3", "[none]" }, new[] { index.ConvertToString(3), index.ConvertToString(-1) });
		}
	}
}
