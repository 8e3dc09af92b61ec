/*
 * Draws one tree node and, when the node is open, its children as a nested RecyclerView with a
 * fresh TreePickerAdapter, so the tree is drawn level by level. Clicks toggle selection according
 * to the field's SelectionType and expand folders. A long click on a folder offers an add action
 * through the field's presenter. SetData binds a field and subscribes to its SelectionChanged and
 * OpenChanged events so the row redraws when the model changes.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using BRARENEX.MobileBase.TreePicker;

namespace BRARENEX.AndroidBase.TreePicker
{
  public class TreePickerViewHolder : RecyclerView.ViewHolder
  {
    private Action<BRARENEX.MobileBase.TreePicker.TreePickerField> m_LongClickListener;
    private BRARENEX.MobileBase.TreePicker.TreePickerField m_Field = null;

    private TextView m_TextView = null;
    private RecyclerView m_ListChildNodes = null;
    private LinearLayoutManager m_LayoutManager = null;
    private TreePickerAdapter m_TreeViewAdapter = null;
    private RelativeLayout m_NodeTextLine = null;
    private ImageButton m_ButtonExpand = null;
    private ImageView m_TypeImage = null;
    /// <summary>
    /// The base padding is read once from the layout, so indentation is computed from it fresh on
    /// each bind and does not add up on recycled rows.
    /// </summary>
    private int m_BasePaddingLeft = 0;

    public TreePickerViewHolder(View _ItemView, Action<BRARENEX.MobileBase.TreePicker.TreePickerField> _LongClickListener) : base(_ItemView)
    {
      m_NodeTextLine = _ItemView.FindViewById<RelativeLayout>(Resource.Id.node_text_line);
      m_BasePaddingLeft = m_NodeTextLine.PaddingLeft;
      m_TextView = _ItemView.FindViewById<TextView>(Resource.Id.text_view);
      m_ListChildNodes = _ItemView.FindViewById<RecyclerView>(Resource.Id.list_child_nodes);
      m_ButtonExpand = _ItemView.FindViewById<ImageButton>(Resource.Id.button_expand);
      m_TypeImage = _ItemView.FindViewById<ImageView>(Resource.Id.image_type);
      m_LongClickListener = _LongClickListener;

      // Tapping the row may toggle selection and, for folders, also toggles open, so one tap both
      // selects and expands a folder.
      m_NodeTextLine.Click += (sender, e) =>
      {
        // FolderOnly and All toggle selection for any node, SelectableOnly only for nodes marked
        // IsSelectable, and any other value leaves the selection unchanged.
        switch (m_Field.SelectionType)
        {
          case global::MobileBase.TreeSelectionType.FolderOnly:
          case global::MobileBase.TreeSelectionType.All:
            m_Field.IsSelected = !m_Field.IsSelected;
            break;

          case global::MobileBase.TreeSelectionType.SelectableOnly:
            if (m_Field.IsSelectable)
              m_Field.IsSelected = !m_Field.IsSelected;
            break;
        }



        if (m_Field.IsFolder == true)
          m_Field.IsOpen = !m_Field.IsOpen;
      };

      // The arrow only expands or collapses the folder and never changes the selection.
      m_ButtonExpand.Click += (sender, e) =>
      {
        if (m_Field.IsFolder == true)
          m_Field.IsOpen = !m_Field.IsOpen;
      };

      // Only folders get the add menu, and a long click on a leaf does nothing.
      m_NodeTextLine.LongClick += (sender, e) =>
      {
        if (m_Field.IsFolder)
        {
          AndroidX.AppCompat.Widget.PopupMenu popup = new AndroidX.AppCompat.Widget.PopupMenu(m_ButtonExpand.Context, m_TextView, (int)GravityFlags.Center);
          popup.MenuInflater.Inflate(Resource.Menu.menu_add_entity_view, popup.Menu);
          popup.MenuItemClick += Popup_MenuItemClick;
          popup.Gravity = (int)GravityFlags.Center;
          popup.Show();
        }
      };
    }

    /// <summary>
    /// Any menu item first makes this folder the presenter's selection and then starts the add
    /// action, so the new entity can use it as its parent.
    /// </summary>
    private void Popup_MenuItemClick(object _Sender, AndroidX.AppCompat.Widget.PopupMenu.MenuItemClickEventArgs _EventArgs)
    {
      m_Field.Presenter.SelectionChanged(m_Field);
      m_Field.Presenter.ActionAddSelected();
    }

    /// <summary>
    /// The row text, arrow, icon, indentation, branch and colours all come from the field passed
    /// in.
    /// </summary>
    public void SetData(BRARENEX.MobileBase.TreePicker.TreePickerField _Field)
    {
      m_Field = _Field;

      m_TextView.Text = _Field.DisplayName;

      m_ButtonExpand.SetImageResource(m_Field.IsOpen ? Resource.Drawable.ic_keyboard_arrow_down_black_24dp : Resource.Drawable.ic_keyboard_arrow_right_black_24dp);
      m_ButtonExpand.Visibility = m_Field.IsFolder ? ViewStates.Visible : ViewStates.Invisible;

      // Selectable nodes get the file icon and all others the folder icon, whether or not they are
      // folders.
      m_TypeImage.SetImageResource(m_Field.IsSelectable ? Resource.Drawable.file_white_24 : Resource.Drawable.folder_white_24);

      // Indentation grows four base paddings per depth level. With a base of 8 and a depth of 2,
      // depthPadding is 64 and the left padding becomes 72.
      int depthPadding = m_BasePaddingLeft * m_Field.Depth * 4;

      m_NodeTextLine.SetPadding(m_BasePaddingLeft + depthPadding, m_NodeTextLine.PaddingTop, m_NodeTextLine.PaddingRight, m_NodeTextLine.PaddingBottom);

      // These calls draw the current state right away, and the handlers below keep the row in step
      // with later changes.
      ShowHideBranch();
      ShowSelected();

      // Model changes made elsewhere, for example by the presenter, redraw this row without a full
      // adapter refresh.
      m_Field.SelectionChanged += (sender, e) =>
      {
        ShowSelected();
      };

      m_Field.OpenChanged += (sender, e) =>
      {
        ShowHideBranch();
      };
    }

    /// <summary>
    /// Opening builds a new child adapter and layout manager each time, and closing just hides the
    /// nested list.
    /// </summary>
    protected void ShowHideBranch()
    {
      m_ButtonExpand.SetImageResource(m_Field.IsOpen ? Resource.Drawable.ic_keyboard_arrow_down_black_24dp : Resource.Drawable.ic_keyboard_arrow_right_black_24dp);

      if (m_Field.IsOpen)
      {
        // The child adapter wraps the field's own Children list, and its rows add indentation from
        // their own Depth.
        m_TreeViewAdapter = new TreePickerAdapter(m_Field.Children);
        m_LayoutManager = new LinearLayoutManager(m_TextView.Context);

        m_ListChildNodes.SetAdapter(m_TreeViewAdapter);
        m_ListChildNodes.SetLayoutManager(m_LayoutManager);
        m_ListChildNodes.Visibility = ViewStates.Visible;

        // This mirrors the activity's root-level scroll: it scrolls to the selected child if it is
        // on this level, otherwise to the first open child folder.
        if (m_Field.Presenter.SelectedTreePickerField != null)
        {
          int selectedIndex = m_Field.Children.IndexOf(m_Field.Presenter.SelectedTreePickerField);
          if (selectedIndex >= 0)
          {
            m_LayoutManager.ScrollToPositionWithOffset(selectedIndex, 0);
            return;
          }

          //Check if there is an open folder on this level, if there is scroll to that location
          TreePickerField field = m_Field.Children.FirstOrDefault(f => f.IsOpen);
          if (field != null)
          {
            int openIndex = m_Field.Children.IndexOf(field);
            if (openIndex >= 0)
            {
              m_LayoutManager.ScrollToPositionWithOffset(openIndex, 0);
              return;
            }
          }
        }
      }
      else
        m_ListChildNodes.Visibility = ViewStates.Gone;
    }

    /// <summary>
    /// Background and text colours both switch on IsSelected, and they come from colour resources
    /// resolved through the row's context.
    /// </summary>
    protected void ShowSelected()
    {
      bool selected = m_Field.IsSelected;

      int nodeColor = selected ? Resource.Color.colorNodeSelected : Resource.Color.colorNodeUnselected;
      m_NodeTextLine.SetBackgroundColor(new Color(ContextCompat.GetColor(m_TextView.Context, nodeColor)));

      int textColor = selected ? Resource.Color.colorNodeTextSelected : Resource.Color.colorNodeTextUnselected;
      m_TextView.SetTextColor(new Color(ContextCompat.GetColor(m_TextView.Context, textColor)));
    }
  }
}
