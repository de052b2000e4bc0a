/*
 * Backs a wizard that picks a class from the solution and lists its public members. The
 * constructor loads every solution type, maps each to a TypeViewModel, hides anonymous and Web API
 * setup types, and sorts the rest by display name. Setting SelectedType to an assembly-qualified
 * name rebuilds Members from that type's public members. The OK command is enabled only while
 * validation passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Resources;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using System.Linq;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Infrastructure.Mapping;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels.BaseWizard;

namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator
{
    public class ModelGeneratorViewModel : WizardBaseViewModel
    {
        private readonly IMapper<MemberDto, MemberViewModel> _memberViewModelMapper;
        private string _selectedType;
        private List<TypeDto> _types;


        public ModelGeneratorViewModel(IMapper<MemberDto, MemberViewModel> memberViewModelMapper, IMapper<TypeDto, TypeViewModel> typeViewModelMapper, ISolution solution)
        {
            if (memberViewModelMapper == null)
            {
                throw new ArgumentNullException(nameof(memberViewModelMapper));
            }

            if (typeViewModelMapper == null)
            {
                throw new ArgumentNullException(nameof(typeViewModelMapper));
            }

            if (solution == null)
            {
                throw new ArgumentNullException(nameof(solution));
            }

            _memberViewModelMapper = memberViewModelMapper;
            OkCommand = new RelayCommand(Execute, OkEnabled);

            // Each name of the DataTypeJs enum becomes one choice for a member's script type.
            TypesJs = new ObservableCollection<string>(Enum.GetNames(typeof(DataTypeJs)));
            Members = new ObservableCollection<MemberViewModel>();
            // The raw TypeDto list is kept because SelectedType looks up members on it.
            // AvailableTypes holds only the mapped display rows.
            _types = solution.Types.ToList();
            // Matching is by substring on the full display name, so a name such as
            // "Shop.WebApiConfigHelper" is hidden as well.
            AvailableTypes = new ObservableCollection<TypeViewModel>(_types.Select(typeViewModelMapper.Map).Where(t => !t.Name.Contains("AnonymousType") && !t.Name.Contains("WebApiConfig") && !t.Name.Contains("WebApiApplication")).OrderBy(t => t.Name));
        }


        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// Available types supported by Ext.Js MVVM framework
        /// </summary>
        public ObservableCollection<string> TypesJs { get; private set; }

        public ObservableCollection<MemberViewModel> Members { get; private set; }

        public ObservableCollection<TypeViewModel> AvailableTypes { get; private set; }


        [Required(ErrorMessageResourceType = typeof(Errors), ErrorMessageResourceName = "SelectSourceClass")]
        [NotifyPropertyChanged]
        public string SelectedType
        {
            get { return _selectedType; }

            set
            {
                _selectedType = value;
                Members.Clear();

                // Single throws unless exactly one type has this assembly-qualified name, so the
                // value should come from AvailableTypes. When it throws, the field is already set
                // and Members is already empty.
                var type = _types.Single(t => t.AssemblyQualifiedName == _selectedType);
                Members.AddRange(type.PublicMembers.Select(_memberViewModelMapper.Map));
            }
        }

        private bool OkEnabled(object obj)
        {
            return IsValid();
        }

        private void Execute(object obj)
        {
            // no-op
        }
    }
}
