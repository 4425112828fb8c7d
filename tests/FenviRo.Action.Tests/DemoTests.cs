/*
 * Runs the ActionDemo program end to end. RunDemo starts Main's message loop and, on the first
 * idle, finds the MDI child and hands it and its rich text box to a body, then exits the loop. The
 * facts check that the demo's buttons follow their enabled states and act on the text box and the
 * clipboard.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FenviRo.Action.Tests
{
	public class DemoTests
	{
		/// <summary>Starts the demo through its Main and works its Mdi Child, then ends it.</summary>
		static void RunDemo(Action<Form, RichTextBox> drive)
		{
			// An exception raised inside the loop is kept here and rethrown after Main returns,
			// with the caught exception as the inner one.
			Exception error = null;
			EventHandler idle = null;
			idle = delegate
			{
				// Unhooks itself first so the body runs once, even though the loop goes idle again
				// while the body pumps messages.
				Application.Idle -= idle;
				try
				{
					Form child = null;
					foreach (Form form in Application.OpenForms)
						if (form is ActionDemo.ChildForm) child = form;
					Assert.True(child.MdiParent.IsMdiContainer);
					Assert.Equal("Mdi Child", child.Text);
					drive(child, Ui.Find<RichTextBox>(child, "rtbText"));
				}
				catch (Exception e) { error = e; }
				// Runs whether the body passed or failed, so Main always returns.
				Application.Exit();
			};
			Application.Idle += idle;
			ActionDemo.Program.Main();
			if (error != null) throw new Exception(error.Message, error);
		}

		[Fact]
		public void ShowMessageIsEnabledByNonBlankTextAndShowsItTrimmed()
		{
			RunDemo((child, text) =>
			{
				Button show = Ui.Find<Button>(child, "btnShow");
				Assert.Equal("Show Message", show.Text);
				Ui.Disabled(show);
				text.Text = "  hello world  ";
				string message = null;
				// Set up before the click that opens the message box. The callback reads the box's
				// text and closes it, and check is called after the click returns.
				System.Action check = Ui.WhenShown("MessageBoxForm", box =>
				{
					// Takes the shown text from the box form's non-public instance field.
					message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
					box.Close();
				});
				Ui.Click(show);
				check();
				Assert.Equal("hello world", message);
				// Whitespace-only text counts as blank and disables the button again.
				text.Text = "   ";
				Ui.Disabled(show);
			});
		}

		[Fact]
		public void EditButtonsFollowTheirActionsAndActOnTheText()
		{
			RunDemo((child, text) =>
			{
				Button clear = Ui.Find<Button>(child, "btnClear"), copy = Ui.Find<Button>(child, "btnCopy");
				Button cut = Ui.Find<Button>(child, "btnCut"), paste = Ui.Find<Button>(child, "btnPaste"), undo = Ui.Find<Button>(child, "btnUndo");
				Assert.Equal(new[] { "Clear", "Copy", "Cut", "Paste", "Undo" }, new[] { clear.Text, copy.Text, cut.Text, paste.Text, undo.Text });
				Clipboard.Clear();
				Ui.Disabled(copy);
				Ui.Disabled(cut);
				Ui.Disabled(paste);
				Ui.Disabled(undo);

				text.Text = "hello world";
				text.Select(0, 6);
				Ui.Click(copy);
				Assert.Equal("hello ", Clipboard.GetText());
				Ui.Click(cut);
				Assert.Equal("world", text.Text);
				Ui.Disabled(copy);
				Ui.Click(undo);
				Assert.Equal("hello world", text.Text);
				// Moves the caret to the end so the paste appends the clipboard text.
				text.Select(text.Text.Length, 0);
				Ui.Click(paste);
				Assert.StartsWith("hello worldhello ", text.Text);
				Ui.Click(clear);
				Assert.Equal("", text.Text);
			});
		}
	}
}
