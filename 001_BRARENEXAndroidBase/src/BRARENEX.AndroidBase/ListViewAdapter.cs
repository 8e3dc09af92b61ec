/*
 * Wraps an ArrayAdapter so every view it returns carries an accessibility description built from
 * one context string. The closed spinner's view gets one identifier and each drop-down row
 * another, and both are the same for every position.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace BRARENEX.AndroidBase
{
    /// <summary>
    /// Adapter of the spinner of a list field: the item texts, with the field's accessibility names.
    /// </summary>
    public class ListViewAdapter<T> : ArrayAdapter<T>
    {
        private readonly string m_AccessibilityContext;

        public ListViewAdapter(Context _Context, int _Resource, IList<T> _Items, string _AccessibilityContext) : base(_Context, _Resource, _Items)
        {
            m_AccessibilityContext = _AccessibilityContext;
        }

        /// <summary>
        /// base.GetView may return a recycled view, so the description is set again on every call
        /// rather than once.
        /// </summary>
        public override View GetView(int _Position, View _ConvertView, ViewGroup _Parent)
        {
            View l_View = base.GetView(_Position, _ConvertView, _Parent);
            l_View.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ListField.SpinnerValue(m_AccessibilityContext);
            return l_View;
        }

        /// <summary>
        /// Every drop-down row gets the same description, because _Position plays no part in it.
        /// </summary>
        public override View GetDropDownView(int _Position, View _ConvertView, ViewGroup _Parent)
        {
            View l_View = base.GetDropDownView(_Position, _ConvertView, _Parent);
            l_View.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ListField.SpinnerList(m_AccessibilityContext);
            return l_View;
        }
    }
}
