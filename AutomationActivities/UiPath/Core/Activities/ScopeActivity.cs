using System.Activities.Statements;
using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic activities that run a body of child activities.
    /// </summary>
    public abstract class ScopeActivity : Activity
    {
        public ActivityAction<object> Body { get; set; }

        /// <summary>
        /// Adds an activity at the end of the body, which becomes a sequence when it is not one yet.
        /// </summary>
        public void Add(Activity activity)
        {
            Body ??= new ActivityAction<object>();
            if (Body.Handler is not Sequence sequence)
            {
                sequence = new Sequence();
                if (Body.Handler != null)
                    sequence.Activities.Add(Body.Handler);
                Body.Handler = sequence;
            }

            sequence.Activities.Add(activity);
        }
    }
}
