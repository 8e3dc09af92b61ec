/*
 * A RecyclerView adapter shows one level of TreePickerField nodes. Each row's TreePickerViewHolder
 * builds another adapter of this type for that node's children, which is how the tree nests. A
 * row's long-click listener is routed into the AddClick event.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Android.Content;

namespace BRARENEX.AndroidBase.TreePicker
{
  public class TreePickerAdapter : RecyclerView.Adapter
  {
    /// <summary>
    /// This event is raised with the field whose row passed it to OnAddItemClick.
    /// </summary>
    public event EventHandler<BRARENEX.MobileBase.TreePicker.TreePickerField> AddClick;

    private List<BRARENEX.MobileBase.TreePicker.TreePickerField> m_Fields = null;
    bool m_MultiSelect = false;

    public TreePickerAdapter(List<BRARENEX.MobileBase.TreePicker.TreePickerField> _Fields)
    {
      m_Fields = _Fields;
    }

    /// <summary>
    /// A null field list counts as an empty level with no rows.
    /// </summary>
    public override int ItemCount
    {
      get
      {
        return m_Fields != null ? m_Fields.Count : 0;
      }
    }

    /// <summary>
    /// Every holder is created by OnCreateViewHolder below, so the cast to TreePickerViewHolder
    /// always succeeds.
    /// </summary>
    public override void OnBindViewHolder(RecyclerView.ViewHolder _ViewHolder, int _Position)
    {
      (_ViewHolder as TreePickerViewHolder).SetData(m_Fields[_Position]);
    }

    /// <summary>
    /// Each row inflates view_tree_node and passes OnAddItemClick to the holder as its long-click
    /// listener.
    /// </summary>
    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
    {
      return new TreePickerViewHolder(LayoutInflater.From(_Parent.Context).Inflate(Resource.Layout.view_tree_node, _Parent, false), OnAddItemClick);
    }

    /// <summary>
    /// The event is raised only if someone has subscribed to it.
    /// </summary>
    private void OnAddItemClick(BRARENEX.MobileBase.TreePicker.TreePickerField _Field)
    {
      AddClick?.Invoke(this, _Field);
    }
  }
}
