/*
 * Shows a list of selectable entities as RecyclerView rows built from the folder list-item layout.
 * Each row shows the entity type abbreviation and display name, a count of its folder children,
 * and a folder or product icon. Row taps go from the view holder's click callback through OnClick
 * to the ItemClick event, carrying the row's adapter position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalmeVio;
using GalmeVio.UI.Mobile;
using static Android.Views.View;
using Realms;
using JetBrains.Annotations;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using AlertDialog = Android.App.AlertDialog;
using BRARENEX.MobileBase.Interface;
using PelleRel.Common.LocalModel;

namespace PelleRel.AndroidApp
{
    public class Adapter_SelectableEntity : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Read by index when a row is bound, and its Count is the ItemCount; the adapter keeps the
        /// caller's list reference, so later changes to it show only once the RecyclerView is told
        /// to rebind.
        /// </summary>
        public List<ISelectableEntity> Content;
        /// <summary>
        /// Subscribers receive the adapter position of the tapped row.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public Adapter_SelectableEntity(List<ISelectableEntity> content)
        {
            Content = content;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.listitem_folder, parent, false);

            // The holder calls these two callbacks with its current adapter position on click and
            // long click.
            var holder = new HolderSelectableEntity(itemView, a => this.OnClick(a), b => this.OnLongClick(b));
            return (RecyclerView.ViewHolder)holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ISelectableEntity child = Content.ElementAt(position);
            // Entities that are not Products fall back to this new, unsaved Products instance, so
            // the child count and icon below come from it rather than from the entity.
            Products product = new Products();

            if (child is Products)
                product = (Products)child;

            ((HolderSelectableEntity)holder).EntityType.Text = child.EntityTypeAbbr;
            ((HolderSelectableEntity)holder).Description.Text = child.DisplayName;

            // Only folder children are counted: 1 gives "1 item", 3 give "3 items", and 0 clears
            // the text.
            int CountChildren = product.FolderChildren.Count();
            if (CountChildren > 0)
            {
                ((HolderSelectableEntity)holder).ChildCount.Text = string.Format("{0} item{1}", CountChildren, CountChildren > 1 ? "s" : string.Empty);
            }
            else
            {
                ((HolderSelectableEntity)holder).ChildCount.Text = string.Empty;
            }

            if (product.IsFolder)
            {
                ((HolderSelectableEntity)holder).Image.SetImageResource(Resource.Drawable.folder_24p);
            }
            else
            {
                ((HolderSelectableEntity)holder).Image.SetImageResource(Resource.Drawable.product_24p);
            }
        }
        public override int ItemCount
        {
            get { return Content.Count; }
        }
        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }
        void OnLongClick(int position)
        {

        }
        public class HolderSelectableEntity : RecyclerView.ViewHolder
        {
            public ImageView Image { get; set; }
            public TextView EntityType { get; set; }
            public TextView Description { get; set; }
            public TextView ChildCount { get; set; }

            public HolderSelectableEntity(View itemView, Action<int> clickListener, Action<int> longClickListener) : base(itemView)
            {
                // AdapterPosition is read when the click happens, not when the holder is built, so
                // a recycled holder reports the row it currently shows.
                itemView.Click += (sender, e) => clickListener(base.AdapterPosition);
                itemView.LongClick += (sender, e) => longClickListener(base.AdapterPosition);

                this.Image = itemView.FindViewById<ImageView>(Resource.Id.folderImage);
                this.EntityType = itemView.FindViewById<TextView>(Resource.Id.folderntitytype);
                this.Description = itemView.FindViewById<TextView>(Resource.Id.folderdescription);
                this.ChildCount = itemView.FindViewById<TextView>(Resource.Id.childcount);
            }
        }
    }

}
