// Stand-in for PostSharp (not served): the one AspectInjector aspect that runs the PostSharp-style aspects
// found on a method, property accessor or constructor, initializing each aspect once per target.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using AspectInjector.Broker;
using PostSharp.Aspects.Internals;
using PostSharp.Reflection;

namespace PostSharp.Aspects
{
    [AspectInjector.Broker.Aspect(Scope.Global)]
    public sealed class Bridge
    {
        private static readonly ConcurrentDictionary<Tuple<MemberInfo, int>, Aspect> Initialized =
            new ConcurrentDictionary<Tuple<MemberInfo, int>, Aspect>();

        [Advice(Kind.Around, Targets = Target.Method | Target.Getter | Target.Setter | Target.Constructor)]
        public object Around(
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.Triggers)] Attribute[] triggers,
            [Argument(Source.ReturnType)] Type returnType)
        {
            if (method is ConstructorInfo && method.IsStatic)
            {
                // type initializers take no aspects, as with PostSharp's multicasting
                return target(arguments);
            }

            var property = FindProperty(method);
            var aspects = GetAspects((MemberInfo)property ?? method, triggers, property);
            Func<object> body = () => target(arguments);

            var locationAspects = aspects.OfType<LocationInterceptionAspect>().ToList();
            if (property != null && locationAspects.Count > 0)
            {
                var isGetter = method == property.GetGetMethod(true);
                body = () => Intercept(instance, property, locationAspects, isGetter, target, arguments);
            }

            return RunBoundaries(instance, method, arguments, aspects, body, returnType);
        }

        private static List<Aspect> GetAspects(MemberInfo member, Attribute[] triggers, PropertyInfo property)
        {
            var excluded = new HashSet<Type>(triggers.OfType<Aspect>().Where(a => a.AttributeExclude).Select(a => a.GetType()));
            var aspects = new List<Aspect>();
            for (var i = 0; i < triggers.Length; i++)
            {
                var trigger = triggers[i] as Aspect;
                if (trigger == null || excluded.Contains(trigger.GetType()))
                {
                    continue;
                }

                aspects.Add(Initialized.GetOrAdd(Tuple.Create(member, i), key => Initialize(trigger, member, property)));
            }
            return aspects;
        }

        private static Aspect Initialize(Aspect aspect, MemberInfo member, PropertyInfo property)
        {
            var method = member as MethodBase;
            if (aspect is LocationInterceptionAspect location && property != null)
            {
                location.RuntimeInitialize(new LocationInfo(property));
            }
            else if (aspect is OnMethodBoundaryAspect boundary)
            {
                boundary.RuntimeInitialize(method ?? property?.GetGetMethod(true));
            }
            else if (aspect is OnExceptionAspect exception)
            {
                exception.RuntimeInitialize(method ?? property?.GetGetMethod(true));
            }
            return aspect;
        }

        private static PropertyInfo FindProperty(MethodBase method)
        {
            if (!method.IsSpecialName || !(method.Name.StartsWith("get_") || method.Name.StartsWith("set_")))
            {
                return null;
            }

            return method.DeclaringType
                .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .FirstOrDefault(p => p.GetGetMethod(true) == method || p.GetSetMethod(true) == method);
        }

        private static object RunBoundaries(object instance, MethodBase method, object[] arguments, List<Aspect> aspects, Func<object> body, Type returnType)
        {
            var boundaries = aspects.OfType<OnMethodBoundaryAspect>().ToList();
            var handlers = aspects.Where(a => a is OnMethodBoundaryAspect || a is OnExceptionAspect).ToList();
            if (handlers.Count == 0)
            {
                return body();
            }

            var args = new MethodExecutionArgs(instance, new Arguments(arguments)) { Method = method };
            var entered = 0;
            try
            {
                foreach (var boundary in boundaries)
                {
                    boundary.OnEntry(args);
                    entered++;
                    if (args.FlowBehavior == FlowBehavior.Return)
                    {
                        return ReturnValue(args, returnType);
                    }
                }

                args.ReturnValue = body();

                for (var i = boundaries.Count - 1; i >= 0; i--)
                {
                    boundaries[i].OnSuccess(args);
                }
                return ReturnValue(args, returnType);
            }
            catch (Exception exception)
            {
                args.Exception = exception;
                for (var i = handlers.Count - 1; i >= 0; i--)
                {
                    args.FlowBehavior = FlowBehavior.Default;
                    if (handlers[i] is OnMethodBoundaryAspect boundary)
                    {
                        boundary.OnException(args);
                    }
                    else
                    {
                        ((OnExceptionAspect)handlers[i]).OnException(args);
                    }

                    switch (args.FlowBehavior)
                    {
                        case FlowBehavior.Continue:
                        case FlowBehavior.Return:
                            args.Exception = null;
                            return ReturnValue(args, returnType);
                        case FlowBehavior.ThrowException:
                            throw args.Exception;
                    }
                }

                ExceptionDispatchInfo.Capture(exception).Throw();
                throw;
            }
            finally
            {
                for (var i = entered - 1; i >= 0; i--)
                {
                    boundaries[i].OnExit(args);
                }
            }
        }

        private static object ReturnValue(MethodExecutionArgs args, Type returnType)
        {
            if (args.ReturnValue == null && returnType != null && returnType.IsValueType && returnType != typeof(void))
            {
                return Activator.CreateInstance(returnType);
            }
            return args.ReturnValue;
        }

        private static object Intercept(object instance, PropertyInfo property, List<LocationInterceptionAspect> aspects, bool isGetter, Func<object[], object> target, object[] arguments)
        {
            var args = new LocationInterceptionArgsImpl<object>(instance, Arguments.Empty)
            {
                Location = new LocationInfo(property),
                LocationName = property.Name
            };
            if (!isGetter)
            {
                args.TypedValue = arguments[arguments.Length - 1];
            }

            args.TypedBinding = new ChainBinding(aspects, 0, isGetter, target, arguments, property);
            if (isGetter)
            {
                aspects[0].OnGetValue(args);
            }
            else
            {
                aspects[0].OnSetValue(args);
            }
            return args.TypedValue;
        }

        private sealed class ChainBinding : LocationBinding<object>
        {
            private readonly List<LocationInterceptionAspect> _aspects;
            private readonly int _next;
            private readonly bool _isGetter;
            private readonly Func<object[], object> _target;
            private readonly object[] _arguments;
            private readonly PropertyInfo _property;

            public ChainBinding(List<LocationInterceptionAspect> aspects, int position, bool isGetter, Func<object[], object> target, object[] arguments, PropertyInfo property)
            {
                _aspects = aspects;
                _next = position + 1;
                _isGetter = isGetter;
                _target = target;
                _arguments = arguments;
                _property = property;
            }

            public override DeclarationIdentifier DeclarationIdentifier => default(DeclarationIdentifier);

            public override LocationInfo LocationInfo => new LocationInfo(_property);

            public override object GetValue(ref object instance, Arguments index, object aspectArgs)
            {
                if (!_isGetter)
                {
                    return _property.GetGetMethod(true).Invoke(instance, null);
                }

                if (_next < _aspects.Count)
                {
                    var args = (LocationInterceptionArgsImpl<object>)aspectArgs;
                    var previous = args.TypedBinding;
                    args.TypedBinding = new ChainBinding(_aspects, _next, _isGetter, _target, _arguments, _property);
                    try
                    {
                        _aspects[_next].OnGetValue(args);
                        return args.TypedValue;
                    }
                    finally
                    {
                        args.TypedBinding = previous;
                    }
                }

                return _target(_arguments);
            }

            public override void SetValue(ref object instance, Arguments index, object value, object aspectArgs)
            {
                if (_isGetter)
                {
                    _property.GetSetMethod(true).Invoke(instance, new[] { value });
                    return;
                }

                if (_next < _aspects.Count)
                {
                    var args = (LocationInterceptionArgsImpl<object>)aspectArgs;
                    var previous = args.TypedBinding;
                    args.TypedBinding = new ChainBinding(_aspects, _next, _isGetter, _target, _arguments, _property);
                    try
                    {
                        _aspects[_next].OnSetValue(args);
                    }
                    finally
                    {
                        args.TypedBinding = previous;
                    }
                    return;
                }

                _arguments[_arguments.Length - 1] = value;
                _target(_arguments);
            }
        }
    }
}
