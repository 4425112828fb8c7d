/*
 * Launches the URL text through Process.Start when executed; UpdateTarget is true only when Url
 * holds non-blank text, and the category starts as Internet.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

namespace FenviRo.Action
{
	public class BrowseUrlAction : Action {
		private string _Url = "";

		public BrowseUrlAction() {
			Category = "Internet";
		}

		[DefaultValue("")]
		[Category("Internet")]
		public string Url {
			get { return _Url; }
			set { _Url = value; }
		}

		protected override void ExecuteTarget() {
			Process.Start(Url);
		}

		public override bool UpdateTarget() {
			return Url.Trim() != string.Empty;
		}
	}
}
