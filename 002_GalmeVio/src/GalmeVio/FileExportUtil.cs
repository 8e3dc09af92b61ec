/*
 * Chooses the export file format, builds export filenames from the entity, uid, page, suffix,
 * timestamp and record count, and writes a payload under that name into a given folder.
 * FileExportType and AuditSource are static state shared by every call, so setting them changes
 * the names of all later exports. WriteEntityToFile stamps the current time and calls
 * BuildDExportTextFilename. It reports the outcome through the returned UiSerialisedDbFile and the
 * lastError out parameter.
 */
using GalmeVio.UI.Mobile;
using System;
using System.IO;
using G = GalmeVio.G;

namespace GalmeVio
{
    public static class FileExportUtil
    {
        public enum ExportType
        {
            eTxt = 0, eJson = 2, eXml = 3, eNotSet = 5
        }

        public const string DefaultExportExtension = ExportExtensionTxt;
        public const string ExportExtensionTxt = "txt";
        public const string ExportExtensionJson = "json";
        public const string ExportExtensionXml = "xml";
        public const string DefaultPellerelXExportBundleExtension = "micatx";

        /// <summary>
        /// Starts at 0, which is eTxt, so text export applies until the property is set.
        /// </summary>
        static ExportType currentExportType;
        public static ExportType FileExportType
        {
            get
            {
                // If eNotSet is assigned, it is turned back into eTxt on the next read, so callers
                // never receive eNotSet.
                if (FileExportUtil.currentExportType == ExportType.eNotSet)
                    FileExportUtil.currentExportType = ExportType.eTxt;
                return FileExportUtil.currentExportType;
            }
            set
            {
                FileExportUtil.currentExportType = value;
            }
        }



        public static string BuildDExportTextFilename(string uid, G.Entities entity, string typeSuffix, int page, string isodatetime, int recCount)
        {
            string extension = DefaultExportExtension;

            // Any value outside the three cases keeps the txt default set above.
            switch (GalmeVio.FileExportUtil.FileExportType)
            {
                case FileExportUtil.ExportType.eJson:
                    extension = FileExportUtil.ExportExtensionJson;
                    break;
                case FileExportUtil.ExportType.eTxt:
                    extension = FileExportUtil.ExportExtensionTxt;
                    break;
                case FileExportUtil.ExportType.eXml:
                    extension = FileExportUtil.ExportExtensionXml;
                    break;
            }
            // OT_AS_nh1_0_1_20181105_101013_1.txt


            string filename = "";
            // Only whether AuditSource is present matters here; its text is not put into the name.
            if (!string.IsNullOrEmpty(AuditSource))
                filename += "OT_";

            filename += entity.ToString() + "_";
            
            if (!string.IsNullOrEmpty(uid))
                filename += uid + "_";
            filename += page + "_";
            if (!string.IsNullOrEmpty(typeSuffix))
                filename += typeSuffix + "_";

            // Trace: with AuditSource set, entity E, uid "u1", page 2, no suffix, timestamp T and
            // recCount 5, the name is "OT_E_u1_2_T_5.txt". A recCount of -1 writes 0 in its place.
            if (recCount != -1)
                filename += isodatetime + "_" + recCount + "."+ extension;
            else
                filename += isodatetime + "_" + 0 + "."+extension;

            return filename;
        }

        public static string AuditSource { get; set; }
        //[WOM_SF_4_140_20200804_111726_46.txt]
        //[AS_WOMNHYE_2_140_20200804_111525_36.txt]

        public static UiSerialisedDbFile WriteEntityToFile(string uid, G.Entities entity, string typeSuffix, int page, string payload, string tempPath, int recCount, out string lastError)
        {
            lastError = "";

            UiSerialisedDbFile file = new UiSerialisedDbFile
            {
                Entity = entity,
                Page = page
            };

            try
            {
                string dt = HcGlobalTools.GetIsoDataTimeString(DateTime.Now, false);

                string filename = BuildDExportTextFilename(uid, entity, typeSuffix,page,dt, recCount);

                string path = System.IO.Path.Combine(tempPath, filename);
                // WriteAllText creates or overwrites the file at that path, and the existence
                // check that follows decides whether IsCreated is set.
                File.WriteAllText(path, payload);
                if (File.Exists(path))
                {
                    file.Filename = Path.GetFileName(path);
                    file.IsCreated = true;
                }
                else
                {
                    lastError += "File not created " + path;
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown: the message goes into lastError, and the caller must
                // check IsCreated on the returned object.
                lastError = ex.Message;
            }

            return file;
        }
    }
}
