/*
 * Combines a text box and a button into two-step input: the user types, then the button, Return or
 * a double-click asks an outside handler to resolve the text, and the handler answers through
 * CompleteValidation. ClickValidate toggles by state. With no value accepted it raises
 * ValidationRequested with CurrentText, and with one accepted it clears ValidatedValue so the text
 * can be edited again. ValidatedValue drives IsValid, which picks the button label:
 * ValidateButtonText, then ValidatingButtonText while waiting, then ChangeItemText once a value is
 * accepted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    /// <summary>
    /// The template must supply both named parts. OnApplyTemplate casts and uses them at once, so a
    /// template without the text box fails there with a null reference.
    /// </summary>
    [TemplatePart(Name = "PART_validateButton", Type=typeof(Button))]
    [TemplatePart(Name = "PART_textBox", Type = typeof(TextBox))]
    public class ValidatingTextBox : Control
    {
        private TextBox _txt;
        private Button _btn;

        public static readonly DependencyProperty ValidatedValueProperty = DependencyProperty.Register("ValidatedValue", typeof(object), typeof(ValidatingTextBox), new UIPropertyMetadata(null, ValidatedValueChanged));
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(ValidatingTextBox), new UIPropertyMetadata(false, IsValidChanged));
        /// <summary>
        /// Has no public setter. The constructor fills it with a command that runs ClickValidate,
        /// so it can be bound as a button command.
        /// </summary>
        public static readonly DependencyProperty ClickValidateCommandProperty = DependencyProperty.Register("ClickValidateCommand", typeof(ICommand), typeof(ValidatingTextBox));
        public static readonly DependencyProperty ValidateButtonTextProperty = DependencyProperty.Register("ValidateButtonText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty ValidatingButtonTextProperty = DependencyProperty.Register("ValidatingButtonText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty ChangeItemTextProperty = DependencyProperty.Register("ChangeItemText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty CurrentTextProperty = DependencyProperty.Register("CurrentText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty CurrentButtonTextProperty = DependencyProperty.Register("CurrentButtonText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty ValidationErrorTextProperty = DependencyProperty.Register("ValidationErrorText", typeof(String), typeof(ValidatingTextBox));
        public static readonly DependencyProperty ValueDisplayMemberProperty = DependencyProperty.Register("ValueDisplayMember", typeof(string), typeof(ValidatingTextBox));

        static ValidatingTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ValidatingTextBox),
                new FrameworkPropertyMetadata(typeof(ValidatingTextBox)));
        }

        #region ctor and OnTemplateApply

        public ValidatingTextBox()
        {
            SetValue(ClickValidateCommandProperty, new RelayCommand(param => ClickValidate()));
            // The wrapper is not a focus target; focus goes to the text box and button inside it.
            Focusable = false;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _txt = (TextBox)GetTemplateChild("PART_textBox");
            _txt.MouseDoubleClick += (sender, e) =>
                {
                    if (IsValid) ClickValidate();
                };
            _btn = (Button)GetTemplateChild("PART_validateButton");
            KeyDown += ValidatingTextBox_KeyDown;
            // IsValidChanged fires only on a change, so the label for the starting false state has
            // to be set here.
            SetButtonLabel(this, IsValid);
        }

        /// <summary>
        /// KeyDown bubbles up from the text box to this handler. Only Return pressed inside the
        /// text box is taken over, and marking it handled keeps it from outer handlers.
        /// </summary>
        void ValidatingTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (_txt.IsFocused && e.Key == Key.Return)
            {
                e.Handled = true;
                _btn.Focus();
                ClickValidate();
            }
        }

        #endregion

        #region Properties

        public object ValidatedValue
        {
            get { return GetValue(ValidatedValueProperty); }
            set { SetValue(ValidatedValueProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public ICommand ClickValidateCommand
        {
            get { return (ICommand)GetValue(ClickValidateCommandProperty); }
        }

        public string ValidateButtonText
        {
            get { return (String)GetValue(ValidateButtonTextProperty); }
            set { SetValue(ValidateButtonTextProperty, value); }
        }

        public string ValidatingButtonText
        {
            get { return (String)GetValue(ValidatingButtonTextProperty); }
            set { SetValue(ValidatingButtonTextProperty, value); }
        }

        public string ChangeItemText
        {
            get { return (String)GetValue(ChangeItemTextProperty); }
            set { SetValue(ChangeItemTextProperty, value); }
        }

        public string CurrentText
        {
            get { return (String)GetValue(CurrentTextProperty); }
            set { SetValue(CurrentTextProperty, value); }
        }

        public string CurrentButtonText
        {
            get { return (String)GetValue(CurrentButtonTextProperty); }
            set { SetValue(CurrentButtonTextProperty, value); }
        }

        public string ValidationErrorText
        {
            get { return (String)GetValue(ValidationErrorTextProperty); }
            set { SetValue(ValidationErrorTextProperty, value); }
        }
        public string ValueDisplayMember
        {
            get { return (string)GetValue(ValueDisplayMemberProperty); }
            set { SetValue(ValueDisplayMemberProperty, value); }
        }

        #endregion

        #region Validation glue

        public delegate void ValidationRequestedHandler(ValidatingTextBox txt, string inputValue);
        private event ValidationRequestedHandler _validationRequested;
        public event ValidationRequestedHandler ValidationRequested
        {
            // Handlers are added and removed under a lock on this control; StartValidation reads
            // the backing field without that lock.
            add { lock (this) { _validationRequested += value; } }
            remove { lock (this) { _validationRequested -= value; } }
        }

        /// <summary>
        /// With a value accepted, clearing ValidatedValue makes ValidatedValueChanged set IsValid
        /// to false, and that callback restores ValidateButtonText. The shown text stays as the
        /// last display text, ready for editing.
        /// </summary>
        private void ClickValidate()
        {
            if (IsValid)
            {
                ValidatedValue = null;
                if (!_txt.IsFocused)
                    _txt.Focus();
            }
            else
                StartValidation();
        }

        /// <summary>
        /// Public, so code can begin validation without a click. With no handler subscribed, the
        /// label stays at ValidatingButtonText because nothing calls CompleteValidation.
        /// </summary>
        public void StartValidation()
        {
            CurrentButtonText = ValidatingButtonText;
            if (_validationRequested != null)
                _validationRequested(this, CurrentText);
        }

        public void CompleteValidation(object validatedValue, string errorText)
        {
            // A non-null value sets IsValid and replaces CurrentText with its display text. A null
            // value clears IsValid.
            ValidatedValue = validatedValue;
            ValidationErrorText = errorText;
            // Needed even though IsValidChanged sets the label. When a failed request follows an
            // earlier failure, IsValid stays false and no callback fires, so without this call the
            // label would remain at ValidatingButtonText.
            SetButtonLabel(this, IsValid);
            // On failure, the whole text is selected for retyping. On success, focus moves from
            // the button to the next control in tab order.
            if (!IsValid)
            {
                _txt.SelectAll();
                _txt.Focus();
            }
            else
                _btn.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        #endregion

        #region Attached members

        private static void IsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var txt = (ValidatingTextBox)d;
            SetButtonLabel(txt, (bool)e.NewValue);
        }

        private static void SetButtonLabel(ValidatingTextBox txt, bool isValid)
        {
            if (isValid)
                txt.CurrentButtonText = txt.ChangeItemText;
            else
                txt.CurrentButtonText = txt.ValidateButtonText;
        }

        private static void ValidatedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var txt = (ValidatingTextBox)d;
            // Dependency property callbacks fire only on change, so assigning the same accepted
            // object again does not refresh CurrentText.
            if (e.NewValue == null)
            {
                txt.IsValid = false;
            }
            else
            {
                // ValueDisplayMember must name a public instance property of the value's runtime
                // type, otherwise GetProperty returns null and the read throws. A property holding
                // null shows as an empty string. For example, with ValueDisplayMember "Code" and a
                // value whose Code is 42, the text becomes "42".
                txt.IsValid = true;
                // The text shows the accepted value's ValueDisplayMember property, or its ToString()
                // when none is named, overwriting what was typed.
                txt.CurrentText = txt.ValueDisplayMember == null ? e.NewValue.ToString()
                    : Convert.ToString(e.NewValue.GetType().GetProperty(txt.ValueDisplayMember).GetValue(e.NewValue, null));
            }
        }

        #endregion
    }
}
