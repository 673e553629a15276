/*
 * Defines a lookless WPF content control that frames a rule editor. It exposes a type label, save
 * and delete commands, a delete flag and modification text as dependency properties, so a template
 * and hosting views can bind to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MellaLio.Enterprise.ManagerApp.View
{
    public class RuleBaseControl : ContentControl
    {
        public static readonly DependencyProperty RuleFriendlyTypeProperty = 
            DependencyProperty.Register("RuleFriendlyType", typeof(string), typeof(RuleBaseControl));
        public static readonly DependencyProperty SaveCommandProperty = 
            DependencyProperty.Register("SaveCommand", typeof(ICommand), typeof(RuleBaseControl));
        public static readonly DependencyProperty DeleteCommandProperty = 
            DependencyProperty.Register("DeleteCommand", typeof(ICommand), typeof(RuleBaseControl));
        /// <summary>
        /// Registered without metadata, so CanDelete defaults to false until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty CanDeleteProperty = 
            DependencyProperty.Register("CanDelete", typeof(bool), typeof(RuleBaseControl));
        public static readonly DependencyProperty ModificationInfoProperty = 
            DependencyProperty.Register("ModificationInfo", typeof(string), typeof(RuleBaseControl));

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up a style keyed by RuleBaseControl instead of
        /// inheriting ContentControl's, so the visual template is supplied by that style.
        /// </summary>
        static RuleBaseControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(RuleBaseControl),
                new FrameworkPropertyMetadata(typeof(RuleBaseControl)));
        }

        /// <summary>
        /// These CLR wrappers only call GetValue and SetValue. Bindings, styles and templates set
        /// values through the property system and bypass these setters, so logic added to a setter
        /// would not always run.
        /// </summary>
        public string RuleFriendlyType
        {
            get { return (string)GetValue(RuleFriendlyTypeProperty); }
            set { SetValue(RuleFriendlyTypeProperty, value); }
        }

        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }

        public bool CanDelete
        {
            get { return (bool)GetValue(CanDeleteProperty); }
            set { SetValue(CanDeleteProperty, value); }
        }

        public string ModificationInfo
        {
            get { return (string)GetValue(ModificationInfoProperty); }
            set { SetValue(ModificationInfoProperty, value); }
        }

    }

}
