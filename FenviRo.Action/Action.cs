/*
 * Holds one command's display state and pushes each change to every object in Targets, through the
 * extender that ExtenderManager returns for that object. Targets and _ActionList are internal and
 * are set from outside this class, so a setter reaches only the targets listed when it runs. A
 * click on a bound control reaches DoExecute, which runs the ExecuteAction handler or else the
 * virtual ExecuteTarget. DoUpdate works the same way for enabling: UpdateAction decides, or else
 * UpdateTarget's result becomes Enabled. OnMeasureItem and OnDrawItem lay out and paint an
 * owner-drawn menu row from the owning list's ImageList.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using FenviRo.Action.Design;

namespace FenviRo.Action
{
	/// <summary>
	/// A command that bound controls follow: each state change is pushed to every bound control
	/// through that control's extender, and a click on any of them executes it.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class Action : System.ComponentModel.Component
	{
		private string _Caption = "";
		private string _Tooltip = "";
		private string _Category = "";
		private Shortcut _ShortCut = Shortcut.None;
		private bool _ShowShortcut = true;
		private bool _Checked;
		private bool _Enabled = true;
		private bool _Visible = true;
		/// <summary>
		/// -1 means no image. OnDrawItem draws an image only for an index from 0 to Images.Count -
		/// 1.
		/// </summary>
		private int _ImageIndex = -1;
		private bool _ShowToolBarButtonCaption;
		/// <summary>
		/// Read back through the ActionList property. Measuring and drawing take the ImageList from
		/// it.
		/// </summary>
		internal ActionList _ActionList;
		/// <summary>
		/// Bound targets, held as plain objects. Every forwarding setter walks this list through
		/// Push.
		/// </summary>
		internal ArrayList Targets = new ArrayList();

		public event EventHandler ExecuteAction;
		public event EventHandler UpdateAction;

		[DefaultValue(""), Category("Action")]
		public string Caption
		{
			get { return _Caption; }
			// Each forwarding setter stores the value, then pushes it to every target even when it
			// is unchanged. Category and ShowToolBarButtonCaption are only stored.
			set { _Caption = value; Push((extender, t) => extender.SetCaption(t, value)); }
		}

		[DefaultValue(""), Category("Action")]
		public string Tooltip
		{
			get { return _Tooltip; }
			set { _Tooltip = value; Push((extender, t) => extender.SetTooltip(t, value)); }
		}

		[DefaultValue(""), Category("Action"), Editor(typeof(CategoryEditor), typeof(UITypeEditor))]
		public string Category
		{
			get { return _Category; }
			set { _Category = value; }
		}

		[DefaultValue(Shortcut.None), Category("Action")]
		public Shortcut ShortCut
		{
			get { return _ShortCut; }
			set { _ShortCut = value; Push((extender, t) => extender.SetShortcut(t, value)); }
		}

		[DefaultValue(true), Category("Action")]
		public bool ShowShortcut
		{
			get { return _ShowShortcut; }
			set { _ShowShortcut = value; Push((extender, t) => extender.SetShowShortcut(t, value)); }
		}

		[DefaultValue(false), Category("Action")]
		public bool Checked
		{
			get { return _Checked; }
			set { _Checked = value; Push((extender, t) => extender.SetChecked(t, value)); }
		}

		[DefaultValue(true), Category("Action")]
		public bool Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; Push((extender, t) => extender.SetEnabled(t, value)); }
		}

		[DefaultValue(true), Category("Action")]
		public bool Visible
		{
			get { return _Visible; }
			set { _Visible = value; Push((extender, t) => extender.SetVisible(t, value)); }
		}

		[DefaultValue(-1), Category("Action"), Editor(typeof(ImageIndexEditor), typeof(UITypeEditor)), TypeConverter(typeof(IndexConverter))]
		public int ImageIndex
		{
			get { return _ImageIndex; }
			set { _ImageIndex = value; Push((extender, t) => extender.SetImageIndex(t, value)); }
		}

		[DefaultValue(false), Category("Action")]
		public bool ShowToolBarButtonCaption
		{
			get { return _ShowToolBarButtonCaption; }
			set { _ShowToolBarButtonCaption = value; }
		}

		[Browsable(false)]
		public ActionList ActionList
		{
			get { return _ActionList; }
		}

		/// <summary>
		/// Hooked to the bound controls' Click; the ExecuteAction handler takes precedence over
		/// ExecuteTarget.
		/// </summary>
		public void DoExecute(object sender, EventArgs e)
		{
			// Only one of the two runs. Once any handler is attached, ExecuteTarget is skipped.
			if (ExecuteAction != null)
				ExecuteAction(this, e);
			else
				ExecuteTarget();
		}

		/// <summary>
		/// Empty here, so a plain Action with no ExecuteAction handler does nothing when clicked.
		/// </summary>
		protected virtual void ExecuteTarget()
		{
		}

		/// <summary>
		/// Same precedence as DoExecute. With a handler attached, Enabled is left to the handler.
		/// Otherwise UpdateTarget's result goes through the Enabled setter and so reaches every
		/// target.
		/// </summary>
		internal void DoUpdate()
		{
			if (UpdateAction != null)
				UpdateAction(this, EventArgs.Empty);
			else
				Enabled = UpdateTarget();
		}

		/// <summary>
		/// Returns the current Enabled, so the base class keeps whatever state it was given across
		/// updates.
		/// </summary>
		public virtual bool UpdateTarget()
		{
			return Enabled;
		}

		public void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Caption and shortcut are measured as one tab-separated string in the menu font,
			// rounded up to whole pixels.
			Size text = Size.Ceiling(e.Graphics.MeasureString(Caption + "\t" + GetShortcutText(), SystemInformation.MenuFont));
			Size image = ActionList.ImageList.ImageSize;
			// Width is the image width, 8 pixels before the text, the text, and 16 after it; a
			// 16-pixel image and 60-pixel text give 100. Height is the taller of image and text
			// plus 4.
			e.ItemWidth = image.Width + 8 + text.Width + 16;
			e.ItemHeight = Math.Max(image.Height, text.Height) + 4;
		}

		/// <summary>
		/// Draws the image at ImageIndex in a left column, then the caption and, right aligned, the
		/// shortcut; greyed when disabled, highlighted when selected.
		/// </summary>
		public void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			bool selected = (e.State & DrawItemState.Selected) != 0;
			ImageList il = ActionList.ImageList;
			Rectangle bounds = e.Bounds;
			e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, bounds);

			// An out-of-range index, -1 included, draws no image, but the text still starts after
			// the image column.
			if (ImageIndex >= 0 && ImageIndex < il.Images.Count)
			{
				// The image sits 2 pixels in from the left and is centred vertically: a 24-high
				// row with a 16-high image puts its top 4 pixels down.
				Point pt = new Point(bounds.Left + 2, bounds.Top + (bounds.Height - il.ImageSize.Height) / 2);
				if (Enabled)
					il.Draw(e.Graphics, pt, ImageIndex);
				else
					ControlPaint.DrawImageDisabled(e.Graphics, il.Images[ImageIndex], pt.X, pt.Y, SystemColors.Menu);
			}

			// Disabled wins over selected, so a selected disabled item draws grey text on the
			// highlight.
			Color color = !Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : SystemColors.MenuText;
			// The text area starts 8 pixels past the image column and ends 4 pixels before the
			// right edge: left plus image width plus 8, for a width of the bounds minus image
			// width minus 12.
			RectangleF text = new RectangleF(bounds.Left + il.ImageSize.Width + 8, bounds.Top, bounds.Width - il.ImageSize.Width - 12, bounds.Height);
			using (Brush brush = new SolidBrush(color))
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				// An ampersand-marked letter is drawn underlined instead of showing the ampersand.
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				e.Graphics.DrawString(Caption, SystemInformation.MenuFont, brush, text, format);
				// The same rectangle and format are reused, now far-aligned, so the shortcut lands
				// at the right edge. When the shortcut is hidden its text is empty and nothing is
				// drawn.
				format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(GetShortcutText(), SystemInformation.MenuFont, brush, text, format);
			}
		}

		private void Push(Action<ActionExtender, object> set)
		{
			// The extender is looked up per target on every change.
			foreach (object target in Targets) set(ExtenderManager.GetActionExtender(target), target);
		}

		private string GetShortcutText()
		{
			// Returns empty when hidden or unset, so measuring adds only the tab and drawing puts
			// nothing at the right.
			if (!ShowShortcut || ShortCut == Shortcut.None)
				return "";
			// The Shortcut value is cast to Keys and rendered by the Keys converter, e.g. Ctrl+O
			// for CtrlO.
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)ShortCut);
		}
	}
}
