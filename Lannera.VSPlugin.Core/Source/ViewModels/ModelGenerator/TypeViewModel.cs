namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator
{
    public class TypeViewModel : ViewModelBase
    {
        /// <summary>
        /// Namespace-qualified name, joined with a dot by TypeViewModelMapper.
        /// </summary>
        public string Name { get; set; }

        public string AssemblyQualifiedName { get; set; }
    }
}
