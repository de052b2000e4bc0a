namespace Lannera.VSPlugin.Core.Source.Services.Ext.DTO {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/developer/msbuild/2003")]
    public partial class ItemGroup {
        
        private ItemGroupExcludeFromPackageFolders[] excludeFromPackageFoldersField;
        
        private ItemGroup_CustomFiles[] _customFilesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExcludeFromPackageFolders")]
        public ItemGroupExcludeFromPackageFolders[] ExcludeFromPackageFolders {
            get {
                return this.excludeFromPackageFoldersField;
            }
            set {
                this.excludeFromPackageFoldersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("_CustomFiles")]
        public ItemGroup_CustomFiles[] _CustomFiles {
            get {
                return this._customFilesField;
            }
            set {
                this._customFilesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/developer/msbuild/2003")]
    public partial class ProjectTarget {
        
        private ItemGroup[] itemGroupField;
        
        private ProjectTargetExec[] execField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemGroup")]
        public ItemGroup[] ItemGroup {
            get {
                return this.itemGroupField;
            }
            set {
                this.itemGroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Exec")]
        public ProjectTargetExec[] Exec {
            get {
                return this.execField;
            }
            set {
                this.execField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
