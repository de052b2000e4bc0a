using System;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using EnvDTE;

namespace Lannera.VSPlugin.Wizards.Source.Adapters
{
    public class ProjectItemAdapter : IProjectItem
    {
        #region Private fields

        readonly ProjectItem _projectItem;

        #endregion

        #region Constructor

        public ProjectItemAdapter(ProjectItem projectItem)
        {
            if (projectItem == null)
            {
                throw new ArgumentNullException("projectItem");
            }

            _projectItem = projectItem;
        }


        #endregion

        #region Implementation of IProjectItem

        public IProject ContainingProject
        {
            get
            {
                return new ProjectAdapter(_projectItem.ContainingProject);
            }
        }

        public string FullName
        {
            get
            {
                return (string)_projectItem.Properties.Item("FullPath").Value;
            }
        }

        public void Delete()
        {
            _projectItem.Delete();
        }

        #endregion

    }
}
