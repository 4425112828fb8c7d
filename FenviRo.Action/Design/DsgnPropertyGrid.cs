/*
 * PropertyGrid subclass that can register itself with a container. Its public ShowEvents method
 * exposes the protected ShowEventsButton, so DsgnForm can show the events button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;


namespace FenviRo.Action.Design
{
	internal class DsgnPropertyGrid : System.Windows.Forms.PropertyGrid{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Adding itself to the container means disposing the container also disposes this grid.
		/// </summary>
		public DsgnPropertyGrid(IContainer container) {
			container.Add(this);
			InitializeComponent();		
		}

		public DsgnPropertyGrid() {
			InitializeComponent();		
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		

		public void ShowEvents(bool show) {
			base.ShowEventsButton(show);
		}
		
		protected virtual void ShowContextMenu() {
			if(this.Site == null)
				return;
            IMenuCommandService menuService = (IMenuCommandService) this.Site.GetService(typeof(IMenuCommandService));
		}

		protected override void WndProc(ref Message msg) {
			base.WndProc(ref msg);
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
