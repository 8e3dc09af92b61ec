/*
 * Lists products found by a search term, querying Realm once in the constructor and keeping the
 * results as a list whose indexes are the row positions. Binding a row fills its code,
 * description, barcode, asset type description and preset class description, and highlights the
 * search term in them. It then loads the product image from the blob cache, or from the network
 * when the cache misses and the app is online. Row taps raise ItemClick. A long press on the row
 * copies the product code, and a long press on a single field copies that field's text, using the
 * context saved when holders are created.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using HC.AndroidApp.Screens;
using GalmeVio;
using HcMsg;
using Java.Lang;
using Services.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Widget.TextView;
using Retrofit2;
using static Android.Provider.MediaStore.Audio;
using PelleRel.AndroidApp;
using Xamarin.Essentials;
using HC.AndroidApp;
using System.Threading.Tasks;
using BRARENEX.MobileBase.Interface;
using PelleRel.Common.LocalModel;
using Realms;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace PelleRel.AndroidApp
{
    public class SearchAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Filled once in the constructor; positions passed to the bind and click methods index
        /// into it directly.
        /// </summary>
        public List<Products> mnData;
        /// <summary>
        /// These two lookup sets come from realm.All and are searched by code every time a row is
        /// bound.
        /// </summary>
        IEnumerable<UIModelSummary> mobileModelSummaryList;
        IEnumerable<X_ProductDefinition> X_ProductDefinition_List;
        public event EventHandler<int> ItemClick;
        Context context;
        string SearchFilter;
        private ResultsHolder holder;

        public SearchAdapter(Realm realm, string searchterm)
        {
            mobileModelSummaryList = realm.All<UIModelSummary>();
            X_ProductDefinition_List = realm.All<X_ProductDefinition>();

            // The code prefix is tried only when the term parses as an int: "123" matches on
            // description, code or barcode, while "12a" or "abc" matches only on description or
            // barcode.
            if (int.TryParse(searchterm, out int n))
            {
                mnData = realm.All<Products>().Where(x => x.Description.Contains(searchterm, StringComparison.OrdinalIgnoreCase)
                                                    || x.Code.StartsWith(searchterm) || x.Barcode.StartsWith(searchterm)).ToList();
            }
            else
            {
                // The description match ignores case, but the code and barcode matches are plain
                // StartsWith calls.
                mnData = realm.All<Products>().Where(x => x.Description.Contains(searchterm, StringComparison.OrdinalIgnoreCase)
                                                || x.Barcode.StartsWith(searchterm)).ToList();
            }
            // Kept for SetHighlightedText, whose matching is case-sensitive, so a description
            // found by "abc" gets no highlight when it contains "ABC".
            SearchFilter = searchterm;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            holder = null;
            // Saved for the clipboard copies made by the long-click handlers.
            this.context = parent.Context;

            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.product_search_results, parent, false);
            holder = new ResultsHolder(itemView, a => this.OnClick(a), b => this.OnLongClick(b));
            return holder;
        }

        /// <summary>
        /// As an async void override, this returns to the RecyclerView at the first await, and the
        /// image is set afterwards.
        /// </summary>
        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((ResultsHolder)holder).ProductCode.TextFormatted = SetHighlightedText(((ResultsHolder)holder).ProductCode, mnData[position].Code);
            ((ResultsHolder)holder).ProductCode.LongClick += ProductCode_LongClick;

            // ToString keeps only the plain characters of the spannable. A line break and
            // "abbreviation: folder code" are appended as HTML, and the result is parsed by
            // GetFormattedText.
            string formatted = SetHighlightedText(((ResultsHolder)holder).ProductDescription, mnData[position].Description).ToString();
            formatted += "<br/>";
            formatted += mnData[position].EntityTypeAbbr + ": " + mnData[position].FolderCode;
            ((ResultsHolder)holder).ProductDescription.TextFormatted = PelleRelHelpers.GetFormattedText(formatted);

            ((ResultsHolder)holder).ProductBarcode.TextFormatted = SetHighlightedText(((ResultsHolder)holder).ProductBarcode, mnData[position].Barcode);
            ((ResultsHolder)holder).ProductBarcode.LongClick += ProductBarcode_LongClick;

            string ModelSummaryCode = mnData[position].AssetTypeCode;

            // The asset type code is shown through the matching model summary's description; when
            // no summary matches, the field is cleared.
            UIModelSummary modelsummary = mobileModelSummaryList.Where(x => x.Code.Equals(ModelSummaryCode)).FirstOrDefault();

            if (modelsummary != null)
            {
                string AssetType = modelsummary.Description;
                ((ResultsHolder)holder).ModelSummaryCode.TextFormatted = SetHighlightedText(((ResultsHolder)holder).ModelSummaryCode, AssetType);
                ((ResultsHolder)holder).ModelSummaryCode.LongClick += ModelSummaryCode_LongClick;
            }
            else
            {
                ((ResultsHolder)holder).ModelSummaryCode.Text = string.Empty;
            }

            string PresetClass = mnData[position].PresetClassCode;
            // A product whose preset class has no definition shows an empty string.
            X_ProductDefinition x_ProductDefinition = X_ProductDefinition_List.Where(x => x.PresetClassCode.Equals(PresetClass)).FirstOrDefault();
            ((ResultsHolder)holder).PresetClassCode.TextFormatted = SetHighlightedText(((ResultsHolder)holder).PresetClassCode, x_ProductDefinition?.Description ?? string.Empty);
            ((ResultsHolder)holder).PresetClassCode.LongClick += PresetClassCode_LongClick;

            // The image blob id is the first JobContexts entry that contains "Image".
            string productImageBlobId = (string)(mnData[position]?.JobContexts?.FirstOrDefault(x => x.Contains("Image")));
            ((ResultsHolder)holder).ProductImage.SetImageBitmap(null);
            // Clearing the bitmap first stops a recycled row from showing the previous product's
            // image while this one loads or when it has none.
            if (productImageBlobId != null)
            {
                // get image from Api
                AmazonResult result = BlobCache.TryGetImage(productImageBlobId);

                // The network is tried only on a cache miss and when both the connection monitor
                // and the application state report being online.
                if (result == null && ConnectionStateMonitor.IsOnline && ApplicationState.IsOnline)
                {
                    Task<Response<AmazonResult>> blobGetTask = BlobCache.GetImage(productImageBlobId);
                    
                    await blobGetTask;
                    
                    result = blobGetTask.Result.Body;
                    // During the await the holder may have been rebound to another row, so the
                    // result is dropped when its position no longer matches.
                    if (holder.AdapterPosition != position)
                        return;
                }
                // The bytes are decoded and stretched to 200 by 200 pixels without filtering,
                // whatever the source's aspect ratio.
                if (result != null)
                {
                    ((ResultsHolder)holder).ProductImage.SetImageBitmap(
                        Bitmap.CreateScaledBitmap(BitmapFactory.DecodeByteArray(result.ByteArray, 0, result.ByteArray.Length),
                        200,
                        200,
                        false));
                }
            }
        }
        public override int ItemCount
        {
            get { return mnData.Count; }
        }
        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        void OnLongClick(int position)
        {
            // Long-pressing the row copies the product's code, not the text of any single field.
            Products product = mnData[position];

            if (product != null)
            {
                PelleRelHelpers.CopyToClipBoard(context, product.Code);
            }
        }

        private ISpannable SetHighlightedText(TextView textView, string longstring)
        {
            // Only the first case-sensitive occurrence gets spans. Example: with filter "12",
            // "A123" has characters 1 to 3 coloured.
            ISpannable spannableText = new SpannableString(longstring);

            if (longstring.Contains(SearchFilter))
            {
                // An empty filter is contained in every string, so this length check is what stops
                // zero-width spans.
                if ((SearchFilter.Length > 0) && longstring.Contains(SearchFilter))
                {
                    int StartSelection = longstring.IndexOf(SearchFilter);
                    int EndSelection = StartSelection + SearchFilter.Length;

                    // Exclusive-exclusive spans do not grow when text is inserted at either end of
                    // the match.
                    spannableText.SetSpan(new BackgroundColorSpan(new Android.Graphics.Color(64, 182, 252)), StartSelection, EndSelection, SpanTypes.ExclusiveExclusive);
                    spannableText.SetSpan(new ForegroundColorSpan(new Android.Graphics.Color(255, 235, 59)), StartSelection, EndSelection, SpanTypes.ExclusiveExclusive);
                }
            }

            return spannableText;
        }

        private void ModelSummaryCode_LongClick(object sender, View.LongClickEventArgs e)
        {
            // Copies the view's current displayed text, so it follows whatever the last bind put
            // there.
            TextView TVW = (TextView)sender;
            PelleRelHelpers.CopyToClipBoard(context, TVW.Text);
        }

        private void PresetClassCode_LongClick(object sender, View.LongClickEventArgs e)
        {
            TextView TVW = (TextView)sender;
            PelleRelHelpers.CopyToClipBoard(context, TVW.Text);
        }

        private void ProductCode_LongClick(object sender, View.LongClickEventArgs e)
        {
            TextView TVW = (TextView)sender;
            PelleRelHelpers.CopyToClipBoard(context, TVW.Text);
        }

        private void ProductBarcode_LongClick(object sender, View.LongClickEventArgs e)
        {
            TextView TVW = (TextView)sender;

            if (TVW != null)
            {
                PelleRelHelpers.CopyToClipBoard(context, TVW.Text);
            }
        }



        /// <summary>
        /// Holds the six views of one search result row; each public property wraps its private
        /// field.
        /// </summary>
        public class ResultsHolder : RecyclerView.ViewHolder
        {
            ImageView ProductImageView;
            TextView ProductCodeView;
            TextView ProductDescriptionView;
            TextView ProductBarcodeView;
            TextView ModelSummaryCodeView;
            TextView PresetClassCodeView;

            public ResultsHolder(View itemView, Action<int> clickListener, Action<int> longClickListener) : base(itemView)
            {
                // The position is read at click time, so recycled holders report their current
                // row.
                itemView.Click += (sender, e) => clickListener(base.AdapterPosition);
                itemView.LongClick += (sender, e) => longClickListener(base.AdapterPosition);



                this.ProductImage = itemView.FindViewById<ImageView>(Resource.Id.searchresults_image);
                this.ProductCode = itemView.FindViewById<TextView>(Resource.Id.searchresults_code);
                this.ProductDescription = itemView.FindViewById<TextView>(Resource.Id.searchresults_description);
                this.ProductBarcode = itemView.FindViewById<TextView>(Resource.Id.searchresults_barcode);
                this.ModelSummaryCode = itemView.FindViewById<TextView>(Resource.Id.searchresults_modelsummary);
                this.PresetClassCode = itemView.FindViewById<TextView>(Resource.Id.searchresults_presetclass);
            }

            public ImageView ProductImage
            {
                get => ProductImageView;
                set => ProductImageView = value;
            }

            public TextView ProductCode
            {
                get => ProductCodeView;
                set => ProductCodeView = value;
            }

            public TextView ProductDescription
            {
                get => ProductDescriptionView;
                set => ProductDescriptionView = value;
            }

            public TextView ProductBarcode
            {
                get => ProductBarcodeView;
                set => ProductBarcodeView = value;
            }
            public TextView ModelSummaryCode
            {
                get => ModelSummaryCodeView;
                set => ModelSummaryCodeView = value;
            }
            public TextView PresetClassCode
            {
                get => PresetClassCodeView;
                set => PresetClassCodeView = value;
            }
        }
    }
}
