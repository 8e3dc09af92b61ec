/*
 * Holds a plain form field's raw Value beside its DisplayValue text. The date and time setters
 * build or parse a DateTime, store it in Value and then call UpdateDateTimeValue, which formats
 * DisplayValue, clears any error and raises the change event. The year/month/day and hour/minute
 * setters each keep the other half of any existing DateTime. SimpleFieldEventArgs pairs a field
 * with its position.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using MobileBase;
using BRARENEX.MobileBase.RFID;
using System;
using System.Globalization;
using static Android.Graphics.Bitmap;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class SimplePresentationField : BasePresentationField
    {
        /// <summary>
        /// These display patterns follow the current culture; for example, 14:30 shows as "02:30
        /// PM" under an English culture.
        /// </summary>
        public const string c_DateFormat = "d MMM yyyy";
        public const string c_DateTimeFormat = "d MMM yyyy hh:mm tt";
        public const string c_TimeFormat = "hh:mm tt";

        /// <summary>
        /// These parse patterns use the invariant culture: eight digits for a date, and fourteen
        /// digits with a 24-hour clock for a date-time.
        /// </summary>
        private const string c_ParseDateFormat = "yyyyMMdd";
        private const string c_ParseDateTimeFormat = "yyyyMMddHHmmss";

        public bool IsOpen { get; set; }
        public int Lines { get; set; } = 1;
        public int LineScaleHeight { get; set; } = 100;
        public int Position { get; set; }
        public int SelectedPosition { get; set; } = -1;
        public string[] SuggestedValues { get; set; }
        public int CurrencyPrecision { get; set; }
        public int DecimalPrecision { get; set; }
        public string PresetTypeName { get; set; }
        public ShowBarcode ShowBarcode { get; set; } = ShowBarcode.OnFocus;

        /// <summary>
        /// Starts with empty strings, unpinned and optional state, and precisions of 2 for currency
        /// and 3 for decimals.
        /// </summary>
        public SimplePresentationField() : base()
        {
            FieldType = string.Empty;
            FieldId = string.Empty;

            IsPinned = false;
            IsMandatory = false;

            Label = string.Empty;
            DisplayValue = string.Empty;

            IsPinnable = false;

            CurrencyPrecision = 2;
            DecimalPrecision = 3;
        }

        public SimplePresentationField(string _DisplayValue, object _Value = null) : this()
        {
            DisplayValue = _DisplayValue;
            Value = _Value;
        }

        /// <summary>
        /// The change event fires only when the text really differs.
        /// </summary>
        public void UpdateDisplayValue(string _DisplayValue)
        {
            if (DisplayValue != _DisplayValue)
            {
                DisplayValue = _DisplayValue;

                OnValueChanged();
            }
        }

        /// <summary>
        /// When _IsAscii is true, Value holds the hex form of the text while DisplayValue keeps the
        /// text as given. A change in either one raises the event.
        /// </summary>
        public void UpdateRfidValue(string _DisplayValue, bool _IsAscii = false)
        {
            string tagIdHex = _IsAscii ? _DisplayValue.ToHex() : _DisplayValue;

            if (DisplayValue != _DisplayValue || Value?.ToString() != tagIdHex)
            {
                Value = tagIdHex;
                DisplayValue = _DisplayValue;

                OnValueChanged();
            }
        }

        /// <summary>
        /// Precondition: Value must already be a DateTime, or the cast throws.
        /// </summary>
        private void UpdateDateTimeValue(string _Format)
        {
            DisplayValue = ((DateTime)Value).ToString(_Format);

            if (HasError)
            {
                ErrorMessage = string.Empty;
            }

            OnValueChanged();
        }

        public virtual void SetDateValue(string _DateValue)
        {
            // ParseExact throws FormatException if the text is not exactly eight digits in
            // year-month-day order.
            Value = DateTime.ParseExact(_DateValue, c_ParseDateFormat, CultureInfo.InvariantCulture);

            UpdateDateTimeValue(c_DateFormat);
        }

        public virtual void SetDateValue(DateTime _DateTime)
        {
            Value = _DateTime;

            UpdateDateTimeValue(c_DateFormat);
        }

        public virtual void SetDateTimeValue(string _DateTimeValue)
        {
            // Tries the fourteen-digit pattern first, then a general current-culture parse. If
            // both fail, it returns without changing Value or raising an event.
            if (!DateTime.TryParseExact(_DateTimeValue, c_ParseDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime)
                && !DateTime.TryParse(_DateTimeValue, out dateTime))
            {
                return;
            }

            Value = dateTime;

            UpdateDateTimeValue(c_DateTimeFormat);
        }

        public virtual void SetDateValue(int _Year, int _Month, int _Day)
        {
            // Keeps the hour and minute of an existing DateTime, or uses midnight if there is
            // none. Seconds always reset to 0.
            DateTime basedOn = Value is DateTime d ? d : new DateTime();
            Value = new DateTime(_Year, _Month, _Day, basedOn.Hour, basedOn.Minute, 0);

            UpdateDateTimeValue(c_DateFormat);
        }

        public virtual void SetTimeValue(int _Hour, int _Minute)
        {
            // With no existing DateTime, the date becomes the DateTime default, 1 January of year
            // 1. Date-time fields show date and time, while any other field type shows time only.
            DateTime basedOn = Value is DateTime d ? d : new DateTime();
            Value = new DateTime(basedOn.Year, basedOn.Month, basedOn.Day, _Hour, _Minute, 0);

            if (FieldType.Equals(m_FieldType_DateTime))
            {
                UpdateDateTimeValue(c_DateTimeFormat);
            }
            else
            {
                UpdateDateTimeValue(c_TimeFormat);
            }
        }
    }

    /// <summary>
    /// Pairs a simple field with its position, both read-only after construction.
    /// </summary>
    public class SimpleFieldEventArgs
    {
        public SimpleFieldEventArgs(SimplePresentationField _Field, int _Position)
        {
            Field = _Field;
            Position = _Position;
        }

        public SimplePresentationField Field { get; }
        public int Position { get; }
    }
}
