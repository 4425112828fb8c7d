/*
 * Removes the current item of the BindingSource; UpdateTarget needs a source that allows removal
 * and holds at least one item.
 */
using System;

namespace FenviRo.Action
{
    public class DataSourceDeleteAction : DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.RemoveCurrent();
        }

        public override bool UpdateTarget()
        {
            return IsEnabled()  && this.BindingSource.AllowRemove && BindingSource.Count>0;
        }
    }
}
