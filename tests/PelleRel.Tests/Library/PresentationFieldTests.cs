/*
 * Exercises presentation fields directly, without a screen: a list field's choices and change
 * events, a simple field's date and time formatting, and the adapter that turns presentation sets
 * into tabs.
 */
using System;
using System.Collections.Generic;
using BRARENEX.AndroidBase;
using BRARENEX.MobileBase.PresentationFields;
using Xunit;

namespace PelleRel.Tests.Library
{
    /// <summary>
    /// Rules of the presentation fields the edit screens rest on: list choices, date and time values, and which tabs a screen shows.
    /// </summary>
    public class PresentationFieldTests
    {
        [Fact]
        public void ListField_OnlyTakesItsOwnItems()
        {
            var field = new ListPresentationField<string>(new[] { "Low", "High" }, "Low") { DefaultValue = "Low" };
            int changes = 0;
            field.ValueChanged += (s, e) => changes++;

            field.SelectItem("High");
            Assert.Equal("High", field.DisplayValue);

            // Urgent is not one of the items, so selecting it raises no ValueChanged: the one
            // counted change comes from High, and ItemValue reads the default Low.
            field.SelectItem("Urgent");
            Assert.Equal("Low", field.ItemValue);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void ListField_WithoutValueShowsNone()
        {
            var field = new ListPresentationField<string>(new[] { "Low" }, null);

            Assert.Equal(ListPresentationField.c_NullDisplayValue, field.DisplayValue);
        }

        [Theory]
        [InlineData(FoundationPresentationField.m_FieldType_Date, "31 Jan 2024")]
        [InlineData(FoundationPresentationField.m_FieldType_DateTime, "31 Jan 2024 02:05 PM")]
        [InlineData(FoundationPresentationField.m_FieldType_Time, "02:05 PM")]
        public void SimpleField_ShowsDatesAndTimesInItsFormat(string fieldType, string expected)
        {
            // An error message is set, yet HasError must stay false once a value has been entered.
            var field = new SimplePresentationField { FieldType = fieldType, ErrorMessage = "Required" };
            int changes = 0;
            field.ValueChanged += (s, e) => changes++;

            field.SetDateValue("20240131");
            // SetDateValue takes a yyyyMMdd string; 14:05 is added for the date-time and time
            // types and shows as 02:05 PM, while a date-only field keeps midnight.
            if (fieldType != FoundationPresentationField.m_FieldType_Date) field.SetTimeValue(14, 5);

            // Compared ignoring case so the AM/PM marker may come in either case.
            Assert.Equal(expected, field.DisplayValue, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(new DateTime(2024, 1, 31, fieldType == FoundationPresentationField.m_FieldType_Date ? 0 : 14, fieldType == FoundationPresentationField.m_FieldType_Date ? 0 : 5, 0), field.Value);
            Assert.False(field.HasError);
            Assert.True(changes >= 1);
        }

        [Fact]
        public void PresentationSetAdapter_ShowsOnlyTabsWithFields()
        {
            var activity = new AndroidX.AppCompat.App.AppCompatActivity();
            var tabs = new List<PresentationSetTab>
            {
                new PresentationSetTab { PresentationSet = new PresentationSet("Details", true, new List<FoundationPresentationField> { new SimplePresentationField("A") }), Label = "D" },
                new PresentationSetTab { PresentationSet = new PresentationSet("Notes", true), Label = "N" },
                new PresentationSetTab { PresentationSet = new PresentationSet("Actions", true, new List<FoundationPresentationField> { new SimplePresentationField("B") }), Label = "A" },
            };

            var adapter = new PresentationSetAdapter(activity, activity.SupportFragmentManager, tabs);

            // The Notes set has no fields and is dropped, so two tabs remain and index 1 is the
            // Actions tab with label A.
            Assert.Equal(2, adapter.Count);
            Assert.Equal("Actions", adapter.GetText(1));
            Assert.Equal("A", adapter.GetLabel(1));
        }
    }
}
