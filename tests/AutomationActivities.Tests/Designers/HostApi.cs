using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace AutomationActivities.Tests.Designers
{
    /// <summary>
    /// An object of a design host interface whose members answer as the test tells, by member
    /// name (a property by its getter, get_Name); any other member returns its type's default. An
    /// answer sets out parameters in the arguments it gets.
    /// </summary>
    internal class HostApi<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _members = new();

        public HostApi() : base(typeof(T))
        {
        }

        public HostApi<T> With(string member, Func<object[], object> answer)
        {
            _members[member] = answer;
            return this;
        }

        public HostApi<T> With(string member, object value) => With(member, _ => value);

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            var args = call.Args;
            var result = _members.TryGetValue(method.Name, out var answer)
                ? answer(args)
                : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }
}
