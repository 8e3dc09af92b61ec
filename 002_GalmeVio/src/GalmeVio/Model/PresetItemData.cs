using System;
using System.Collections;
using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// One preset item
    /// </summary>
    public class PresetItemData : IPresetItem, ICodeEntity
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PresetItemData()
        {
            Code = "";
            Question = "";
            Answer = "";
            Sequence = "";
            DefaultText = "";
            StandardListCode = "";
            Access = "";
            // Starts empty rather than null, so callers can add entries without a null check.
            StandardListData = new Hashtable();
            // Has no lasting effect, because the IsUri getter recomputes the value on every read.
            IsUri = false;
            // 'S' is the default data type flag. DataType is derived from this character.
            DataTypeChar = 'S';
        }

        /// <summary>
        /// Valid HcDataType
        /// </summary>
        public int DataType
        {
            get
            {
                // Recomputed from DataTypeChar on every read, so a value passed to the setter is
                // overwritten on the next get.
                _dataType = (int)HcGlobalTools.GetHcDataType(DataTypeChar.ToString());
                return _dataType;
            }
            set => _dataType = value;
        }

        /// <summary>
        /// The TypeKey field for the linked records
        /// </summary>
        [DataMapping("S_TypeKey")]
        public string TypeKey { get; set; }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public IPresetItem Clone()
        {
            // StandardListData is a reference copy, so the clone and the original share one
            // Hashtable. IsReadOnly and DataType follow Access and DataTypeChar in the clone.
            var clone = new Model.PresetItemData()
            {
                Code = Code,
                TypeKey = TypeKey,
                Question = Question,
                Answer = Answer,
                Sequence = Sequence,
                DefaultText = DefaultText,
                StandardListCode = StandardListCode,
                IsRestrictedToStdList = IsRestrictedToStdList,
                StandardListData = StandardListData,
                IsReadOnly = IsReadOnly,
                Access = Access,
                IsAllowedRead = IsAllowedRead,
                EntityTypeString = EntityTypeString,
                TypedUnicodeString = TypedUnicodeString,
                TypedDate = TypedDate,
                TypedTime = TypedTime,
                TypedLong = TypedLong,
                TypedDouble = TypedDouble,
                TypedCurrency = TypedCurrency,
                TypedGPS = TypedGPS,
                TypedPeriod = TypedPeriod,
                DataTypeChar = DataTypeChar,
                DataType = DataType
            };
            return clone;
        }

        /// <summary>
        /// Short code/item key
        /// </summary>
        [DataMapping("S_Item")]
        public string Code { get; set; }

        /// <summary>
        /// The question text / prompt text
        /// </summary>
        [DataMapping("S_Prompt")]
        public string Question { get; set; }

        /// <summary>
        /// The user's answer
        /// </summary>
        public string Answer { get; set; }

        /// <summary>
        /// The sort remark
        /// </summary>
        [DataMapping("S_UserSort")]
        public string Sequence { get; set; }

        /// <summary>
        /// Any default text to presetnt as a possible answer
        /// </summary>
        [DataMapping("S_DefaultText")]
        public string DefaultText { get; set; }

        /// <summary>
        /// Lookup code to use
        /// </summary>
        [DataMapping("S_StdList")]
        public string StandardListCode { get; set; }

        /// <summary>
        /// Flag indicating strict linking to an existing StandardList entity
        /// </summary>
        [DataMapping("Y_RestrictedStdList")]
        public bool IsRestrictedToStdList { get; set; }

        /// <summary>
        /// ReadOnly flag
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // Access must not be null here, or Equals throws. The constructor sets it to "",
                // but the public setter can still assign null.
                if (Access.Equals("R")) return true;
                if (Access.Equals("W")) return false;
                // Any value other than "R", including "H" and "", counts as not read-only.
                return false;
            }
            // Assignments are ignored; read-only state changes only through Access.
            set { }
        }

        /// <summary>
        /// The access setting for this prompt: workflow = R, hidden = H, workflow and user edit = W
        /// </summary>
        [DataMapping("C_Access")]
        public string Access { get; set; }

        /// <summary>
        /// Entity type string
        /// </summary>
        [DataMapping("S_Type")]
        public string EntityTypeString { get; set; }

        /// <summary>
        /// The user has been granted read permission
        /// </summary>
        public bool IsAllowedRead { get; set; }


        private bool _isUri;
        private int _dataType;

        /// <summary>
        /// DataType flag
        /// </summary>
        [DataMapping("C_DataType")]
        public char DataTypeChar { get; set; }

        /// <summary>
        /// Standard List Entity data
        /// </summary>
        public Hashtable StandardListData { get; set; }

        /// <summary>
        /// TypedUnicode
        /// </summary>
        public string TypedUnicodeString { get; set; }

        /// <summary>
        /// TypedDate
        /// </summary>
        public DateTime? TypedDate { get; set; }

        /// <summary>
        /// TypedTime
        /// </summary>
        public DateTime? TypedTime { get; set; }

        /// <summary>
        /// TypedLong
        /// </summary>
        public long TypedLong { get; set; }

        /// <summary>
        /// TypedDouble
        /// </summary>
        public double TypedDouble { get; set; }

        /// <summary>
        /// TypedCurrency
        /// </summary>
        public decimal TypedCurrency { get; set; }

        /// <summary>
        /// TypedGPS
        /// </summary>
        public double TypedGPS { get; set; }

        /// <summary>
        /// TypedPeriod
        /// </summary>
        public int TypedPeriod { get; set; }

        /// <summary>
        /// Flag indicating Answer may me a valid Uri or UNC
        /// </summary>
        public bool IsUri
        {
            get
            {
                // Reset on every read, so the stored value never outlives one get.
                _isUri = false;
                // URI checking applies only to free-text prompts: no standard list code, and both
                // question and answer non-empty.
                if (string.IsNullOrEmpty(StandardListCode) && !string.IsNullOrEmpty(Question) && !string.IsNullOrEmpty(Answer))
                    _isUri = HcGlobalTools.IsValidUriOrUnc(Answer);
                return _isUri;
            }
            // The stored value is replaced by the next get, which recomputes it.
            set => _isUri = value;
        }
    }
}
