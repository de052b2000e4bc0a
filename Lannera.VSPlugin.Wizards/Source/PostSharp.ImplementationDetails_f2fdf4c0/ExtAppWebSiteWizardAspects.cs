#pragma warning disable 1591

using System.Reflection;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Wizards.Source;

namespace PostSharp.ImplementationDetails_f2fdf4c0
{
    /// <summary>
    /// The aspect instances and locations that the woven ExtAppWebSiteWizard reads.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal static class ExtAppWebSiteWizardAspects
    {
        internal static readonly LocationInfo KeyValueStoreLocation;
        internal static readonly LocationInfo KeyValueStoreSetterLocation;
        internal static readonly LocationInfo TemplateLocation;
        internal static readonly LocationInfo TemplateSetterLocation;
        internal static readonly InjectAttribute KeyValueStoreInjection;
        internal static readonly InjectAttribute TemplateInjection;
        internal static readonly CheckLicenseAttribute RunStartedCheckLicense;
        internal static readonly LogExceptionsAttribute RunStartedLogExceptions;
        internal static readonly LogExceptionsAttribute ProjectFinishedLogExceptions;
        internal static readonly MixpanelEventAttribute ProjectFinishedMixpanel;

        static ExtAppWebSiteWizardAspects()
        {
            var type = typeof(ExtAppWebSiteWizard);
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            KeyValueStoreLocation = KeyValueStoreSetterLocation = new LocationInfo(type.GetProperty("_keyValueStore", flags));
            TemplateLocation = TemplateSetterLocation = new LocationInfo(type.GetProperty("_template", flags));

            KeyValueStoreInjection = new InjectAttribute();
            KeyValueStoreInjection.RuntimeInitialize(KeyValueStoreLocation);
            TemplateInjection = new InjectAttribute();
            TemplateInjection.RuntimeInitialize(TemplateLocation);

            var runStarted = type.GetMethod("RunStarted");
            var projectFinished = type.GetMethod("ProjectFinishedGenerating");
            RunStartedCheckLicense = new CheckLicenseAttribute();
            RunStartedCheckLicense.RuntimeInitialize(runStarted);
            RunStartedLogExceptions = new LogExceptionsAttribute();
            RunStartedLogExceptions.RuntimeInitialize(runStarted);
            ProjectFinishedLogExceptions = new LogExceptionsAttribute();
            ProjectFinishedLogExceptions.RuntimeInitialize(projectFinished);
            ProjectFinishedMixpanel = new MixpanelEventAttribute("New Ext App Web Site");
            ProjectFinishedMixpanel.RuntimeInitialize(projectFinished);
        }

        public static void Initialize()
        {
        }
    }
}

#pragma warning restore 1591
