/*
 * Groups a title with several typed text lines for one display entry and raises
 * MultiTextItemSelected, with this field as sender, when a view reports the entry was picked.
 */
using BRARENEX.MobileBase.Interface;
using System;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class MultiTextPresentationField : FoundationPresentationField
    {
         public string Title { get; }
            
        public TextItem[] TextItems { get; }

        /// <summary>
        /// When no items are passed, params supplies an empty array.
        /// </summary>
        public MultiTextPresentationField(string _Title, params TextItem[] _TextItems)
        {
            Title = _Title;
            TextItems = _TextItems;
        }


        public event EventHandler MultiTextItemSelected;

        public virtual void OnMultiTextItemSelected()
        {
            MultiTextItemSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Type holds one of the c_TextType_ codes, though the property itself accepts any int.
        /// </summary>
        public class TextItem
        {
            public const int c_TextType_Barcode = 1;
            public const int c_TextType_SerialNumber = 2;
            public const int c_TextType_Date = 3;
            public const int c_TextType_Person = 4;
            public const int c_TextType_Location = 5;

            public int Type { get; set; }
            public string Text { get; set; }
        }
    }


}
