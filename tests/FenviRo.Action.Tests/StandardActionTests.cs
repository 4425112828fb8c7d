/*
 * Checks the standard edit, window, list and data-source actions by binding each one to a button
 * on a shared form through a shared ActionList and driving it as a user would. Ui.Click and
 * Ui.Disabled pump the message loop for up to three seconds until the button's Enabled state
 * matches, and only then assert on it. Tests that call UpdateTarget and DoExecute directly check
 * how an action with no explicit target picks one from the active form. xUnit builds a fresh
 * instance for each test, so every test gets its own form and list, and Dispose tears them down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenviRo.Action;
using Xunit;
using Action = FenviRo.Action.Action;

namespace FenviRo.Action.Tests
{
	public class StandardActionTests : IDisposable
	{
		readonly Form form = new Form();
		readonly ActionList list = new ActionList();

		public void Dispose()
		{
			list.Dispose();
			// MdiChildren is read while the form is still alive, so children left open by the
			// window tests are disposed before their container.
			foreach (Form child in form.MdiChildren) child.Dispose();
			form.Dispose();
		}

		/// <summary>Binds the action to a new button on the form, as a caller does.</summary>
		Button Bind(Action action)
		{
			Button button = new Button();
			form.Controls.Add(button);
			list.Actions.Add(action);
			// The action is added to the list before SetAction links it to the button, as a caller
			// does; the button's Enabled is what the Ui helpers then observe.
			list.SetAction(button, action);
			return button;
		}

		[Fact]
		public void EditActionsActOnTheirTextBox()
		{
			TextBox box = new TextBox();
			form.Controls.Add(box);
			Button clear = Bind(new EditClearAction { TextBox = box }), copy = Bind(new EditCopyAction { TextBox = box });
			Button cut = Bind(new EditCutAction { TextBox = box }), paste = Bind(new EditPasteAction { TextBox = box });
			Button all = Bind(new EditSelectAllAction { TextBox = box }), undo = Bind(new EditUndoAction { TextBox = box });
			// Index 1 is the copy action, the second one bound, and it is expected to carry Ctrl+C
			// by default.
			Assert.Equal(Shortcut.CtrlC, list.Actions[1].ShortCut);
			form.Show();
			Clipboard.Clear();
			// With an empty clipboard and an empty box, paste, select all, copy and undo are all
			// expected to be disabled.
			Ui.Disabled(paste);
			Ui.Disabled(all);
			Ui.Disabled(copy);
			Ui.Disabled(undo);

			box.Text = "hello world";
			box.Select(0, 5);
			Ui.Click(copy);
			Assert.Equal("hello", Clipboard.GetText());
			// Copying the selection 0..5 of "hello world" puts "hello" on the clipboard; cutting
			// it leaves " world", and with nothing selected cut is disabled again.
			Ui.Click(cut);
			Assert.Equal(" world", box.Text);
			Ui.Disabled(cut);
			// The caret moves to the end so that paste appends, giving " worldhello"; one undo
			// then takes back only the paste.
			box.Select(box.Text.Length, 0);
			Ui.Click(paste);
			Assert.Equal(" worldhello", box.Text);
			Ui.Click(undo);
			Assert.Equal(" world", box.Text);
			Ui.Click(all);
			Assert.Equal(" world", box.SelectedText);
			Ui.Click(clear);
			Assert.Equal("", box.Text);
			Ui.Disabled(all);
		}

		[Fact]
		public void EditActionsWithoutATextBoxTakeTheFocusedOneOfTheActiveFormOrItsMdiChild()
		{
			EditSelectAllAction action = new EditSelectAllAction();
			form.IsMdiContainer = true;
			Form child = new Form();
			TextBox box = new TextBox();
			box.Text = "abc";
			child.Controls.Add(box);
			child.MdiParent = form;
			form.Show();
			child.Show();
			form.Activate();
			box.Focus();
			// Activation and focus arrive through the message loop, so the test pumps until both
			// hold; UpdateTarget then has to reach the box through the active MDI child.
			Ui.Pump(() => Form.ActiveForm == form && child.ActiveControl == box);
			Assert.True(action.UpdateTarget());
			action.DoExecute(null, EventArgs.Empty);
			Assert.Equal("abc", box.SelectedText);

			Button other = new Button();
			child.Controls.Add(other);
			other.Focus();
			Ui.Pump(() => child.ActiveControl == other);
			// With a button focused there is no text box to act on, and a fresh clear action finds
			// none either.
			Assert.False(action.UpdateTarget());
			Assert.False(new EditClearAction().UpdateTarget());
		}

		[Fact]
		public void WindowActionsArrangeTheMdiChildrenOfTheirForm()
		{
			form.IsMdiContainer = true;
			form.ClientSize = new System.Drawing.Size(600, 400);
			Button cascade = Bind(new WindowCascadeAction { Form = form }), vertical = Bind(new WindowTileVerticalAction { Form = form });
			Button horizontal = Bind(new WindowTileHorizontalAction { Form = form }), minimize = Bind(new WindowMinimizeAllAction { Form = form });
			Button arrange = Bind(new WindowArrangeAction { Form = form }), close = Bind(new WindowCloseAction { Form = form });
			form.Show();
			// With no MDI children yet, cascade and arrange are expected to be disabled.
			Ui.Disabled(cascade);
			Ui.Disabled(arrange);
			Form a = new Form { MdiParent = form }, b = new Form { MdiParent = form };
			a.Show();
			b.Show();
			Ui.Click(vertical);
			// Tiling vertically puts the two children side by side with the same top; tiling
			// horizontally stacks them with the same left; cascading offsets both coordinates.
			Assert.True(a.Top == b.Top && a.Left != b.Left);
			Ui.Click(horizontal);
			Assert.True(a.Left == b.Left && a.Top != b.Top);
			Ui.Click(cascade);
			Assert.True(a.Left != b.Left && a.Top != b.Top);
			Ui.Click(minimize);
			Assert.Equal(FormWindowState.Minimized, a.WindowState);
			Assert.Equal(FormWindowState.Minimized, b.WindowState);
			// Minimize all is expected to affect only the children and leave the container in its
			// normal state.
			Assert.Equal(FormWindowState.Normal, form.WindowState);
			Ui.Click(arrange);
			Ui.Click(close);
			// Either outcome passes, whether close disposes the form or only hides it.
			Assert.True(form.IsDisposed || !form.Visible);
		}

		[Fact]
		public void WindowActionsWithoutAFormTakeTheActiveForm()
		{
			WindowCloseAction close = new WindowCloseAction();
			WindowCascadeAction cascade = new WindowCascadeAction();
			form.Show();
			form.Activate();
			Ui.Pump(() => Form.ActiveForm == form);
			Assert.True(close.UpdateTarget());
			// The active form is a plain form with no MDI children, so close finds a target but
			// cascade does not.
			Assert.False(cascade.UpdateTarget());
			close.DoExecute(null, EventArgs.Empty);
			// Once the form has closed there is no active form, so close finds no target.
			Ui.Pump(() => Form.ActiveForm == null);
			Assert.False(close.UpdateTarget());
		}

		[Fact]
		public void ListActionsWorkOnTheSelection()
		{
			ListBox source = new ListBox { SelectionMode = SelectionMode.MultiExtended }, dest = new ListBox();
			form.Controls.Add(source);
			form.Controls.Add(dest);
			source.Items.AddRange(new object[] { "a", "b", "c", "d", "e" });
			Button clear = Bind(new ListClearAction { SourceList = source }), delete = Bind(new ListDeleteSelectionAction { SourceList = source });
			Button all = Bind(new ListSelectAllAction { SourceList = source });
			Button copy = Bind(new ListCopySelectionAction { SourceList = source }), move = Bind(new ListMoveSelectionAction { SourceList = source, DestList = dest });
			form.Show();
			// Nothing is selected yet, so clear is disabled.
			Ui.Disabled(clear);
			Ui.Click(all);
			Assert.Equal(5, source.SelectedItems.Count);
			Ui.Click(clear);
			Assert.Empty(source.SelectedItems);

			source.SetSelected(1, true);
			source.SetSelected(2, true);
			// Copy has no DestList yet and stays disabled until one is set on the bound instance
			// at index 3.
			Ui.Disabled(copy);
			((ListCopySelectionAction)list.Actions[3]).DestList = dest;
			Ui.Click(copy);
			// Copy appends "b" and "c" to dest and keeps them in source; delete then removes them,
			// leaving "a", "d", "e".
			Assert.Equal(new object[] { "b", "c" }, Items(dest));
			Ui.Click(delete);
			Assert.Equal(new object[] { "a", "d", "e" }, Items(source));

			source.SetSelected(0, true);
			source.SetSelected(2, true);
			// Indexes 0 and 2 of "a", "d", "e" select "a" and "e"; moving them appends them after
			// "b", "c" and leaves only "d".
			Ui.Click(move);
			Assert.Equal(new object[] { "d" }, Items(source));
			Assert.Equal(new object[] { "b", "c", "a", "e" }, Items(dest));
			// A disabled destination disables move even when items are selected, and an empty
			// source disables select all.
			dest.Enabled = false;
			source.SetSelected(0, true);
			Ui.Disabled(move);
			source.Items.Clear();
			Ui.Disabled(all);
		}

		[Fact]
		public void SelectAllIsOnlyOfferedInTheMultiSelectModes()
		{
			ListBox source = new ListBox();
			source.Items.Add("a");
			ListSelectAllAction all = new ListSelectAllAction { SourceList = source };
			// The default single-selection mode gives select all no target, MultiSimple gives it
			// one, and a list action with no SourceList has none.
			Assert.False(all.UpdateTarget());
			source.SelectionMode = SelectionMode.MultiSimple;
			Assert.True(all.UpdateTarget());
			Assert.False(new ListClearAction().UpdateTarget());
		}

		/// <summary>
		/// Copies the items into an array so that Assert.Equal compares them element by element.
		/// </summary>
		static object[] Items(ListBox box)
		{
			object[] items = new object[box.Items.Count];
			box.Items.CopyTo(items, 0);
			return items;
		}

		/// <summary>
		/// Row has a public parameterless constructor, which BindingList needs in order to add new
		/// rows.
		/// </summary>
		public class Row { public string Name { get; set; } }

		[Fact]
		public void DataSourceActionsMoveAddAndDelete()
		{
			BindingList<Row> rows = new BindingList<Row> { new Row(), new Row(), new Row() };
			BindingSource source = new BindingSource { DataSource = rows };
			Button first = Bind(new DataSourceMoveFirstAction { BindingSource = source }), previous = Bind(new DataSourceMovePreviousAction { BindingSource = source });
			Button next = Bind(new DataSourceMoveNextAction { BindingSource = source }), last = Bind(new DataSourceMoveLastAction { BindingSource = source });
			Button add = Bind(new DataSourceAddNewAction { BindingSource = source }), delete = Bind(new DataSourceDeleteAction { BindingSource = source });
			form.Show();
			// Position starts at 0, so first and previous are disabled; at position 2 of 3 rows,
			// next is disabled.
			Ui.Disabled(first);
			Ui.Disabled(previous);
			Ui.Click(next);
			Assert.Equal(1, source.Position);
			Ui.Click(last);
			Assert.Equal(2, source.Position);
			Ui.Disabled(next);
			Ui.Click(previous);
			Assert.Equal(1, source.Position);
			Ui.Click(first);
			Assert.Equal(0, source.Position);
			Ui.Click(add);
			// Adding grows the rows from 3 to 4, and deleting brings them back to 3.
			Assert.Equal(4, rows.Count);
			Ui.Click(delete);
			Assert.Equal(3, rows.Count);
			// With AllowNew off, add is disabled; emptying the rows leaves delete nothing to
			// remove, and a move action with no BindingSource has no target.
			source.AllowNew = false;
			Ui.Disabled(add);
			while (rows.Count > 0) rows.RemoveAt(0);
			Ui.Disabled(delete);
			Assert.False(new DataSourceMoveNextAction().UpdateTarget());
		}
	}
}
