/*
 * Backs the workspace wizard form: it holds the Cmd path, the SDK path and a flag for adding the
 * SDK, checks them through validation attributes, and copies them into an ExtWorkspaceInfo. The
 * paths start from values stored in an IKeyValueStore. Reads of the flag go straight to its field,
 * but a write is packed into interception arguments and handed to an aspect. Two nested bindings
 * carry that write on, and only the last one stores the value.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using PostSharp.Aspects;
using PostSharp.Aspects.Internals;
using PostSharp.Reflection;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Validation;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.WorkspaceWizard
{
    public partial class WorkspaceWizardViewModel : WizardBaseViewModel
    {
        /// <summary>
        /// Starts as true, so GetFormData reports true and the RequiredIf condition on SdkLocation
        /// holds until something sets the flag to false.
        /// </summary>
        private bool addSdkToWorkspace = true;

        /// <summary>
        /// Runs before the first instance is created, so the aspect state read in the
        /// AddSdkToWorkspace setter is set up before any setter call.
        /// </summary>
        static WorkspaceWizardViewModel()
        {
            global::PostSharp.ImplementationDetails_b4a4f77f.PostSharpInitializer.Initialize();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null store before touching any property.
        /// </summary>
        public WorkspaceWizardViewModel(IKeyValueStore keyValueStore) 
        {
            if (keyValueStore == null)
            {
                throw new System.ArgumentNullException(nameof(keyValueStore));
            }
            // Creates the command before the paths are loaded; OkEnabled re-runs validation
            // whenever the command is asked whether it can execute.
            OkCommand = new RelayCommand(CreateWorkspace, OkEnabled);
            // Reads the value stored under the "CmdLocation" key; whatever the store returns for a
            // missing key is assigned unchanged.
            CmdLocation = keyValueStore.GetValue<string>("CmdLocation");
            SdkLocation = keyValueStore.GetValue<string>("SdkLocation");
            
        }

        /// <summary>
        /// With DataAnnotations, Required rejects null, empty and whitespace-only strings.
        /// </summary>
        [Required]
        [CmdLocationValidator]
        [CmdMinVersionValidator("6.0.0")]
        public string CmdLocation { get; set; }

        public bool AddSdkToWorkspace
        {
            get
            {
                // Reads bypass the aspects and return the backing field directly.
                return GetAddSdkToWorkspace();
            }
            set
            {
                // Arguments.Empty is passed because the property has no index parameters.
                var args = new LocationInterceptionArgsImpl<bool>(this, Arguments.Empty);
                args.DeclarationIdentifier = new DeclarationIdentifier(-5429943125853077500L);
                // Routes the aspect's continuation through the intercepted binding, so the write
                // passes the second aspect before reaching the field.
                args.TypedBinding = AddSdkToWorkspaceInterceptedBinding.singleton;
                args.TypedValue = value;
                args.LocationName = "AddSdkToWorkspace";
                // This setter writes nothing itself; the field changes only if the call chain
                // reaches AddSdkToWorkspaceBinding.SetValue.
                global::PostSharp.ImplementationDetails_b4a4f77f.PostSharpInitializer.NotifyAddSdkToWorkspaceChanged.OnSetValue(args);
            }
        }

        /// <summary>
        /// The condition refers to the property by its name string, so renaming AddSdkToWorkspace
        /// requires changing this argument too.
        /// </summary>
        [RequiredIf("AddSdkToWorkspace", true)]
        [SdkLocationValidator]
        [SdkMinVersionValidator("4.2.0", "2.1.0")]
        public string SdkLocation { get; set; }


        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// The argument is ignored; the result depends only on the base class's IsValid.
        /// </summary>
        private bool OkEnabled(object obj)
        {
            return IsValid();
        }

        private void CreateWorkspace(object obj)
        {

        }

        /// <summary>
        /// A null argument yields a new instance; a given instance has only these three members
        /// overwritten. For example, passing an existing info with AddSdkToWorkspace false returns
        /// that same object, with the flag now true if this view model still has its default.
        /// </summary>
        public ExtWorkspaceInfo GetFormData(ExtWorkspaceInfo extWorkspaceInfo = null)
        {
            extWorkspaceInfo = extWorkspaceInfo ?? new ExtWorkspaceInfo();
            extWorkspaceInfo.AddSdkToWorkspace = AddSdkToWorkspace;
            extWorkspaceInfo.SdkLocation = SdkLocation;
            extWorkspaceInfo.CmdLocation = CmdLocation;
            return extWorkspaceInfo;
        }

        /// <summary>
        /// Plain accessor used by the property getter and both bindings' GetValue.
        /// </summary>
        private bool GetAddSdkToWorkspace()
        {
            return addSdkToWorkspace;
        }

        /// <summary>
        /// Only AddSdkToWorkspaceBinding calls this, which makes it the single place where the
        /// field is written.
        /// </summary>
        private void SetAddSdkToWorkspace(bool value)
        {
            addSdkToWorkspace = value;
        }

        /// <summary>
        /// First stage of the write chain: it forwards to the second aspect instead of storing the
        /// value.
        /// </summary>
        private sealed class AddSdkToWorkspaceInterceptedBinding : LocationBinding<bool>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            private AddSdkToWorkspaceInterceptedBinding()
            {
            }

            /// <summary>
            /// One shared instance, since the binding holds no per-object state.
            /// </summary>
            public static AddSdkToWorkspaceInterceptedBinding singleton = new AddSdkToWorkspaceInterceptedBinding();

            public override DeclarationIdentifier DeclarationIdentifier
            {
                get
                {
                    return new DeclarationIdentifier(-5429943125853077503L);
                }
            }

            public override LocationInfo LocationInfo
            {
                get
                {
                    return global::PostSharp.ImplementationDetails_b4a4f77f.PostSharpInitializer.AddSdkToWorkspaceLocation;
                }
            }

            public override bool GetValue(ref object instance, Arguments index, object aspectArgs)
            {
                return ((WorkspaceWizardViewModel)instance).GetAddSdkToWorkspace();
            }

            /// <summary>
            /// Reuses the incoming args when the aspect passes them in, or builds new ones when it
            /// passes null.
            /// </summary>
            public override void SetValue(ref object instance, Arguments index, bool value, object aspectArgs)
            {
                LocationBinding<bool> previousBinding = null;
                var args = (LocationInterceptionArgsImpl<bool>)aspectArgs;
                // A non-null aspectArgs of another type makes this cast throw
                // InvalidCastException.
                if (args == null)
                {
                    args = new LocationInterceptionArgsImpl<bool>(instance, Arguments.Empty);
                    args.DeclarationIdentifier = new DeclarationIdentifier(-5429943125853077500L);
                }
                else
                {
                    previousBinding = args.TypedBinding;
                }

                // Points the args at the storing binding for the duration of the nested call.
                args.TypedBinding = AddSdkToWorkspaceBinding.singleton;
                args.TypedValue = value;
                args.LocationName = "AddSdkToWorkspace";
                try
                {
                    // The finally block puts back the previous binding even if the aspect throws,
                    // so the caller's args are left as they were; for freshly built args the
                    // binding ends as null.
                    global::PostSharp.ImplementationDetails_b4a4f77f.PostSharpInitializer.NotifySdkLocationChanged.OnSetValue(args);
                }
                finally
                {
                    args.TypedBinding = previousBinding;
                }
            }
        }

        /// <summary>
        /// Final stage: it writes straight to the field without invoking any further aspect.
        /// </summary>
        private sealed class AddSdkToWorkspaceBinding : LocationBinding<bool>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            private AddSdkToWorkspaceBinding()
            {
            }

            public static AddSdkToWorkspaceBinding singleton = new AddSdkToWorkspaceBinding();

            public override DeclarationIdentifier DeclarationIdentifier
            {
                get
                {
                    return new DeclarationIdentifier(-5429943125853077503L);
                }
            }

            public override LocationInfo LocationInfo
            {
                get
                {
                    return global::PostSharp.ImplementationDetails_b4a4f77f.PostSharpInitializer.AddSdkToWorkspaceLocation;
                }
            }

            public override bool GetValue(ref object instance, Arguments index, object aspectArgs)
            {
                return ((WorkspaceWizardViewModel)instance).GetAddSdkToWorkspace();
            }

            /// <summary>
            /// Stores the value through SetAddSdkToWorkspace; both the instance and the value come
            /// from the args assembled earlier in the chain.
            /// </summary>
            public override void SetValue(ref object instance, Arguments index, bool value, object aspectArgs)
            {
                ((WorkspaceWizardViewModel)instance).SetAddSdkToWorkspace(value);
            }
        }
    }
}
