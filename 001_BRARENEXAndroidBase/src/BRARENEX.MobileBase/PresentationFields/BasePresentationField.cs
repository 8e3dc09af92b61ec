/*
 * Base for fields whose value the user edits. It keeps the current value and the value it
 * replaced, a separate display text, label and state flags, and derives HasError from
 * ErrorMessage. Assigning Value raises no event: ClearValue, subclasses or callers raise
 * ValueChanged through OnValueChanged, and the other On... methods raise the checkbox, highlight,
 * long-press, barcode and RFID events. DisplayValue is not derived from Value, so both must be set
 * together.
 */
using System;

namespace BRARENEX.MobileBase.PresentationFields
{
    /// <summary>
    /// Base of the presentation fields that hold a value the user edits (text, list, selectable entity):
    /// label, value and its display, state (enabled, read only, mandatory, error, pin, check, highlight) and the field events.
    /// </summary>
    public abstract class BasePresentationField : FoundationPresentationField
    {
        #region Fields

        /// <summary>
        /// Private, so only the Value setter writes it, which keeps PreviousValue in step with each
        /// assignment.
        /// </summary>
        private object m_Value;

        #endregion

        #region Properties

        public string Label { get; set; } = string.Empty;
        public string GroupLabel { get; set; }

        /// <summary>
        /// The value of the field. Setting it keeps the value it replaces in <see cref="PreviousValue"/>.
        /// </summary>
        public virtual object Value
        {
            get => m_Value;
            set
            {
                // PreviousValue is captured before the assignment. Setting 1 and then 2 leaves it
                // at 1; setting 2 again leaves it at 2, equal to Value.
                PreviousValue = m_Value;
                m_Value = value;
            }
        }

        public object PreviousValue { get; set; }
        /// <summary>
        /// Not derived from Value, and the Value setter leaves PreviousDisplayValue untouched, so a
        /// caller or subclass must keep both in step.
        /// </summary>
        public virtual string DisplayValue { get; set; } = string.Empty;
        public virtual string PreviousDisplayValue { get; set; }

        public bool Enabled { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool IsMandatory { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
        /// <summary>
        /// A null or an empty ErrorMessage both mean no error; setting the message to empty clears
        /// the error.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);
        public bool IsPinnable { get; set; }
        public bool IsPinned { get; set; }
        public bool IsCheckable { get; set; }
        public bool Checked { get; set; }
        public bool IsHighlighted { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the value of the field.
        /// </summary>
        /// <param name="_InvokeValueChanged">Whether ValueChanged is raised.</param>
        public virtual void ClearValue(bool _InvokeValueChanged = true)
        {
            // An already empty field (null value and empty display text) skips the reset and
            // raises no ValueChanged.
            if (Value != null || !string.IsNullOrEmpty(DisplayValue))
            {
                // Goes through the setter, so PreviousValue receives the old value. For example,
                // Value "A", DisplayValue "A" and error "Required" end as Value null,
                // PreviousValue "A", DisplayValue empty, one ValueChanged and no error.
                Value = null;
                DisplayValue = string.Empty;

                if (_InvokeValueChanged)
                {
                    OnValueChanged();
                }
            }

            // The error is cleared even when the value was already empty and nothing else changed.
            if (HasError)
            {
                ErrorMessage = string.Empty;
            }
        }

        /// <summary>
        /// Clears the pin of the field.
        /// </summary>
        public virtual void ClearPin()
        {
            // Only the pin state is reset; IsPinnable is left as it was.
            IsPinned = false;
        }

        #endregion

        #region Events And Handlers

        public event EventHandler ValueChanged;
        public event EventHandler CheckboxChanged;
        public event EventHandler HighlightChanged;
        public event EventHandler LongPressPerformed;
        public event PresentationFieldEventHandler BarcodeCaptureSelected;
        public event BarcodeCapturedEventHandler BarcodeCaptured;
        public event PresentationFieldEventHandler RfidCaptureSelected;
        public event PresentationFieldEventHandler RfidLocateSelected;

        /// <summary>
        /// Each On... method raises its event only when a handler is attached; with no handler it
        /// does nothing.
        /// </summary>
        public virtual void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnCheckBoxChanged()
        {
            CheckboxChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnHighlightChanged()
        {
            HighlightChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnLongPressPerformed()
        {
            LongPressPerformed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The caller's position is passed unchanged into the event args, together with this field.
        /// </summary>
        public virtual void OnBarcodeCaptureSelected(int _Position)
        {
            BarcodeCaptureSelected?.Invoke(this, new PresentationFieldEventArgs(this, _Position));
        }

        public virtual void OnBarcodeCaptured(string _Barcode, int _Position)
        {
            BarcodeCaptured?.Invoke(this, new BarcodeCapturedEventArgs(_Barcode, this, _Position));
        }

        public virtual void OnRfidCaptureSelected(int _Position)
        {
            RfidCaptureSelected?.Invoke(this, new PresentationFieldEventArgs(this, _Position));
        }

        public virtual void OnRfidLocateSelected(int _Position)
        {
            RfidLocateSelected?.Invoke(this, new PresentationFieldEventArgs(this, _Position));
        }

        #endregion
    }
}
