// Stand-in for PostSharp (not served): the aspect base classes and advice arguments the plug-in's aspects use.
// The weaving is handed to AspectInjector: each base class is a trigger of the Bridge aspect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Reflection;

namespace PostSharp.Aspects
{
    public enum FlowBehavior
    {
        Default,
        Continue,
        RethrowException,
        Return,
        ThrowException
    }

    [Serializable]
    public abstract class Aspect : Attribute
    {
        public bool AttributeExclude { get; set; }
    }

    [Serializable]
    [Injection(typeof(Bridge), Inherited = true)]
    public abstract class OnMethodBoundaryAspect : Aspect
    {
        public virtual void RuntimeInitialize(MethodBase method) { }
        public virtual void OnEntry(MethodExecutionArgs args) { }
        public virtual void OnSuccess(MethodExecutionArgs args) { }
        public virtual void OnException(MethodExecutionArgs args) { }
        public virtual void OnExit(MethodExecutionArgs args) { }
    }

    [Serializable]
    [Injection(typeof(Bridge), Inherited = true)]
    public abstract class OnExceptionAspect : Aspect
    {
        public virtual void RuntimeInitialize(MethodBase method) { }
        public virtual void OnException(MethodExecutionArgs args) { }
    }

    [Serializable]
    [Injection(typeof(Bridge), Inherited = true)]
    public abstract class LocationInterceptionAspect : Aspect
    {
        public virtual void RuntimeInitialize(LocationInfo locationInfo) { }
        public virtual void OnGetValue(LocationInterceptionArgs args) { args.ProceedGetValue(); }
        public virtual void OnSetValue(LocationInterceptionArgs args) { args.ProceedSetValue(); }
    }

    public class Arguments : IEnumerable<object>
    {
        public static readonly Arguments Empty = new Arguments(new object[0]);
        private readonly object[] _values;

        public Arguments(object[] values) { _values = values ?? new object[0]; }

        public int Count => _values.Length;

        public object this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        public object[] ToArray() => _values;

        public IEnumerator<object> GetEnumerator() => ((IEnumerable<object>)_values).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _values.GetEnumerator();
    }

    public abstract class AdviceArgs
    {
        protected AdviceArgs(object instance) { Instance = instance; }

        public object Instance { get; set; }

        public DeclarationIdentifier DeclarationIdentifier { get; set; }
    }

    public class MethodExecutionArgs : AdviceArgs
    {
        public MethodExecutionArgs(object instance, Arguments arguments) : base(instance)
        {
            Arguments = arguments ?? Arguments.Empty;
        }

        public Arguments Arguments { get; private set; }
        public MethodBase Method { get; set; }
        public Exception Exception { get; set; }
        public FlowBehavior FlowBehavior { get; set; }
        public object ReturnValue { get; set; }
        public object MethodExecutionTag { get; set; }
    }

    public abstract class LocationInterceptionArgs : AdviceArgs
    {
        protected LocationInterceptionArgs(object instance, Arguments index) : base(instance)
        {
            Index = index ?? Arguments.Empty;
        }

        public Arguments Index { get; private set; }
        public LocationInfo Location { get; set; }
        public string LocationName { get; set; }
        public abstract object Value { get; set; }
        public abstract void ProceedGetValue();
        public abstract void ProceedSetValue();
    }
}

namespace PostSharp.Aspects.Internals
{
    public abstract class LocationBinding<T>
    {
        public abstract DeclarationIdentifier DeclarationIdentifier { get; }
        public abstract LocationInfo LocationInfo { get; }
        public abstract T GetValue(ref object instance, Arguments index, object aspectArgs);
        public abstract void SetValue(ref object instance, Arguments index, T value, object aspectArgs);
    }

    public class LocationInterceptionArgsImpl<T> : LocationInterceptionArgs
    {
        public LocationInterceptionArgsImpl(object instance, Arguments index) : base(instance, index) { }

        public LocationBinding<T> TypedBinding { get; set; }
        public T TypedValue { get; set; }

        public override object Value
        {
            get { return TypedValue; }
            set { TypedValue = (T)value; }
        }

        public override void ProceedGetValue()
        {
            var instance = Instance;
            TypedValue = TypedBinding.GetValue(ref instance, Index, this);
        }

        public override void ProceedSetValue()
        {
            var instance = Instance;
            TypedBinding.SetValue(ref instance, Index, TypedValue, this);
        }
    }
}

namespace PostSharp.Reflection
{
    public struct DeclarationIdentifier
    {
        public DeclarationIdentifier(long id) { Id = id; }
        public long Id { get; }
    }

    public class LocationInfo
    {
        public LocationInfo(PropertyInfo property) { PropertyInfo = property; }

        public PropertyInfo PropertyInfo { get; }
        public Type DeclaringType => PropertyInfo.DeclaringType;
        public string Name => PropertyInfo.Name;
        public Type LocationType => PropertyInfo.PropertyType;
    }

    public static class ReflectionHelper
    {
        public static LocationInfo GetLocation(Type type, MethodInfo getter, MethodInfo setter)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                if (property.GetGetMethod(true) == getter && property.GetSetMethod(true) == setter)
                {
                    return new LocationInfo(property);
                }
            }
            return null;
        }
    }
}
