#pragma warning disable 1591

using PostSharp.Aspects;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard;

namespace PostSharp.ImplementationDetails_b4a4f77f
{
    /// <summary>
    /// The aspect instances of this assembly that the woven code reads by index.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class AspectRegistry
    {
        internal static readonly Aspect[] Aspects =
        {
            new LogElapsedTimeAttribute(),
            new TraceEnterAndExitAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute(),
            new InjectAttribute()
        };
    }

    /// <summary>
    /// Initializes the aspects of the woven WorkspaceWizardViewModel.AddSdkToWorkspace setter:
    /// NotifyAddSdkToWorkspaceChanged raises PropertyChanged for the property itself, NotifySdkLocationChanged for
    /// SdkLocation, whose validation depends on it.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class PostSharpInitializer
    {
        internal static readonly LocationInfo AddSdkToWorkspaceLocation;
        internal static readonly NotifyPropertyChangedAttribute NotifySdkLocationChanged;
        internal static readonly NotifyPropertyChangedAttribute NotifyAddSdkToWorkspaceChanged;

        static PostSharpInitializer()
        {
            AddSdkToWorkspaceLocation = new LocationInfo(typeof(WorkspaceWizardViewModel).GetProperty("AddSdkToWorkspace"));
            NotifySdkLocationChanged = new NotifyPropertyChangedAttribute { PropertyName = "SdkLocation" };
            NotifySdkLocationChanged.RuntimeInitialize(AddSdkToWorkspaceLocation);
            NotifyAddSdkToWorkspaceChanged = new NotifyPropertyChangedAttribute();
            NotifyAddSdkToWorkspaceChanged.RuntimeInitialize(AddSdkToWorkspaceLocation);
        }

        public static void Initialize()
        {
        }
    }
}

#pragma warning restore 1591
