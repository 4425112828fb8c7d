using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FenviRo.Action.Tests
{
	/// <summary>Works the message loop and modal dialogs as a user and a running program do.</summary>
	internal static class Ui
	{
		internal static void Pump(int ms)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		internal static void Pump(Func<bool> until)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!until() && watch.ElapsedMilliseconds < 3000)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Works the form of the named type once it is shown (a modal dialog blocks its caller);
		/// the returned check rethrows what failed there, or fails when it never showed.
		/// </summary>
		internal static System.Action WhenShown(string typeName, Action<Form> drive)
		{
			Exception error = null;
			bool shown = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form[] forms = new Form[Application.OpenForms.Count];
				((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
				foreach (Form form in forms)
				{
					if (form.GetType().Name != typeName || !form.Visible) continue;
					timer.Dispose();
					shown = true;
					try { drive(form); }
					catch (Exception e) { error = e; form.Close(); }
					return;
				}
			};
			timer.Start();
			return delegate
			{
				timer.Dispose();
				if (error != null) throw new Exception(typeName + ": " + error.Message, error);
				Assert.True(shown, typeName + " was not shown");
			};
		}

		internal static void Click(Button button)
		{
			Pump(() => button.Enabled);
			Assert.True(button.Enabled, button.Text + " enabled");
			button.PerformClick();
		}

		internal static void Disabled(Button button)
		{
			Pump(() => !button.Enabled);
			Assert.False(button.Enabled, button.Text + " disabled");
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}
	}
}
