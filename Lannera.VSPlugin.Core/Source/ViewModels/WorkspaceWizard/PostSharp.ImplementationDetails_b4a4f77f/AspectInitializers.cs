/*
 * Prepares, once per host class, the reflection metadata and aspect instances that interception
 * and injection code elsewhere reads from static fields. Each nested host fills its fields in its
 * static constructor, which the runtime runs before the first access to any static member of that
 * class. The two method hosts expose an empty Initialize method so a caller can force that
 * constructor. Aspects are taken by position from AspectRegistry.Aspects, indices 0 through 12,
 * each used by exactly one field, so that array's order and these indices must stay in step.
 * Injection hosts pair each InjectAttribute with LocationInfo built from a target class's
 * non-public _fileManager or _extService property accessors.
 */
#pragma warning disable 1591

using System;
using System.Reflection;
using System.Threading.Tasks;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Extensions.Templates;
using Lannera.VSPlugin.Core.Source.Services.Cmd;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Lannera.VSPlugin.Core.Source.Validation;

namespace PostSharp.ImplementationDetails_b4a4f77f
{
    /// <summary>
    /// Debuggers treat this class as non-user code, so with Just My Code enabled stepping passes
    /// over these static constructors.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class TernClientAspectInit
    {
        /// <summary>
        /// Set once by the static constructor to TernClient's public GetCompletions(string, int)
        /// overload; reflection returns null if no method has exactly that signature.
        /// </summary>
        internal static MethodBase GetCompletionsMethod;
        /// <summary>
        /// Shared by every call of the method resolved above; its runtime initialization happens
        /// once, in the static constructor.
        /// </summary>
        internal static readonly LogElapsedTimeAttribute CompletionsAspect;

        /// <summary>
        /// The body is empty on purpose: calling any static member of a class with an explicit
        /// static constructor forces that constructor to run first, which is the only effect of
        /// this call.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Resolves the method first because the aspect's RuntimeInitialize needs it as its
        /// argument.
        /// </summary>
        static TernClientAspectInit()
        {
            // Renaming GetCompletions or changing its (string, int) parameter list breaks this
            // string-based lookup without any compile error.
            GetCompletionsMethod = typeof(TernClient).GetMethod("GetCompletions", new Type[] { typeof(string), typeof(int) });
            // Index 0 must hold a LogElapsedTimeAttribute, or this cast throws
            // InvalidCastException, which surfaces as a TypeInitializationException when this
            // class is first used.
            CompletionsAspect = (LogElapsedTimeAttribute)AspectRegistry.Aspects[0];
            // Runs after both fields are set, so the aspect is initialized against the exact
            // method it wraps.
            CompletionsAspect.RuntimeInitialize(GetCompletionsMethod);
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class LanneraCommandAspectInit
    {
        /// <summary>
        /// Resolved to LanneraCommand's non-public instance StartCmdProcess overload taking three
        /// strings and a TaskCompletionSource&lt;int&gt;.
        /// </summary>
        internal static MethodBase StartCmdProcessMethod;
        internal static readonly TraceEnterAndExitAttribute TraceAspect;

        /// <summary>
        /// Empty for the same reason as TernClientAspectInit.Initialize: a call only forces the
        /// static constructor.
        /// </summary>
        public static void Initialize()
        {
        }

        static LanneraCommandAspectInit()
        {
            // The binder argument is null, so the default binder matches the four parameter types
            // exactly; NonPublic | Instance is needed because the method is not public.
            StartCmdProcessMethod = typeof(LanneraCommand).GetMethod("StartCmdProcess", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string), typeof(string), typeof(string), typeof(TaskCompletionSource<int>) }, null);
            // Index 1 must hold a TraceEnterAndExitAttribute; a different aspect type there makes
            // this cast throw during type initialization.
            TraceAspect = (TraceEnterAndExitAttribute)AspectRegistry.Aspects[1];
            TraceAspect.RuntimeInitialize(StartCmdProcessMethod);
        }
    }

    /// <summary>
    /// Holds the injection aspect and the accessor location for CmdVersion's IFileManager
    /// dependency.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class CmdVersionInjectionHost
    {
        internal static readonly InjectAttribute FileManagerInject;
        /// <summary>
        /// Describes the _fileManager property through its getter and setter rather than through a
        /// field.
        /// </summary>
        internal static LocationInfo FileManagerLocation;
        /// <summary>
        /// Filled by the same call as FileManagerLocation, so both fields describe the same
        /// accessor pair.
        /// </summary>
        internal static LocationInfo FileManagerLocationCopy;

        /// <summary>
        /// This host has no Initialize method, so its constructor runs only when one of its static
        /// fields is first read.
        /// </summary>
        static CmdVersionInjectionHost()
        {
            // The getter is found with an empty parameter list and the setter with one
            // IFileManager parameter; both must exist as non-public instance methods named exactly
            // get__fileManager and set__fileManager.
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(CmdVersion), typeof(CmdVersion).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(CmdVersion).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(CmdVersion), typeof(CmdVersion).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(CmdVersion).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // Index 2; unlike the method hosts, no RuntimeInitialize call is made here.
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[2];
        }
    }

    /// <summary>
    /// Same layout as CmdVersionInjectionHost, but for ViewPackage's IExtService dependency.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class ViewPackageInjectionHost
    {
        internal static readonly InjectAttribute ExtServiceInject;
        internal static LocationInfo ExtServiceLocation;
        internal static LocationInfo ExtServiceLocationCopy;

        static ViewPackageInjectionHost()
        {
            // The setter lookup requires a parameter of exactly IExtService; a property retyped to
            // another interface makes that lookup return null.
            ExtServiceLocation = ReflectionHelper.GetLocation(typeof(ViewPackage), typeof(ViewPackage).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(ViewPackage).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            ExtServiceLocationCopy = ReflectionHelper.GetLocation(typeof(ViewPackage), typeof(ViewPackage).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(ViewPackage).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            // Index 3 must hold an InjectAttribute.
            ExtServiceInject = (InjectAttribute)AspectRegistry.Aspects[3];
        }
    }

    /// <summary>
    /// Carries two dependencies, so it keeps one aspect and one location pair for each.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class WorkspaceLocationValidatorInjectionHost
    {
        internal static readonly InjectAttribute ExtServiceInject;
        internal static readonly InjectAttribute FileManagerInject;
        internal static LocationInfo ExtServiceLocation;
        internal static LocationInfo ExtServiceLocationCopy;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;

        static WorkspaceLocationValidatorInjectionHost()
        {
            // Each location is resolved against WorkspaceLocationValidator itself, so accessors
            // inherited from a base class would not match these non-public instance lookups.
            ExtServiceLocation = ReflectionHelper.GetLocation(typeof(WorkspaceLocationValidator), typeof(WorkspaceLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(WorkspaceLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            ExtServiceLocationCopy = ReflectionHelper.GetLocation(typeof(WorkspaceLocationValidator), typeof(WorkspaceLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(WorkspaceLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(WorkspaceLocationValidator), typeof(WorkspaceLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(WorkspaceLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(WorkspaceLocationValidator), typeof(WorkspaceLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(WorkspaceLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // ExtService takes index 4 and FileManager index 5; swapping either the indices or the
            // registry order gives each field the other dependency's aspect.
            ExtServiceInject = (InjectAttribute)AspectRegistry.Aspects[4];
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[5];
        }
    }

    /// <summary>
    /// Mirrors WorkspaceLocationValidatorInjectionHost for AppLocationValidator, with its own
    /// aspect indices.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class AppLocationValidatorInjectionHost
    {
        internal static readonly InjectAttribute ExtServiceInject;
        internal static readonly InjectAttribute FileManagerInject;
        internal static LocationInfo ExtServiceLocation;
        internal static LocationInfo ExtServiceLocationCopy;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;

        static AppLocationValidatorInjectionHost()
        {
            ExtServiceLocation = ReflectionHelper.GetLocation(typeof(AppLocationValidator), typeof(AppLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(AppLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            ExtServiceLocationCopy = ReflectionHelper.GetLocation(typeof(AppLocationValidator), typeof(AppLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(AppLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(AppLocationValidator), typeof(AppLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(AppLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(AppLocationValidator), typeof(AppLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(AppLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // Indices 6 and 7 follow the same ExtService-then-FileManager order as the previous
            // host.
            ExtServiceInject = (InjectAttribute)AspectRegistry.Aspects[6];
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[7];
        }
    }

    /// <summary>
    /// Single IFileManager dependency of PackagePathValidator.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class PackagePathValidatorInjectionHost
    {
        internal static readonly InjectAttribute FileManagerInject;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;

        static PackagePathValidatorInjectionHost()
        {
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(PackagePathValidator), typeof(PackagePathValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackagePathValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(PackagePathValidator), typeof(PackagePathValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackagePathValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // Index 8.
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[8];
        }
    }

    /// <summary>
    /// Declares FileManager before ExtService, the reverse of the two validator hosts above.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class PackageLocationValidatorInjectionHost
    {
        internal static readonly InjectAttribute FileManagerInject;
        internal static readonly InjectAttribute ExtServiceInject;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;
        internal static LocationInfo ExtServiceLocation;
        internal static LocationInfo ExtServiceLocationCopy;

        static PackageLocationValidatorInjectionHost()
        {
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(PackageLocationValidator), typeof(PackageLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackageLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(PackageLocationValidator), typeof(PackageLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackageLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            ExtServiceLocation = ReflectionHelper.GetLocation(typeof(PackageLocationValidator), typeof(PackageLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackageLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            ExtServiceLocationCopy = ReflectionHelper.GetLocation(typeof(PackageLocationValidator), typeof(PackageLocationValidator).GetMethod("get__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(PackageLocationValidator).GetMethod("set__extService", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IExtService) }, null));
            // Here FileManager takes index 9 and ExtService index 10, matching this host's own
            // declaration order rather than the order used above.
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[9];
            ExtServiceInject = (InjectAttribute)AspectRegistry.Aspects[10];
        }
    }

    /// <summary>
    /// Single IFileManager dependency of SdkVersion.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class SdkVersionInjectionHost
    {
        internal static readonly InjectAttribute FileManagerInject;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;

        static SdkVersionInjectionHost()
        {
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(SdkVersion), typeof(SdkVersion).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(SdkVersion).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(SdkVersion), typeof(SdkVersion).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(SdkVersion).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // Index 11.
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[11];
        }
    }

    /// <summary>
    /// Single IFileManager dependency of CmdLocationValidator; its aspect sits at the last index
    /// used here.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class CmdLocationValidatorInjectionHost
    {
        internal static readonly InjectAttribute FileManagerInject;
        internal static LocationInfo FileManagerLocation;
        internal static LocationInfo FileManagerLocationCopy;

        static CmdLocationValidatorInjectionHost()
        {
            FileManagerLocation = ReflectionHelper.GetLocation(typeof(CmdLocationValidator), typeof(CmdLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(CmdLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            FileManagerLocationCopy = ReflectionHelper.GetLocation(typeof(CmdLocationValidator), typeof(CmdLocationValidator).GetMethod("get__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0] { }, null), typeof(CmdLocationValidator).GetMethod("set__fileManager", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IFileManager) }, null));
            // Index 12, the highest index taken from AspectRegistry.Aspects in these hosts.
            FileManagerInject = (InjectAttribute)AspectRegistry.Aspects[12];
        }
    }
}

#pragma warning restore 1591
