using System;
using Lannera.VSPlugin.Core;
using Lannera.VSPlugin.Core.Resources;
using EnvDTE;
using EnvDTE80;
using PostSharp.Aspects;
using Lannera.VSPlugin.Wizards.Source.Adapters;

namespace Lannera.VSPlugin.Wizards.Source.Aspects
{
    [Serializable]
    public class CheckExtensionEnabled : OnMethodBoundaryAspect
    {
        public override void RuntimeInitialize(System.Reflection.MethodBase method)
        {
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            if (args.Arguments.Count == 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            var dte2 = args.Arguments[0] as DTE2;

            bool isLanneraProject = false;

            var projects = dte2.ActiveSolutionProjects as Array;
            if (projects != null && projects.Length > 0)
            {
                var activeProject = projects.GetValue(0) as Project;

                var project = new ProjectAdapter(activeProject);

                if (project.IsLanneraNature)
                {
                    isLanneraProject = true;
                }
            }


            if (!isLanneraProject)
            {
                throw new ApplicationException(Errors.LanneraPluginProjDisbaled);
            }
        }
    }
}
