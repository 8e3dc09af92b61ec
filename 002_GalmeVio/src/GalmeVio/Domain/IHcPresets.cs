/*
 * Declares preset question lookups by entity, by preset or globally, plus two update methods that
 * take a Hashtable and return success along with an out error string.
 */
using System.Collections;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IHcPresets
    {
        List<IPresetItem> EntityPresets(string code);

        List<IPresetItem> PresetQuestions(string presetCode);

        List<IPresetItem> GlobalPresetQuestions();

        List<IPresetItem> GlobalEntityPresets(string code);

        bool UpdateGlobalPresets(string code, Hashtable args, out string lastError);

        bool UpdateEntityPresets(string code, Hashtable data, out string lastError);
    }
}
