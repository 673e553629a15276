using System;
using System.Windows;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server.AD;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    /// <summary>
    /// A ValidatingTextBox that resolves the DOMAIN\NAME typed into it to a directory object of
    /// ObjectClass through the Repository; the object found becomes ValidatedValue, and an object
    /// not found leaves the reason in ValidationErrorText.
    /// </summary>
    public class DomainObjectSelector : ValidatingTextBox
    {
        public static readonly DependencyProperty RepositoryProperty = DependencyProperty.Register("Repository", typeof(IRepository), typeof(DomainObjectSelector));
        public static readonly DependencyProperty ObjectClassProperty = DependencyProperty.Register("ObjectClass", typeof(DomainObjectClass), typeof(DomainObjectSelector), new UIPropertyMetadata(DomainObjectClass.group));

        public DomainObjectSelector()
        {
            ValidationRequested += OnValidationRequested;
        }

        public IRepository Repository
        {
            get { return (IRepository)GetValue(RepositoryProperty); }
            set { SetValue(RepositoryProperty, value); }
        }

        public DomainObjectClass ObjectClass
        {
            get { return (DomainObjectClass)GetValue(ObjectClassProperty); }
            set { SetValue(ObjectClassProperty, value); }
        }

        void OnValidationRequested(ValidatingTextBox txt, string inputValue)
        {
            try
            {
                IADObject found = Repository.GetADObject(inputValue, ObjectClass);
                CompleteValidation(found, found == null ? Strings.DomainObjectSelector_NotFound : null);
            }
            catch (Exception e)
            {
                CompleteValidation(null, e.Message);
            }
        }
    }
}
