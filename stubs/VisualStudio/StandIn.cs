// Stand-in for Visual Studio (the host program): one object standing for a Visual Studio or automation
// interface. The members the plug-in calls are given as functions; every other member throws
// NotImplementedException. Out and ref arguments are written into the argument array.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudioHost
{
    public sealed class StandIn<T> : RealProxy, IRemotingTypeInfo where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _members = new Dictionary<string, Func<object[], object>>();
        private readonly Type[] _alsoImplements;

        public StandIn(params Type[] alsoImplements) : base(typeof(T))
        {
            _alsoImplements = alsoImplements;
            Object = (T)GetTransparentProxy();
        }

        public T Object { get; }

        public string TypeName { get; set; }

        /// <summary>Gives the body of a member, by its CLR name (get_X / set_X for properties, add_X for events).</summary>
        public StandIn<T> On(string member, Func<object[], object> body)
        {
            _members[member] = body;
            return this;
        }

        public StandIn<T> Returns(string member, Func<object> value)
        {
            return On(member, args => value());
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(typeof(T)) || _alsoImplements.Any(fromType.IsAssignableFrom);
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            Func<object[], object> body;
            if (call.MethodBase.DeclaringType == typeof(object))
            {
                var result = call.MethodName == "GetType" ? typeof(T)
                    : call.MethodName == "ToString" ? typeof(T).Name
                    : call.MethodName == "GetHashCode" ? RuntimeHelpers.GetHashCode(this)
                    : (object)ReferenceEquals(call.Args[0], Object);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            if (!_members.TryGetValue(call.MethodName, out body))
            {
                return new ReturnMessage(new NotImplementedException(typeof(T).Name + "." + call.MethodName), call);
            }

            var args = call.Args;
            try
            {
                var result = body(args);
                if (call.MethodBase is System.Reflection.MethodInfo method && method.ReturnType == typeof(void))
                {
                    result = null;
                }
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (Exception exception)
            {
                return new ReturnMessage(exception, call);
            }
        }
    }
}
