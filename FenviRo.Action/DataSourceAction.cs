/*
 * Holds the BindingSource that data-set actions work on, under the Dataset category; UpdateTarget
 * is true once a source is assigned, and subclasses narrow that.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FenviRo.Action
{
    public class DataSourceAction : Action
    {
        BindingSource _Source;
        public DataSourceAction()
        {
            this.Category = "Dataset";
        }
        [DefaultValue(null), Category("Dataset")]
        public BindingSource BindingSource
        {
            get { return _Source; }
            set { _Source = value; }
        }

        /// <summary>
        /// An empty but assigned source still counts as enabled.
        /// </summary>
        protected bool IsEnabled()
        {
            return _Source != null;
        }

        public override bool UpdateTarget()
        {
            return IsEnabled();
        }
    }
}
