/*
 * Text box whose IsValidated passes when no Validator is set and otherwise asks the validator
 * about the current text.
 */
namespace brilaLio
{
    class TextBoxWithValidator : HoverSelectionTextBox
    {
        public IValidator Validator
        {
            get;
            set;
        }

        public bool IsValidated
        {
            get { return (Validator == null || Validator.IsValid(Text)); }
        }
    }
}
