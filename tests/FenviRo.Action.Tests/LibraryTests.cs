/*
 * Exercises the runtime side without a designer, using one ActionList bound to a control of each
 * supported kind on a shown form. Counting counts ExecuteTarget calls and answers UpdateTarget
 * from Allowed. BoundControls builds the form, menus and image list, binds its five Targets
 * between BeginInit and EndInit, and Close disposes list and form. The facts cover state pushed to
 * controls, clicks, rebinding, the list's own updates while messages pump, ownership through
 * Actions, extender registration, owner-drawn menu items and BrowseUrlAction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FenviRo.Action;
using Xunit;
using Action = FenviRo.Action.Action;

namespace FenviRo.Action.Tests
{
	public class LibraryTests
	{
		class Counting : Action
		{
			public int Executed;
			public bool Allowed;
			/// <summary>
			/// Counts runs that no ExecuteAction handler intercepted.
			/// </summary>
			protected override void ExecuteTarget() { Executed++; }
			/// <summary>
			/// Allowed starts false, so a bound Counting is disabled by the first update.
			/// </summary>
			public override bool UpdateTarget() { return Allowed; }
		}

		class BoundControls
		{
			public Form Form = new Form();
			public ActionList List = new ActionList();
			public Button Button = new Button();
			public MenuItem MenuItem = new MenuItem();
			public ToolBar ToolBar = new ToolBar();
			public ToolBarButton ToolBarButton = new ToolBarButton();
			public ToolStrip ToolStrip = new ToolStrip();
			public ToolStripButton ToolStripButton = new ToolStripButton();
			public MenuStrip MenuStrip = new MenuStrip();
			public ToolStripMenuItem ToolStripMenuItem = new ToolStripMenuItem();

			/// <summary>
			/// Images, menus and strip items are put in place first. The bindings are made between
			/// BeginInit and EndInit, and the form is shown last.
			/// </summary>
			public BoundControls(Action action)
			{
				// Two images, so ImageIndex 0 and 1 are both in range.
				List.ImageList = new ImageList();
				List.ImageList.Images.Add(new Bitmap(16, 16));
				List.ImageList.Images.Add(new Bitmap(16, 16));
				Form.Menu = new MainMenu(new MenuItem[] { new MenuItem("File", new MenuItem[] { MenuItem }) });
				ToolBar.Buttons.Add(ToolBarButton);
				ToolStrip.Items.Add(ToolStripButton);
				MenuStrip.Items.Add(ToolStripMenuItem);
				Form.Controls.AddRange(new Control[] { Button, ToolBar, ToolStrip, MenuStrip });
				List.BeginInit();
				List.Actions.Add(action);
				foreach (System.ComponentModel.Component c in Targets) List.SetAction(c, action);
				List.EndInit();
				Form.Show();
			}

			public System.ComponentModel.Component[] Targets
			{
				// Returns a new array on each get. The ToolBar, ToolStrip and MenuStrip hosts are
				// never bound themselves.
				get { return new System.ComponentModel.Component[] { Button, MenuItem, ToolBarButton, ToolStripButton, ToolStripMenuItem }; }
			}

			/// <summary>A ToolBar and a ToolStrip report a click on one of their buttons as their own event.</summary>
			public void ClickToolBarButtons()
			{
				// A ToolBarButton has no click of its own, so clicks on both hosts' buttons are
				// raised through the hosts' protected methods, the way a real click arrives.
				typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(ToolBar, new object[] { new ToolBarButtonClickEventArgs(ToolBarButton) });
				typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(ToolStrip, new object[] { new ToolStripItemClickedEventArgs(ToolStripButton) });
			}

			public void Close()
			{
				// The list is disposed before the form and its controls.
				List.Dispose();
				Form.Dispose();
			}
		}

		[Fact]
		public void BoundControlsTakeAndFollowTheActionsState()
		{
			Action action = new Action();
			action.Caption = "Go";
			action.Tooltip = "Run it";
			action.ShortCut = Shortcut.CtrlG;
			action.Checked = true;
			action.ImageIndex = 1;
			action.ShowToolBarButtonCaption = true;
			// State is set before binding, and the asserts below show binding copies it to every
			// control.
			BoundControls s = new BoundControls(action);
			try
			{
				// The ToolBarButton shows the caption only because ShowToolBarButtonCaption is
				// true.
				Assert.Equal(new[] { "Go", "Go", "Go", "Go", "Go" }, new[] { s.Button.Text, s.MenuItem.Text, s.ToolBarButton.Text, s.ToolStripButton.Text, s.ToolStripMenuItem.Text });
				Assert.Equal(Shortcut.CtrlG, s.MenuItem.Shortcut);
				// The ToolStripMenuItem gets the shortcut as Keys, while the MenuItem keeps the
				// Shortcut value.
				Assert.Equal(Keys.Control | Keys.G, s.ToolStripMenuItem.ShortcutKeys);
				Assert.True(s.MenuItem.Checked && s.ToolStripButton.Checked && s.ToolStripMenuItem.Checked);
				Assert.Equal("Run it", s.ToolBarButton.ToolTipText);
				Assert.Equal("Run it", s.ToolStripButton.ToolTipText);
				// The MenuItem is left out because it has no ImageIndex.
				Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { s.Button.ImageIndex, s.ToolBarButton.ImageIndex, s.ToolStripButton.ImageIndex, s.ToolStripMenuItem.ImageIndex });

				action.Caption = "Stop";
				action.Enabled = false;
				action.Checked = false;
				action.Tooltip = "Halt";
				action.ShortCut = Shortcut.CtrlH;
				action.ShowShortcut = false;
				action.ImageIndex = 0;
				Assert.Equal(new[] { "Stop", "Stop", "Stop", "Stop", "Stop" }, new[] { s.Button.Text, s.MenuItem.Text, s.ToolBarButton.Text, s.ToolStripButton.Text, s.ToolStripMenuItem.Text });
				Assert.False(s.Button.Enabled || s.MenuItem.Enabled || s.ToolBarButton.Enabled || s.ToolStripButton.Enabled || s.ToolStripMenuItem.Enabled);
				Assert.False(s.MenuItem.Checked || s.ToolStripButton.Checked || s.ToolStripMenuItem.Checked);
				Assert.Equal("Halt", s.ToolStripButton.ToolTipText);
				Assert.Equal(Shortcut.CtrlH, s.MenuItem.Shortcut);
				// ShowShortcut false hides the shortcut on both kinds of menu item.
				Assert.False(s.MenuItem.ShowShortcut || s.ToolStripMenuItem.ShowShortcutKeys);
				Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { s.Button.ImageIndex, s.ToolBarButton.ImageIndex, s.ToolStripButton.ImageIndex, s.ToolStripMenuItem.ImageIndex });
				action.Visible = false;
				Assert.False(s.Button.Visible || s.MenuItem.Visible || s.ToolBarButton.Visible || s.ToolStripButton.Visible);

				// Binding null stops pushes to that control: the button keeps Stop while the menu
				// item shows Later.
				s.List.SetAction(s.Button, null);
				action.Caption = "Later";
				Assert.Null(s.List.GetAction(s.Button));
				Assert.Equal("Stop", s.Button.Text);
				Assert.Same(action, s.List.GetAction(s.MenuItem));
				Assert.Equal("Later", s.MenuItem.Text);

				// Bound after the list's first EndInit; after a further EndInit the item shows the
				// current caption.
				ToolStripMenuItem loose = new ToolStripMenuItem();
				s.List.SetAction(loose, action);
				s.List.EndInit();
				Assert.Equal("Later", loose.Text);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void AToolBarButtonKeepsItsTextUnlessTheActionShowsItsCaption()
		{
			Action action = new Action();
			action.Caption = "Go";
			BoundControls s = new BoundControls(action);
			try
			{
				// Without ShowToolBarButtonCaption the toolbar button keeps its empty text, while
				// a Button still takes the caption.
				Assert.Equal("", s.ToolBarButton.Text);
				Assert.Equal("Go", s.Button.Text);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void AClickOnAnyBoundControlExecutesTheAction()
		{
			Counting action = new Counting();
			BoundControls s = new BoundControls(action);
			try
			{
				s.Button.PerformClick();
				s.MenuItem.PerformClick();
				s.ToolStripMenuItem.PerformClick();
				s.ClickToolBarButtons();
				// Five runs: Button, MenuItem, ToolStripMenuItem, and the two toolbar buttons.
				Assert.Equal(5, action.Executed);

				int handled = 0;
				// The handler takes over from ExecuteTarget, so Executed stays at 5.
				action.ExecuteAction += delegate (object sender, EventArgs e) { Assert.Same(action, sender); handled++; };
				s.Button.PerformClick();
				Assert.Equal(1, handled);
				Assert.Equal(5, action.Executed);

				s.List.SetAction(s.Button, null);
				s.Button.PerformClick();
				// An unbound button's click no longer reaches the action.
				Assert.Equal(1, handled);

				ToolStripButton other = new ToolStripButton();
				ToolBarButton otherBar = new ToolBarButton();
				s.ToolStrip.Items.Add(other);
				s.ToolBar.Buttons.Add(otherBar);
				// Binding and then unbinding other buttons on the same hosts leaves the original
				// buttons working: the next clicks add one each, for 3.
				Counting late = new Counting();
				s.List.SetAction(other, late);
				s.List.SetAction(otherBar, late);
				s.List.Actions.Add(late);
				s.List.EndInit();
				s.List.SetAction(other, null);
				s.List.SetAction(otherBar, null);
				s.ClickToolBarButtons();
				Assert.Equal(3, handled);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void RebindingDoesNotRunTheActionTwice()
		{
			Counting action = new Counting();
			BoundControls s = new BoundControls(action);
			try
			{
				// Binding the same action to every target a second time, followed by EndInit.
				foreach (System.ComponentModel.Component c in s.Targets) s.List.SetAction(c, action);
				s.List.EndInit();
				s.Button.PerformClick();
				s.MenuItem.PerformClick();
				s.ClickToolBarButtons();
				// Four clicks give four runs, one per click.
				Assert.Equal(4, action.Executed);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void TheListUpdatesItsActionsByItselfWhileTheProgramRuns()
		{
			Counting byTarget = new Counting();
			Action byEvent = new Action();
			bool allowed = false;
			// The handler sets Enabled itself, so DoUpdate leaves Enabled to it.
			byEvent.UpdateAction += delegate (object sender, EventArgs e) { ((Action)sender).Enabled = allowed; };
			BoundControls s = new BoundControls(byTarget);
			Button other = new Button();
			s.Form.Controls.Add(other);
			s.List.Actions.Add(byEvent);
			s.List.SetAction(other, byEvent);
			try
			{
				// Both actions are disabled by updates alone: byTarget because Allowed is false,
				// byEvent because its handler writes false.
				Ui.Pump(() => !s.Button.Enabled && !other.Enabled);
				Assert.False(s.Button.Enabled || s.ToolStripMenuItem.Enabled || other.Enabled);
				byTarget.Allowed = true;
				allowed = true;
				Ui.Pump(() => s.Button.Enabled && other.Enabled);
				Assert.True(s.Button.Enabled && s.MenuItem.Enabled && s.ToolBarButton.Enabled && other.Enabled);

				// After the list is disposed no updates run: Allowed is false again, yet the
				// button stays enabled.
				s.List.Dispose();
				byTarget.Allowed = false;
				Ui.Pump(400);
				Assert.True(s.Button.Enabled);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void APlainActionKeepsItsStateOnUpdate()
		{
			Action action = new Action();
			action.Enabled = false;
			BoundControls s = new BoundControls(action);
			try
			{
				// The base UpdateTarget returns Enabled, so false stays false and a later true
				// stays true.
				Ui.Pump(400);
				Assert.False(action.Enabled);
				action.Enabled = true;
				Ui.Pump(400);
				Assert.True(s.Button.Enabled);
			}
			finally { s.Close(); }
		}

		[Fact]
		public void AddingToActionsSetsTheActionsListAndRemovingOrReplacingClearsIt()
		{
			ActionList list = new ActionList();
			Action a = new Action(), b = new Action(), c = new Action();
			list.Actions.Add(a);
			list.Actions.Add(b);
			Assert.Same(list, a.ActionList);
			// Swapping the two entries leaves both owned by the list, at exchanged positions.
			list.Actions[0] = b;
			list.Actions[1] = a;
			Assert.Same(list, a.ActionList);
			Assert.Same(list, b.ActionList);
			Assert.Equal(1, list.Actions.IndexOf(a));
			// Replacing an entry clears the old action's list and sets the new one's.
			list.Actions[1] = c;
			Assert.Null(a.ActionList);
			Assert.Same(list, c.ActionList);
			list.Actions.Remove(b);
			Assert.Null(b.ActionList);
			Assert.Same(c, Assert.Single(list.Actions));
			list.Dispose();
		}

		[Fact]
		public void RegisteringAnExtenderLetsItsTypeBeBoundOnceOnly()
		{
			ActionList list = new ActionList();
			OwnButton button = new OwnButton();
			// A subclass of Button cannot be bound until its own type is registered.
			Assert.False(list.CanExtend(button));
			Assert.True(list.CanExtend(new Button()));
			Assert.True(list.CanExtend(new ToolStripMenuItem()));
			ExtenderManager.RegisterExtender(typeof(OwnButton), new ButtonExtender());
			Assert.True(list.CanExtend(button));
			Action action = new Action();
			action.Caption = "Own";
			list.Actions.Add(action);
			list.SetAction(button, action);
			Assert.Equal("Own", button.Text);
			// Registering an already registered type throws.
			Assert.Throws<ArgumentException>(() => ExtenderManager.RegisterExtender(typeof(OwnButton), new ButtonExtender()));
			list.Dispose();

			// A fresh AppDomain gives ExtenderManager's state in which no lookup has happened yet.
			AppDomain fresh = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
			try { fresh.DoCallBack(RegisterABuiltInTypeBeforeAnyLookup); }
			finally { AppDomain.Unload(fresh); }
		}

		static void RegisterABuiltInTypeBeforeAnyLookup()
		{
			// Button is already registered even before any lookup, so registering it throws and it
			// stays bindable.
			Assert.Throws<ArgumentException>(() => ExtenderManager.RegisterExtender(typeof(Button), new ButtonExtender()));
			Assert.True(new ActionList().CanExtend(new Button()));
		}

		class OwnButton : Button { }

		[Fact]
		public void AMenuItemOfAListWithImagesIsDrawnByTheAction()
		{
			ImageList images = new ImageList();
			Bitmap red = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
			images.Images.Add(new Bitmap(16, 16));
			images.Images.Add(red);
			ActionList list = new ActionList();
			list.ImageList = images;
			Action action = new Action();
			action.Caption = "Open";
			action.ShortCut = Shortcut.CtrlO;
			action.ImageIndex = 1;
			list.Actions.Add(action);
			MenuItem item = new MenuItem();
			MenuItem plain = new MenuItem();
			list.SetAction(item, action);
			// Binding a MenuItem to an action of a list with an ImageList turns on OwnerDraw.
			Assert.True(item.OwnerDraw);

			using (Bitmap bmp = new Bitmap(200, 24))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				MeasureItemEventArgs m = new MeasureItemEventArgs(g, 0);
				action.OnMeasureItem(item, m);
				Assert.True(m.ItemWidth > 16 + g.MeasureString("Open", SystemInformation.MenuFont).Width);
				Assert.True(m.ItemHeight >= 16);
				action.OnDrawItem(item, new DrawItemEventArgs(g, SystemInformation.MenuFont, new Rectangle(0, 0, 200, 24), 0, DrawItemState.None));
				// The image is drawn at x from 2 to 17 and, centred in 24, at y from 4 to 19, so
				// pixel (10, 12) is red.
				Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 12).ToArgb());
				// The caption starts at 16 + 8 = 24, within columns 26 to 99. The shortcut is
				// right-aligned, within 150 to 199.
				Assert.True(Differs(bmp, 26, 100, SystemColors.Menu), "caption drawn");
				Assert.True(Differs(bmp, 150, 200, SystemColors.Menu), "shortcut drawn");

				action.ShowShortcut = false;
				action.OnDrawItem(item, new DrawItemEventArgs(g, SystemInformation.MenuFont, new Rectangle(0, 0, 200, 24), 0, DrawItemState.Selected));
				// A selected row is filled with Highlight. Pixel (2, 1) is above the image, which
				// starts at y 4.
				Assert.Equal(SystemColors.Highlight.ToArgb(), bmp.GetPixel(2, 1).ToArgb());
				Assert.False(Differs(bmp, 150, 200, SystemColors.Highlight), "no shortcut");
			}

			// Unbinding turns OwnerDraw off, binding while the list has no ImageList leaves it
			// off, and EndInit after the ImageList is removed turns it off for an item bound
			// earlier.
			list.SetAction(item, null);
			Assert.False(item.OwnerDraw);
			list.ImageList = null;
			list.SetAction(plain, action);
			Assert.False(plain.OwnerDraw);
			list.ImageList = images;
			list.SetAction(item, action);
			list.ImageList = null;
			list.EndInit();
			Assert.False(item.OwnerDraw);
			list.Dispose();
		}

		/// <summary>
		/// Scans columns from from up to to, excluding to, over the full height; true on the first
		/// pixel differing from background.
		/// </summary>
		static bool Differs(Bitmap bmp, int from, int to, Color background)
		{
			for (int x = from; x < to; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (bmp.GetPixel(x, y).ToArgb() != background.ToArgb()) return true;
			return false;
		}

		[Fact]
		public void BrowseUrlHandsTheUrlToTheShell()
		{
			BrowseUrlAction action = new BrowseUrlAction();
			// With no Url, or one of blanks only, the action stays disabled.
			Assert.False(action.UpdateTarget());
			action.Url = "   ";
			Assert.False(action.UpdateTarget());

			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			string script = Path.Combine(dir, "open.sh");
			// The script creates a marker file named ran, and executing the action with the
			// script's path as Url should run it.
			File.WriteAllText(script, "#!/bin/sh\ntouch \"" + dir + "/ran\"\n");
			Process.Start("chmod", "+x " + script).WaitForExit();
			action.Url = script;
			Assert.True(action.UpdateTarget());
			action.DoExecute(null, EventArgs.Empty);
			// Pumps messages until the marker appears, then asserts it.
			Ui.Pump(() => File.Exists(Path.Combine(dir, "ran")));
			Assert.True(File.Exists(Path.Combine(dir, "ran")));
			Directory.Delete(dir, true);
		}
	}
}
