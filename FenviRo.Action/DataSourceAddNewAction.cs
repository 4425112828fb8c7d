/*
 * Adds a new item through the BindingSource, offered only when a source is set and allows new
 * items.
 */
using System;

namespace FenviRo.Action
{
    public class DataSourceAddNewAction:DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.AddNew();
        }

        public override bool UpdateTarget()
        {
            return base.IsEnabled() && BindingSource.AllowNew;
        }
    }
}
