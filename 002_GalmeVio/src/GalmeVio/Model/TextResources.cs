/*
 * Loads captions and messages only if both the captions file and the entity schema file exist, and
 * reports this through IsLoaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using G = GalmeVio.G;
using GalmeVio.Domain;



namespace GalmeVio.Model 
{
    public class TextResources : ITextResources 
    {
        public TextResources(Uri captionsUri, Uri entitySchemaUri) 
        {
            this.IsLoaded = false;

            // If either file is missing, no loading runs and IsLoaded stays false.
            if (File.Exists(PathOf(captionsUri)) && File.Exists(PathOf(entitySchemaUri))) 
            {
                ZapText();
                LoadDisplayNames();
                LoadMessages();
                // This is reached only after all three loading steps return.
                this.IsLoaded = true;
            }

        }

        public bool IsLoaded { get; }
        private static string PathOf(Uri uri) 
        {
            return uri.IsAbsoluteUri && uri.IsFile ? uri.LocalPath : uri.ToString();
        }
        private Dictionary<string, string> LoadEntityFieldCaptions() 
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            return retVal;
        }
        private void ZapText() { }
        private void LoadDisplayNames() { throw new NotImplementedException(); }
        private void LoadMessages() { throw new NotImplementedException(); }
    }
}
