// Stand-in for the platform's base of the trigger activities (outside code). The platform's
// trigger scope runs a trigger: it starts the trigger's monitor, runs the trigger's actions each
// time the monitor sends its arguments, and stops the monitor when the scope ends.
using System;
using System.Activities;

namespace UiPath.Platform.Triggers
{
    public abstract class InterruptibleTriggerBase<T> : NativeActivity where T : TriggerArgs
    {
        public TriggerActionSchedulingMode SchedulingMode { get; set; }

        public virtual bool Enabled { get; set; } = true;

        protected abstract void StartMonitor(NativeActivityContext context, Action<T> sendTrigger);

        protected virtual void StopMonitor(ActivityContext context)
        {
        }

        protected override void Execute(NativeActivityContext context)
        {
            if (Enabled)
            {
                StartMonitor(context, _ => { });
            }
        }

        protected override void Cancel(NativeActivityContext context)
        {
            StopMonitor(context);
            base.Cancel(context);
        }
    }
}
