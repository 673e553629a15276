/*
 * Backs the editor for a rule that lists specific computers by hand. The user picks a domain and
 * search text, FindCommand asks the repository for matching directory computers and puts them in
 * FoundComputers, and the add and remove commands move the selected entry into or out of the
 * rule's own Computers collection. Every edit goes straight into the rule object held by the base
 * class and then raises a change notice for Computers, so bound lists read it again. Domains and
 * SearchDomain are fetched from the repository on first read and then kept in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MellaLio.Server.AD;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class SpecificComputersRuleViewModel : AbstractRuleViewModel
    {
        /// <summary>
        /// Cache for Domains; null until the first read.
        /// </summary>
        List<string> _domains;
        /// <summary>
        /// Null means not yet read, so the getter fills it with the repository's default domain.
        /// </summary>
        string _searchDomain;
        string _searchText;
        /// <summary>
        /// Results of the last search; null until FindComputers first runs.
        /// </summary>
        List<ADComputer> _foundComputers;
        /// <summary>
        /// Selection in the search results; AddComputerCommand adds this computer.
        /// </summary>
        ADComputer _selectedFoundComputer;
        /// <summary>
        /// Selection in the rule's own list; RemoveComputerCommand removes this computer.
        /// </summary>
        ADComputer _selectedComputer;

        /// <summary>
        /// Each command is built on first read and then reused, so every binding gets the same
        /// instance.
        /// </summary>
        ICommand _findCommand;
        ICommand _addComputerCommand;
        ICommand _removeComputerCommand;

        public SpecificComputersRuleViewModel(IRule rule, DataAccess.IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm) : base(rule, repo, mwvm, avm) { }

        /// <summary>
        /// Static, so the rule type this view model edits can be read without creating an instance.
        /// </summary>
        public static Type RuleType { get { return typeof(SpecificComputersRule); } }

        // Overridden:
        public override string RuleFriendlyType { get { return "Specific computers"; } }

        // Private accessor to view the rule as a concrete type
        private SpecificComputersRule Rule { get { return _rule as SpecificComputersRule; } }

        // Public View properties:

        /// <summary>
        /// The rule's computers; a fresh list on each read, so a view sees every add and remove.
        /// </summary>
        public List<ADComputer> Computers
        {
            get { return Rule.Computers.ToList(); }
        }

        /// <summary>
        /// The domains to search in, read from the server once.
        /// </summary>
        public List<string> Domains
        {
            get
            {
                // If GetDomains returns null, the field stays null and the next read asks the
                // repository again.
                if (_domains == null)
                    _domains = _repo.GetDomains();
                return _domains;
            }
        }

        /// <summary>
        /// The domain searched in; the server's default domain until another is chosen.
        /// </summary>
        public string SearchDomain
        {
            get
            {
                // FindComputers reads this property, so the first search uses the default domain
                // even if no domain was ever chosen.
                if (_searchDomain == null)
                    _searchDomain = _repo.GetDefaultDomain();
                return _searchDomain;
            }
            set
            {
                // Setting the same value again raises no change notice.
                if (value == _searchDomain) return;
                _searchDomain = value;
                OnPropertyChanged("SearchDomain");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (value == _searchText) return;
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public List<ADComputer> FoundComputers
        {
            get { return _foundComputers; }
            // Private, so only FindComputers replaces the results. Unlike the other setters it has
            // no equality check, so every search raises a notice even if the same list comes back.
            private set
            {
                _foundComputers = value;
                OnPropertyChanged("FoundComputers");
            }
        }

        public ADComputer SelectedFoundComputer
        {
            get { return _selectedFoundComputer; }
            set
            {
                if (value == _selectedFoundComputer) return;
                _selectedFoundComputer = value;
                OnPropertyChanged("SelectedFoundComputer");
            }
        }

        public ADComputer SelectedComputer
        {
            get { return _selectedComputer; }
            set
            {
                if (value == _selectedComputer) return;
                _selectedComputer = value;
                OnPropertyChanged("SelectedComputer");
            }
        }

        public ICommand FindCommand
        {
            get
            {
                if (_findCommand == null)
                    _findCommand = new RelayCommand(param => FindComputers());
                return _findCommand;
            }
        }

        public ICommand AddComputerCommand
        {
            get
            {
                // The add command is enabled only while a search result is selected.
                if (_addComputerCommand == null)
                    _addComputerCommand = new RelayCommand(param => AddComputer(SelectedFoundComputer), param => SelectedFoundComputer != null);
                return _addComputerCommand;
            }
        }

        public ICommand RemoveComputerCommand
        {
            get
            {
                // Removal likewise needs a computer selected in the rule's list.
                if (_removeComputerCommand == null)
                    _removeComputerCommand = new RelayCommand(param => RemoveComputer(SelectedComputer), param => SelectedComputer != null);
                return _removeComputerCommand;
            }
        }

        public void FindComputers()
        {
            // Replaces the whole result list; a SearchText never set is passed on as null.
            FoundComputers = _repo.FindComputers(SearchDomain, SearchText);
        }

        /// <summary>
        /// A computer already in the rule is not added twice.
        /// </summary>
        public void AddComputer(ADComputer computer)
        {
            // Returning early also skips the change notice, so a duplicate add leaves the view
            // untouched.
            if (Rule.Computers.Contains(computer)) return;
            Rule.Computers.Add(computer);
            OnPropertyChanged("Computers");
        }

        public void RemoveComputer(ADComputer computer)
        {
            // Removing a computer that is not in the rule changes nothing but still raises the
            // notice for Computers.
            Rule.Computers.Remove(computer);
            OnPropertyChanged("Computers");
        }

    }
}
