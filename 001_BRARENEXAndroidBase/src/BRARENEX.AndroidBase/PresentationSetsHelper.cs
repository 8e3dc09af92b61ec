/*
 * Pages a list of presentation-set tabs in a fragment pager and shows only the tabs whose set has
 * at least one field. Every position-based accessor filters the same list in the same way, so a
 * pager position maps to the n-th visible tab, not the n-th tab in the list. A refresh is first
 * pushed down to each tab's fragment and then to the pager. A single item change is routed to the
 * tab found by set name.
 */
using Android.Content;
using AndroidX.Fragment.App;
using BRARENEX.MobileBase.PresentationFields;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.AndroidBase
{
    public class PresentationSetTab
    {
        public PresentationSet PresentationSet { get; set; }
        public PresentationFieldFragment Fragment { get; set; }
        public int Icon { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Visible is computed on each read rather than stored, so a tab appears or disappears as
        /// soon as its set's field count moves between zero and non-zero.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.PresentationSet.PresentationFields.Count > 0;
            }
        }
        public string Tag { get; set; }
    }

    public class PresentationSetAdapter : FragmentStatePagerAdapter
    {
        private readonly Context m_Context;
        /// <summary>
        /// The list is held by reference, so tabs the caller adds or removes, and changes in field
        /// counts, show up on the next Count or GetItem call.
        /// </summary>
        private List<PresentationSetTab> m_Tabs;

        public PresentationSetAdapter(Context _Context, FragmentManager _FragmentManager, List<PresentationSetTab> _PresentationSetTabs) : base(_FragmentManager)
        {
            this.m_Context = _Context;
            this.m_Tabs = _PresentationSetTabs;
        }

        public override int Count => m_Tabs.Where(t => t.Visible == true).Count();

        public override Fragment GetItem(int _Position)
        {
            // The position indexes visible tabs only. For tabs A (no fields), B and C, position 0
            // returns B's fragment. ElementAt throws when the position is past the last visible
            // tab.
            return this.m_Tabs.Where(t => t.Visible == true).ElementAt(_Position).Fragment;
        }
        public List<FoundationPresentationField> GetFields(int _Position)
        {
            return this.m_Tabs.Where(t => t.Visible == true).ElementAt(_Position).PresentationSet.PresentationFields;
        }


        public override int GetItemPosition(Java.Lang.Object _Item)
        {
            // Returning PositionNone makes the pager treat every existing page as changed on each
            // refresh, so pages are rebuilt when tabs become visible or hidden.
            return PositionNone;
        }

        public int GetIcon(int _Position)
        {
            return this.m_Tabs.Where(t => t.Visible == true).ElementAt(_Position).Icon;
        }
        public string GetLabel(int _Position)
        {
            return this.m_Tabs.Where(t => t.Visible == true).ElementAt(_Position).Label;
        }

        public string GetText(int _Position)
        {
            return this.m_Tabs.Where(t => t.Visible == true).ElementAt(_Position).PresentationSet.Name;
        }

        public override void NotifyDataSetChanged()
        {
            // Hidden tabs are included, so every tab in the list needs a non-null Fragment.
            foreach (var tab in this.m_Tabs)
            {
                tab.Fragment.NotifyDataSetChanged();
            }
            base.NotifyDataSetChanged();
        }
        public void NotifyItemChanged(string _Name, int _Index)
        {
            // The first tab whose set has this name wins. An unknown name or a hidden tab is
            // ignored, and the index is passed to the fragment unchanged.
            var tab = m_Tabs.FirstOrDefault(t => t.PresentationSet.Name == _Name);
            if (tab != null && tab.Visible == true)
            {
                tab.Fragment.NotifyItemChanged(_Index);
            }
        }
    }
}
