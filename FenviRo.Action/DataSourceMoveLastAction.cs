/*
 * Navigation actions that call MoveNext, MovePrevious and MoveLast on the BindingSource; each
 * UpdateTarget compares Position against the bounds of the list.
 */
using System;

namespace FenviRo.Action
{
    public class DataSourceMoveNextAction : DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.MoveNext();
        }

        public override bool UpdateTarget()
        {
            // With Count 5 the last index is 4, so positions 0 to 3 qualify; an empty list gives
            // -1, which Position -1 does not fall below.
            return IsEnabled()&& this.BindingSource.Position<(this.BindingSource.Count-1);
        }
    }
    public class DataSourceMovePreviousAction : DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.MovePrevious();
        }

        public override bool UpdateTarget()
        {
            // False already at position 0, as in MoveFirst.
            return IsEnabled() && this.BindingSource.Position > 0;
        }
    }
    public class DataSourceMoveLastAction : DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.MoveLast();
        }

        public override bool UpdateTarget()
        {
            return IsEnabled() && this.BindingSource.Position < (this.BindingSource.Count - 1);
        }
    }
}
