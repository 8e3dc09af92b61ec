/*
 * Holds the text of one action entry for display, using the action code as the field's FieldId,
 * and lets a view report a tap on the entry through the ActionListItemSelected event.
 */
using System;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class ActionPresentationField : FoundationPresentationField
    {
        public string Code{ get; set; }
        public string Description { get;  set; }
        public string Engineer { get;  set; }
        public string DateTime { get; set; }

        public ActionPresentationField(string _ActionCode, string _ActionDescription, string _ActionEngineer, string _ActionDateTime)
        {
            Code = _ActionCode;
            Description = _ActionDescription;
            Engineer = _ActionEngineer;
            DateTime = _ActionDateTime;
            FieldId = _ActionCode;
        }

        public event EventHandler ActionListItemSelected;

        /// <summary>
        /// Raises the event with this field as sender and empty arguments.
        /// </summary>
        public virtual void OnActionListItemSelected()
        {
            ActionListItemSelected?.Invoke(this, new EventArgs());
        }


    }
}
