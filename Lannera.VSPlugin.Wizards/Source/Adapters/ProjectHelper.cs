using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace Lannera.VSPlugin.Wizards.Source.Adapters
{
    public class ProjectHelper
    {
        #region Private fields

        private readonly string _projectFilePath;

        #endregion

        #region Constructor

        public ProjectHelper([NotNull] Project project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (!File.Exists(project.FullName))
            {
                throw new InvalidOperationException(Errors.ProjectFileNotExist);
            }

            _projectFilePath = project.FullName;
        }


        #endregion

        #region Public methods

        public void AddFromDirectory([NotNull] string directoryToAdd)
        {
            if (directoryToAdd == null)
            {
                throw new ArgumentNullException("directoryToAdd");
            }

            if (!Directory.Exists(directoryToAdd))
            {
                throw new InvalidOperationException(string.Format(Errors.DirectoryNotExist, directoryToAdd));
            }

            //Fetch all file names for a give dir.
            var filesToAdd = new List<string>();
            FetchFilesFromDirectory(directoryToAdd, filesToAdd);

            if (filesToAdd.Count > 0)
            {
                WriteFilesToProjFile(filesToAdd);
            }
            else
            {
                WriteFolderToProjFile(directoryToAdd);
            }
        }

        public void SetStartPage([NotNull] string url)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }

            string projectUserFilePath = _projectFilePath + ".user";

            //Load as xml
            var projectUserDoc = new XmlDocument();
            projectUserDoc.Load(projectUserFilePath);

            if (projectUserDoc.DocumentElement == null)
            {
                return;
            }

            var manager = new XmlNamespaceManager(projectUserDoc.NameTable);
            manager.AddNamespace("msb", "http://schemas.microsoft.com/developer/msbuild/2003");

            XmlNode startPageUrlNode = projectUserDoc.DocumentElement
                .SelectSingleNode("/msb:Project//msb:WebProjectProperties/msb:StartPageUrl", manager);
            if (startPageUrlNode != null)
            {
                startPageUrlNode.InnerText = url;
            }

            XmlNode startPageNode = projectUserDoc.DocumentElement
               .SelectSingleNode("/msb:Project//msb:WebProjectProperties/msb:StartAction", manager);
            if (startPageNode != null)
            {
                startPageNode.InnerText = "SpecificPage";
            }

            projectUserDoc.Save(projectUserFilePath);
        }

        #endregion

        #region Implementation

        private static void FetchFilesFromDirectory(string directoryToAdd, List<string> filesToAdd)
        {
            filesToAdd.AddRange(Directory.GetFiles(directoryToAdd));

            foreach (string directory in Directory.GetDirectories(directoryToAdd))
            {
                FetchFilesFromDirectory(directory, filesToAdd);
            }
        }

        private void WriteFilesToProjFile(IEnumerable<string> filesToAdd)
        {
            XmlDocument projectDoc = new XmlDocument();
            projectDoc.Load(_projectFilePath);

            var manager = new XmlNamespaceManager(projectDoc.NameTable);
            manager.AddNamespace("msb", "http://schemas.microsoft.com/developer/msbuild/2003");

            string projectFolder = Path.GetDirectoryName(_projectFilePath) + "\\";
            if (projectDoc.DocumentElement != null)
            {
                XmlNode itemGroupNode = projectDoc.DocumentElement
                    .SelectSingleNode("/msb:Project/msb:ItemGroup[msb:Content][last()]", manager);
                if (itemGroupNode == null)
                {
                    itemGroupNode = projectDoc.CreateNode(XmlNodeType.Element, "ItemGroup",
                        "http://schemas.microsoft.com/developer/msbuild/2003");

                    XmlNode projectNode = projectDoc.DocumentElement
                        .SelectSingleNode("/msb:Project", manager);
                    if (projectNode != null)
                    {
                        projectNode.AppendChild(itemGroupNode);
                    }
                }

                foreach (string item in filesToAdd)
                {
                    XmlNode contentNode = projectDoc.CreateNode(XmlNodeType.Element, "Content", "http://schemas.microsoft.com/developer/msbuild/2003");
                    XmlAttribute attribute = projectDoc.CreateAttribute("Include");
                    attribute.Value = item.Replace(projectFolder, string.Empty);
                    if (contentNode.Attributes != null)
                    {
                        contentNode.Attributes.Append(attribute);
                    }

                    itemGroupNode.AppendChild(contentNode);
                }
            }

            projectDoc.Save(_projectFilePath);
        }

        private void WriteFolderToProjFile(string folderToAdd)
        {
            XmlDocument projectDoc = new XmlDocument();
            projectDoc.Load(_projectFilePath);

            var manager = new XmlNamespaceManager(projectDoc.NameTable);
            manager.AddNamespace("msb", "http://schemas.microsoft.com/developer/msbuild/2003");

            if (projectDoc.DocumentElement != null)
            {
                XmlNode itemGroupNode = projectDoc.DocumentElement
                    .SelectSingleNode("/msb:Project/msb:ItemGroup[msb:Folder][last()]", manager);
                if (itemGroupNode == null)
                {
                    itemGroupNode = projectDoc.CreateNode(XmlNodeType.Element, "ItemGroup",
                        "http://schemas.microsoft.com/developer/msbuild/2003");

                    XmlNode projectNode = projectDoc.DocumentElement
                        .SelectSingleNode("/msb:Project", manager);
                    if (projectNode != null)
                    {
                        projectNode.AppendChild(itemGroupNode);
                    }
                }

                XmlNode folderNode = projectDoc.CreateNode(XmlNodeType.Element, "Folder",
                        "http://schemas.microsoft.com/developer/msbuild/2003");
                XmlAttribute attribute = projectDoc.CreateAttribute("Include");
                attribute.Value = folderToAdd.Replace(Path.GetDirectoryName(_projectFilePath) + "\\", string.Empty);
                if (folderNode.Attributes != null)
                {
                    folderNode.Attributes.Append(attribute);
                }

                itemGroupNode.AppendChild(folderNode);
            }

            projectDoc.Save(_projectFilePath);
        }

        #endregion

    }
}
