/*
 * Edits an Action's image index against the ImageList of the action's ActionList. PaintValue draws
 * the chosen image as a thumbnail in the property grid. EditValue shows an ImageSelector list view
 * of "[none]" followed by one row per image, labelled with its index. It returns the picked index,
 * or -1 for "[none]".
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace FenviRo.Action.Design
{
	internal class ImageIndexEditor:System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			if (context!=null && context.Instance !=null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}
		/// <summary>
		/// A thumbnail is always requested; PaintValue itself skips cases it cannot draw.
		/// </summary>
		public override bool GetPaintValueSupported (System.ComponentModel.ITypeDescriptorContext context) 
		{
			return true;
		}
		public override void PaintValue (PaintValueEventArgs pe) 
		{
			// -1 means nothing to draw and is the fallback for any value that fails to parse.
			int index=-1;

			if (pe.Value!=null)
			{
				try
				{
					// ToUInt16 rejects negative and oversized values. For example, "3" gives 3,
					// while "-1" throws and leaves -1.
					index=Convert.ToUInt16 (pe.Value.ToString() );
				}
				catch
				{
					index=-1;
				}
			}

			if (pe.Context.Instance==null || index <0) return;

			Action a=(Action) pe.Context.Instance;
			ActionList al=a.ActionList ;
			ImageList il=al.ImageList;

			// Nothing is drawn without an image list, or when the index is past its last image.
			if (il ==null || il.Images.Empty || index >=il.Images.Count) 
				return;

			pe.Graphics.DrawImage (il.Images[index],pe.Bounds);
		}
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc == null || context==null) return null;
			
			Action a=(Action) context.Instance;
			ActionList al=a.ActionList ;
			ImageList il=al.ImageList;

			// The current value is unboxed as an int to preselect its row.
			ImageSelector ctrl = new ImageSelector(il, (int)value, edSvc);

			edSvc.DropDownControl(ctrl);

			int index=-1;

			// The selected row's text is the index. "[none]" fails to parse and yields -1, and
			// clicking the row "2" returns 2.
			if (ctrl.SelectedItems.Count !=0)
			{
				try
				{
					index=Convert.ToInt32(ctrl.SelectedItems[0].Text );

				}
				catch
				{
					index=-1;
				}
			}
			// A list copied for display is the editor's own.
			if (ctrl.SmallImageList != il) ctrl.SmallImageList.Dispose();
			// The drop-down control is created per edit and disposed here after the result is
			// read.
			ctrl.Dispose();

			return index;
		}

		// custom image selector
		private class ImageSelector : System.Windows.Forms.ListView 
		{
			// ** Fields & Properties **
			ImageList imageList = null;
			IWindowsFormsEditorService wfes = null;

			// ** Constructor **
			public ImageSelector(ImageList images, int selectedIndex, IWindowsFormsEditorService wfes) 
			{
				this.wfes = wfes;
				this.BorderStyle = BorderStyle.None;
				this.View = System.Windows.Forms.View.Details;
				this.FullRowSelect = true;
				this.GridLines = false;
				this.Columns.Add("Index", -2, HorizontalAlignment.Left);
				this.HeaderStyle = ColumnHeaderStyle.None;
				this.MultiSelect = false;
				this.Click += new EventHandler(ImageSelector_Click);
            
				// 16x16 imagelist for display of images about to be selected
				if (images != null) 
				{
					// A list already at small-icon size is shown as is. Otherwise each image is
					// copied into a new list at that size; EditValue disposes that copy
					// afterwards.
					if (images.ImageSize == SystemInformation.SmallIconSize)
						imageList = images;
					else 
					{
						imageList = new ImageList();
						imageList.ImageSize = SystemInformation.SmallIconSize;
						for (int index=0;index<images.Images.Count; index++)
							imageList.Images.Add(images.Images[index]);
					}
					// Row text is the image index and the row's image index is the same number.
					this.SmallImageList = imageList;
					// populate listview with imagelist indicies
					for (int x=0; x<imageList.Images.Count; x++) 
						this.Items.Add(x.ToString(), x);
				}
				// Inserting "[none]" at row 0 shifts image x to row x+1.
				Items.Insert(0, "[none]");
				// select current index
				if (selectedIndex >= Items.Count-1) selectedIndex = -1;                 
				this.Items[selectedIndex+1].Selected = true;
				this.Items[selectedIndex+1].EnsureVisible();
			}
			/// <summary>
			/// Any click closes the drop-down; EditValue then reads the selected row.
			/// </summary>
			protected void ImageSelector_Click(Object sender, EventArgs e) 
			{
				if (wfes != null)
					wfes.CloseDropDown();
			}
		} 
	}
}
