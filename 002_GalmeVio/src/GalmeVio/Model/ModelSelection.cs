/*
 * Serializable description and code pair whose code may be any object.
 */
using System;

namespace GalmeVio.Model
{
    [Serializable]
    public class ModelSelection
    {
        public string Description { get; set; }

        public object Code { get; set; }
    }
}
