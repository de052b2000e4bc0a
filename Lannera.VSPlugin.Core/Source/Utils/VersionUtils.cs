/*
 * Reads version strings from files in Constants.WorkingDirectory: the package version from the
 * Identity element of extension.vsixmanifest, and the Tern version from Tern/tern.version. Each
 * value is cached in a static field after the first read that gives a non-empty result.
 */
using System;
using System.IO;
using System.Xml;

namespace Lannera.VSPlugin.Core.Source.Utils
{
    public static class VersionUtils
    {
        /// <summary>
        /// Both caches start null. A null or empty value counts as not cached, so the file is read
        /// again on the next call.
        /// </summary>
        private static string _packageVersion;
        private static string _ternVersion;

        public static string GetPackageVersion()
        {
            if (!_packageVersion.IsNullOrEmpty())
            {
                return _packageVersion;
            }
            XmlDocument doc = new XmlDocument();
            // Load throws when the manifest is missing or is not well-formed XML; this method does
            // not catch that.
            doc.Load(Path.Combine(Constants.WorkingDirectory, "extension.vsixmanifest"));
            if (doc.DocumentElement == null)
            {
                return null;
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("vsx", "http://schemas.microsoft.com/developer/vsx-schema/2011");
            // The query needs the namespace prefix because the manifest elements live in the vsx
            // schema namespace, and an unprefixed path would not match them.
            XmlNode identityNode = doc.DocumentElement.SelectSingleNode("/vsx:PackageManifest/vsx:Metadata/vsx:Identity", nsmgr);
            if (identityNode == null || identityNode.Attributes == null)
            {
                return null;
            }
            return _packageVersion = identityNode.Attributes["Version"].Value;
        }

        public static string GetTernVersion()
        {
            if (!_ternVersion.IsNullOrEmpty())
            {
                return _ternVersion;
            }
            try
            {
                // Any read failure leaves the field null, so the method returns null and tries the
                // file again on the next call.
                _ternVersion = File.ReadAllText(Path.Combine(Constants.WorkingDirectory, "Tern", "tern.version"));
            }
            catch
            {

            }
            return _ternVersion;
        }
    }
}
