using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// Contains parameters to extend the default options screen.
    /// </summary>
    [Serializable]
    public class ListDataExtender
    {
        /// <summary>
        /// Smart Client sets / uses this in Rea Options form.
        /// </summary>
        public string CustomerId { get; set; }
        
        /// <summary>
        /// Entity for which this class is got.
        /// </summary>
        public string Entity { get; set; }
        
        /// <summary>
        /// Preset class code.
        /// </summary>
        public string PresetClassCode { get; set; }
        
        /// <summary>
        /// Preset class name.
        /// </summary>
        public string PresetClassName { get; set; }
        
        /// <summary>
        /// Preset class questions.
        /// Smart Client sets / uses this in Rea Options form.
        /// </summary>
        public List<string> PresetClassQuestions { get; set; }
        
        /// <summary>
        /// To decide if we need to load preset data into options screen or restore default options screen.
        /// Smart Client sets / uses this in Rea Options form.
        /// </summary>
        public bool IsLoadPresetData { get; set; }
    }
}
