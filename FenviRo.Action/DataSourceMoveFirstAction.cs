/*
 * Moves to the first item; UpdateTarget is false when no source is set or the position is already
 * 0.
 */
using System;

namespace FenviRo.Action
{
    public class DataSourceMoveFirstAction : DataSourceAction
    {
        protected override void ExecuteTarget()
        {
            this.BindingSource.MoveFirst();
        }

        public override bool UpdateTarget()
        {
            return IsEnabled() && this.BindingSource.Position>0;
        }
    }
}
