using System;
using System.Windows.Forms;

namespace ActionDemo
{
	/// <summary>
	/// Starts the demo: an MDI main window holding one ChildForm.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Form main = new Form();
			main.IsMdiContainer = true;
			main.Text = "Action Demo";
			main.ClientSize = new System.Drawing.Size(1000, 700);
			ChildForm child = new ChildForm();
			child.MdiParent = main;
			child.Show();
			Application.Run(main);
		}
	}
}
