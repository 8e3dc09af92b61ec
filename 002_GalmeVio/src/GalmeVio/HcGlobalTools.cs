using GalmeVio.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using GalmeVio.Domain;
using GalmeVio.Extensions;
using GalmeVio.UI.Mobile;

namespace GalmeVio
    {
    /// <summary>
    /// Holds only static members and no fields of its own. The shared state it reads and writes
    /// lives in G, notably HcDomainString and IsHuidAvailable, which GetGarveviaDbDomain sets and
    /// GetPresetSQL reads.
    /// </summary>
    public class HcGlobalTools
        {
        /// <summary>
        /// Copies a work order into the compact UI shape. There is no null check, so data must be
        /// non-null, unlike the problem and asset mappers below. Dates and times pass through
        /// GetDate and GetTime, which give null for empty or unparseable values. Missing
        /// coordinates become 0, the preset and file lists start empty for the caller to fill, and
        /// both notes start as empty strings.
        /// </summary>
        public static UiWorkOrderMini MapToUiWorkOrderMini(IWorkOrder data)
            {
            var p = new UiWorkOrderMini()
                        {
                        Code = data.Code,
                        Description = data.Description,
                        ProblemCode = data.ProblemCode,
                        DateRaised = GetDate(data.DateRaised),
                        MoreText = data.MoreText,
                        CallerCode = data.CallerCode,
                        EngineerCode = data.EngineerCode,
                        LocationCode = data.LocationCode,
                        AssetCode = data.WorkOrderAssetCode,
                        TaskCode = data.TaskCode,
                        PresetClassCode = data.PresetClassCode,
                        Latitude = data.Latitude ?? 0,
                        Longitude = data.Longitude ?? 0,
                        ServiceDate = GetDate(data.ServiceDate),
                        ServiceTime = GetTime(data.ServiceTime),
                        StatusCode = data.StatusCode,
                        PriorityCode = data.PriorityCode,
                        GlobalPresets = new List<UiPresetAnswerMiniData>(),
                        Presets = new List<UiPresetAnswerMiniData>(),
                        Files = new List<UiFileMini>(),
                        SafetyNote = "",
                        ServiceNote = "",
                        UserKey1 = data.UserKey1,
                        UserKey2 = data.UserKey2
                        };

            return p;
            }

        /// <summary>
        /// Plain property copy for stock. Like the work order mapper it has no null guard, and it
        /// needs no date, time or coordinate conversion.
        /// </summary>
        public static UiStockMini MapToUiStockMini(IStock data)
            {
            var d = new UiStockMini()
                        {
                        Code = data.Code,
                        Description = data.Description,
                        Barcode = data.Barcode,
                        StockTypeCode = data.StockTypeCode,
                        ProductCode = data.ProductCode,
                        SupplierCode = data.SupplierCode,
                        AlternateCode = data.AlternateCode,
                        IsUseIntegers = data.IsUseIntegers
                        };

            return d;
            }

        /// <summary>
        /// A null problem gives an empty UiProblemMini rather than null, so callers can bind the
        /// result without checking. Only the non-null path fills the fields and creates the empty
        /// preset and file lists.
        /// </summary>
        public static UiProblemMini MapToUiProblemMini(IProblem data)
            {
            var p = new UiProblemMini();

            if (data != null)
                {
                p.Code = data.Code;
                // The source Summary becomes the UI Description, and further down PresetClassCode
                // is exposed as ProblemClassCode.
                p.Description = data.Summary;
                p.ProblemTypeCode = data.ProblemTypeCode;
                p.LocationCode = data.LocationCode;
                p.CallerCode = data.CallerCode;
                p.CallerFreeText = data.CallerFreeText;
                p.OwnerCode = data.OwnerCode;
                p.EngineerCode = data.EngineerCode;
                p.StatusCode = data.StatusCode;
                p.PriorityCode = data.PriorityCode;
                p.AssetCode = data.AssetCode;
                p.ProblemClassCode = data.PresetClassCode;
                p.MoreText = data.MoreText;
                // Null coordinates become 0, so the UI never receives a null latitude or longitude
                // from this mapper.
                p.Latitude = data.Latitude ?? 0;
                p.Longitude = data.Longitude ?? 0;
                // Each date and time goes through GetDate or GetTime. These reformat to the fixed
                // storage masks in G and give null for empty or unparseable input rather than
                // throwing, so one bad date does not stop the mapping.
                p.RequiredDate = GetDate(data.RequiredDate);
                p.TimeRequired = GetTime(data.TimeRequired);
                p.DateRaised = GetDate(data.DateRaised);
                p.TimeRaised = GetTime(data.TimeRaised);
                p.UserKey1 = data.UserKey1;
                p.UserKey2 = data.UserKey2;
                p.UserDate1= GetDate(data.UserDate1);
                p.UserDate2 = GetDate(data.UserDate2);
                p.GlobalPresets = new List<UiPresetAnswerMiniData>();
                p.Presets = new List<UiPresetAnswerMiniData>();
                p.Files = new List<UiFileMini>();
                p.EscalationStatusCode = data.EscalationStatusCode;
                p.EscalationCode = data.EscalationCode;
                }

            return p;
            }

        /// <summary>
        /// Follows the same null-safe pattern as the problem mapper: a null asset gives an empty
        /// object whose lists stay null, because they are only created inside the guarded block.
        /// </summary>
        public static UiAssetMini MapToUiAssetMini(IAsset data)
            {
            var p = new UiAssetMini();
            if (data != null)
                {
                p.Code = data.Code;
                p.Barcode = data.Barcode;
                p.Description = data.Description;
                p.SerialNumber = data.SerialNumber;
                p.ProductCode = data.ProductCode;
                p.AssetTypeCode = data.AssetTypeCode;
                // Several source names differ from the UI names: MaintConditionCode feeds
                // ConditionCode, AssetStatusCode feeds StatusCode, PresetClassCode feeds
                // PresetsCode and AuditLastTime feeds LastAuditTime.
                p.ConditionCode = data.MaintConditionCode;
                p.CostCentreCode = data.CostCentreCode;
                p.LocationCode = data.LocationCode;
                p.DefLocationCode = data.DefLocationCode;
                p.PersonCode = data.PersonCode;
                p.DefPersonCode = data.DefPersonCode;
                p.StatusCode = data.AssetStatusCode;
                p.LastAuditDate = GetDate(data.LastAuditDate);
                p.PresetsCode = data.PresetClassCode;
                // Both the asset's own position and its location's position are copied, and each
                // defaults to 0 when absent.
                p.LocationLatitude = data.LocationLatitude ?? 0;
                p.LocationLongitude = data.LocationLongitude ?? 0;
                p.Latitude = data.Latitude ?? 0;
                p.Longitude = data.Longitude ?? 0;
                p.UserKey1 = data.UserKey1;
                p.UserKey2 = data.UserKey2;
                p.UserDate1 = GetDate(data.UserDate1);
                p.UserDate2 = GetDate(data.UserDate2);
                p.IssueDate = GetDate(data.IssueDate);
                p.IssueTime = GetTime(data.IssueTime);
                p.ReturnDate = GetDate(data.ReturnDate);
                p.ReturnTime = GetTime(data.ReturnTime);
                p.SupplierCode = data.SupplierCode;
                p.RFID = data.RFID;
                p.IsRFIDASCII = data.IsRFIDASCII;
                p.LastAuditTime = GetTime(data.AuditLastTime);
                p.CreationDate = GetDate(data.CreationDate);
                p.GlobalPresets = new List<UiPresetAnswerMiniData>();
                p.Presets = new List<UiPresetAnswerMiniData>();
                p.Files = new List<UiFileMini>();
                }

            return p;
            }

        /// <summary>
        /// Chooses the UI control class from the first letter of the map field, so "D_ServiceDate"
        /// gives selectdate and "M_Cost" gives currencytextbox. An empty map field or an unlisted
        /// letter gives textbox. Only C and S fields also look at the standard list code and the
        /// restriction flag.
        /// </summary>
        public static string GetDefaultUiClass(string mapField, string standardListCode, bool isRestricted)
            {
            var uiField = G.UiClass.textbox.ToString();
            if (string.IsNullOrEmpty(mapField))
                {
                return uiField;
                }

            // Substring(0, 1) is safe here because the empty case has already returned. The prefix
            // is compared by exact case, so a lower-case first letter falls through to textbox.
            var prefix = mapField.Substring(0, 1);

            if (prefix.Equals("D"))
                {
                uiField = G.UiClass.selectdate.ToString();
                }
            else if (prefix.Equals("T"))
                {
                uiField = G.UiClass.selecttime.ToString();
                }
            else if (prefix.Equals("M"))
                {
                uiField = G.UiClass.currencytextbox.ToString();
                }
            else if (prefix.Equals("F") || prefix.Equals("G"))
                {
                uiField = G.UiClass.doubletextbox.ToString();
                }
            else if (prefix.Equals("I"))
                {
                uiField = G.UiClass.droplist.ToString();
                }
            else if (prefix.Equals("L"))
                {
                uiField = G.UiClass.integertextbox.ToString();
                }
            else if (prefix.Equals("P"))
                {
                uiField = G.UiClass.timeelapsedtextbox.ToString();
                }
            else if (prefix.Equals("L"))
                {
                uiField = G.UiClass.droplist.ToString();
                }
            else if (prefix.Equals("Y"))
                {
                uiField = G.UiClass.droplist.ToString();
                }
            else if (prefix.Equals("C") || prefix.Equals("S"))
                {
                if (mapField.Equals("S_Code") || mapField.Equals("S_Description") || mapField.Equals("S_Summary"))
                    {
                    // do not add a standard list for text top - these are direct entry
                    uiField = G.UiClass.textbox.ToString();
                    }
                else
                    {
                    // Without a standard list code a C or S field keeps the default textbox. With
                    // one it becomes an editable combo, and isRestricted turns that into a fixed
                    // drop list, so "C_Status" with a list and isRestricted true gives droplist.
                    if (!string.IsNullOrEmpty(standardListCode))
                        {
                        uiField = G.UiClass.editcombo.ToString();
                        if (isRestricted)
                            {
                            uiField = G.UiClass.droplist.ToString();
                            }
                        }
                    }
                }

            return uiField;
            }

        /// <summary>
        /// Formats any value whose ToString parses as a date under the current thread culture; null
        /// or unparseable input gives "". The mask defaults to the current culture's short date
        /// pattern and then replaces ShortDatePattern in the chosen culture's format info, which
        /// the "d" format below prints with.
        /// </summary>
        public static string FormatNullableDateForUi(object value, string dateMask, string culture)
            {
            var result = "";
            if (value != null)
                {
                if (string.IsNullOrEmpty(dateMask))
                    {
                    dateMask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    }
                if (DateTime.TryParse(value.ToString(), out DateTime dt))
                    {
                    // The CultureInfo is built with useUserOverride false, so the machine user's
                    // regional customisations do not change the output. The culture name must be
                    // valid, or this constructor throws.
                    var dateFormatInfo = new System.Globalization.CultureInfo(culture, false).DateTimeFormat;

                    // override the full-replace mask
                    if (dateMask.Length > 0)
                        {
                        dateFormatInfo.ShortDatePattern = dateMask;
                        }
                    // Years outside G.MinHcYear to G.MaxHcYear throw with the G error messages
                    // instead of returning text, so an out-of-range date surfaces as an exception
                    // at display time.
                    if (dt.Year < G.MinHcYear)
                        {
                        throw new Exception(G.ErrorDateTooLowForGarveviaDb);
                        }
                    if (dt.Year > G.MaxHcYear)
                        {
                        throw new Exception(G.ErrorDateTooHighForGarveviaDb);
                        }
                    result = dt.ToString("d", dateFormatInfo);
                    }
                }
            return result;
            }

        /// <summary>
        /// Splits "h:m" text into zero-padded hour and minute strings, so "5:7" gives "005" and
        /// "07", and "12" gives "012" and "00". Empty input, or parts that do not parse as
        /// integers, leave 0, so "abc" gives "000" and "00". Only the first two colon-separated
        /// parts are read.
        /// </summary>
        public static void TimePeriodAsHourMinStrings(string s, out string hours, out string minutes)
            {
            var h = 0;
            var m = 0;
            if (!string.IsNullOrEmpty(s))
                {
                var parts = s.Split(new[] { ':' });
                var sHours = parts[0];
                var sMins = parts.Length > 1 ? parts[1] : "";
                if (!string.IsNullOrEmpty(sHours))
                    {
                    if (int.TryParse(sHours, out int hrs))
                        {
                        h = hrs;
                        }
                    }
                if (!string.IsNullOrEmpty(sMins))
                    {
                    if (int.TryParse(sMins, out int mins))
                        {
                        m = mins;
                        }
                    }
                }

            // Hours pad to three digits and minutes to two, but larger values print in full, so
            // 1234 hours gives "1234".
            hours = string.Format("{0:000}", h);
            minutes = string.Format("{0:00}", m);
            }

        /// <summary>
        /// time format conversion for display on UI
        /// </summary>
        public static string FormatNullableTimeObjForUi(object value)
            {
            // Null gives "", and a value that does not parse gives G.DefaultTime. Otherwise 12 is
            // subtracted from afternoon hours to print a twelve-hour form, so 14:05:09 gives
            // "02:05:09 PM" and 09:30:00 gives "09:30:00 AM".
            if (value != null)
                {
                var result = G.DefaultTime;
                if (DateTime.TryParse(value.ToString(), out DateTime dt))
                    {
                    if (dt.Hour < 12)
                        {
                        result = dt.Hour.ToString("D2") + ":" + dt.Minute.ToString("D2") + ":" + dt.Second.ToString("D2") + " AM";
                        }
                    else
                        {
                        result = (dt.Hour - 12).ToString("D2") + ":" + dt.Minute.ToString("D2") + ":" + dt.Second.ToString("D2") + " PM";
                        }
                    }
                return result;
                }
            return "";
            }

        /// <summary>
        /// tweak to garvevia decimal format function
        /// </summary>
        public static string FormatDecimalDisplayWithRounding(string s, int n)
            {
            // A non-positive digit count falls back to 2 decimals. The text is parsed under the
            // current culture, and unparseable text leaves 0, so "abc" with n 3 gives "0.000". The
            // "N" format rounds and adds group separators, so "1234.5678" with n 2 gives
            // "1,234.57" under an English culture.
            if (n <= 0)
                {
                n = 2;
                }

            var d = default(decimal);

            if (!string.IsNullOrEmpty(s))
                decimal.TryParse(s, out d);

            return d.ToString("N" + n.ToString());
            }

        /// <summary>
        /// Follows the same rules as the decimal version but parses into a double, so very long
        /// inputs can lose digits before the rounding is applied.
        /// </summary>
        public static string FormatDoubleDisplayWithRounding(string s, int n)
            {
            if (n <= 0)
                {
                n = 2;
                }

            var d = 0.0;

            if (!string.IsNullOrEmpty(s))
                double.TryParse(s, out d);

            return d.ToString("N" + n.ToString());
            }

        /// <summary>
        /// Turns text holding a whole number of minutes into the period display, so "150" gives
        /// "0002:30". Empty text gives G.DefaultTimePeriodValue. Text that is not an integer, such
        /// as "2:30", throws instead of being converted.
        /// </summary>
        public static string FormatTimePeriodStrForUi(string s)
            {
            if (string.IsNullOrEmpty(s))
                {
                return G.DefaultTimePeriodValue;
                }
            if (int.TryParse(s, out int period))
                {
                return FormatTimePeriodForUi(period);
                }
            throw new Exception("FormatTimePeriodStrForUi error formatting " + s);
            }

        /// <summary>
        /// Applies the same rule to an object: null or empty text gives the default period, an
        /// integer minute count is formatted through FormatTimePeriodForUi, and anything else
        /// throws with the value in the message.
        /// </summary>
        public static string FormatTimePeriodObjForUi(object o)
            {
            if (o == null) return G.DefaultTimePeriodValue;
            if (string.IsNullOrEmpty(o.ToString())) return G.DefaultTimePeriodValue;
            var result = 0;
            if (int.TryParse(o.ToString(), out result))
                {
                return FormatTimePeriodForUi(result);
                }
            throw new Exception("FormatTimePeriodObjForUi error formatting " + o.ToString());
            }

        /// <summary>
        /// Decides whether a form field must be filled for an entity by matching exact map field
        /// names. Every entity branch requires S_Code, most also S_Description, and Problem uses
        /// S_Summary instead. WorkOrder with "D_ServiceDate" returns true, while Asset with the
        /// same field returns false. Empty fields are never mandatory, and unlisted entity types
        /// use the code and description rule.
        /// </summary>
        public static bool GetIsMandatory(G.Entities type, string mapField)
            {
            if (string.IsNullOrEmpty(mapField))
                {
                return false;
                }

            var isMandatory = false;

            if (type == G.Entities.Asset)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Barcode") || mapField.Equals("S_Description") || mapField.Equals("S_AssetTypeName");
                }
            else if (type == G.Entities.AssetType)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.CostCentre)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Barcode") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.Location)
                {
                isMandatory = mapField.Equals("S_Code") | mapField.Equals("S_Barcode") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.People)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Barcode") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.Problem)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Summary") || mapField.Equals("S_ProblemTypeName") || mapField.Equals("S_CallerName") || mapField.Equals("S_CallerName");
                }
            else if (type == G.Entities.Product)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Barcode") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.Stock)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Description") || mapField.Equals("S_StockTypeName");
                }
            else if (type == G.Entities.Supplier)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Description");
                }
            else if (type == G.Entities.WorkOrder)
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Description") || mapField.Equals("S_AssignedTo") || mapField.Equals("D_ServiceDate") || mapField.Equals("T_ServiceTime");
                }
            else
                {
                isMandatory = mapField.Equals("S_Code") || mapField.Equals("S_Description");
                }

            return isMandatory;
            }

        public static bool IsDropListDescriptionField(string mapField)
            {
            // check for fields where the input is a drop-list but the name is not descriptive
            if (string.IsNullOrEmpty(mapField))
                {
                return false;
                }

            // Only exact, case-sensitive matches count. Several of these names, such as
            // S_StatusName, S_ConditionName and S_LocationFloorName, are also resolved to their
            // lookup list by GetDropListType.
            bool r =
                mapField.Equals("S_StatusName") ||
                mapField.Equals("S_AssetClassName") ||
                mapField.Equals("S_MaintClassName") ||
                mapField.Equals("S_DisposalStatusName") ||
                mapField.Equals("S_DepreciationName") ||
                mapField.Equals("S_ConditionName") ||
                mapField.Equals("S_EscalationStatusName") ||
                mapField.Equals("S_PriorityName") ||
                mapField.Equals("S_ResolutionName") ||
                mapField.Equals("S_Maintenance") ||
                mapField.Equals("S_LocationFloorName");

            return r;
            }

        /// <summary>
        /// Picks which lookup list feeds a drop list for a map field. Most fields map to one list
        /// whatever the entity. The status fields depend on the entity being Asset, Problem or
        /// WorkOrder, and S_Type depends on it being StockItem or Problem. Any other combination,
        /// and an empty field, gives G.Entities.None, so "C_Status" on a Problem gives
        /// ProblemStatus but on Stock gives None.
        /// </summary>
        public static G.Entities GetDropListType(G.Entities type, string mapField)
            {
            var dropListType = G.Entities.None;

            if (string.IsNullOrEmpty(mapField))
                {
                return dropListType;
                }

            if (mapField.Equals("C_AeStatusCode"))
                {
                dropListType = G.Entities.AssetStatus;
                }
            else if (mapField.Equals("C_Status") || mapField.Equals("S_StatusName"))
                {
                if (type == G.Entities.Asset)
                    {
                    dropListType = G.Entities.AssetStatus;
                    }
                else if (type == G.Entities.Problem)
                    {
                    dropListType = G.Entities.ProblemStatus;
                    }
                else if (type == G.Entities.WorkOrder)
                    {
                    dropListType = G.Entities.WorkOrderStatus;
                    }
                }
            else if (mapField.Equals("C_Depreciation"))
                {
                dropListType = G.Entities.AssetDepreciateStatus;
                }
            else if (mapField.Equals("C_DisposalStatus") || mapField.Equals("C_AeDisposalStatusCode"))
                {
                dropListType = G.Entities.AssetDisposeStatus;
                }
            else if (mapField.Equals("C_FinanceFlag") || mapField.Equals("C_AeFinanceFlagCode"))
                {
                dropListType = G.Entities.AssetFinancialStatus;
                }
            else if (mapField.Equals("C_LeasePeriod"))
                {
                dropListType = G.Entities.LeasePeriod;
                }
            else if (mapField.Equals("C_Maintenance"))
                {
                // C_Maintenance shares the AssetMaintCondition list with S_Condition further down,
                // while C_MaintPeriod uses the separate Maintenance list.
                dropListType = G.Entities.AssetMaintCondition;
                }
            else if (mapField.Equals("C_MaintPeriod"))
                {
                dropListType = G.Entities.Maintenance;
                }
            else if (mapField.Equals("S_Condition") || mapField.Equals("S_ConditionName"))
                {
                dropListType = G.Entities.AssetMaintCondition;
                }
            else if (mapField.Equals("C_EscalationStatus") || mapField.Equals("S_Escalation") || mapField.Equals("S_EscalationName"))
                {
                dropListType = G.Entities.ProblemEscalationStatus;
                }
            else if (mapField.Equals("S_Priority"))
                {
                dropListType = G.Entities.ProblemPriority;
                }
            else if (mapField.Equals("S_Category"))
                {
                dropListType = G.Entities.WorkOrderCategory;
                }
            else if (mapField.Equals("S_LocationFloorCode") || mapField.Equals("S_LocationFloorName"))
                {
                dropListType = G.Entities.LocationFloor;
                }
            else if (mapField.Equals("S_Type"))
                {
                if (type == G.Entities.StockItem)
                    {
                    dropListType = G.Entities.StockType;
                    }
                else if (type == G.Entities.Problem)
                    {
                    dropListType = G.Entities.ProblemType;
                    }
                }
            return dropListType;
            }

        /// <summary>
        /// gets the UI property name from the map by matching the field against the map values
        /// </summary>
        public static string GetPropertyNameFromMap(Dictionary<string, string> fieldMaps, string mapField)
            {
            var s = "";
            if (!string.IsNullOrEmpty(mapField))
                {
                // A field starting with '#' is returned unchanged instead of being looked up. The
                // special search names that IsSpecialCaseFilter checks all have this form.
                if (mapField.StartsWith("#"))
                    {
                    s = mapField;
                    }
                else
                    {
                    // The map is searched by value, not by key, so this is a reverse lookup
                    // costing one pass. If two properties map to the same field, the first one
                    // enumerated wins, and no match leaves "".
                    foreach (var kp in fieldMaps)
                        {
                        if (kp.Value.Equals(mapField))
                            {
                            s = kp.Key;
                            break;
                            }
                        }
                    }
                }
            return s;
            }

        /// <summary>
        /// converts a hex string into text, returns null when the input is not valid hex
        /// </summary>
        public static string HexStringToASCIIString(string hexString)
            {
            var output = "";
            if (string.IsNullOrEmpty(hexString))
                {
                return output;
                }

            try
                {
                // convert special characters
                for (var i = 0; i < hexString.Length / 2; i++)
                    {
                    // Each pair of hex digits becomes one character, so "4142" gives "AB". With an
                    // odd length the last lone digit is ignored, because the loop runs Length / 2
                    // times.
                    var hexChar = hexString.Substring(i * 2, 2);
                    // Convert.ToInt32 throws on a non-hex pair such as "zz", and the catch turns
                    // that into a null result. Pair values never exceed 0xFF, so ConvertFromUtf32
                    // always receives a valid code point here.
                    var charValue = Convert.ToInt32(hexChar, 16);
                    output += char.ConvertFromUtf32(charValue);
                    }
                }
            catch
                {
                output = null;
                }
            return output;
            }

        /// <summary>
        /// Reverses the hex decoding. Each character's code is written as lower-case hex with no
        /// padding, so "AB" gives "4142", but a character below 0x10, such as a tab, gives a single
        /// digit. Empty input gives "", and any exception gives null.
        /// </summary>
        public static string RfidAsciiStringToHex(string s)
            {
            if (string.IsNullOrEmpty(s))
                {
                return "";
                }
            try
                {
                var sb = new StringBuilder();
                foreach (var c in s)
                    {
                    sb.Append(Convert.ToInt32(c).ToString("x"));
                    }

                return sb.ToString();
                }
            catch
                {
                return null;
                }
            }

        /// <summary>
        /// translates the enums into the current user's language
        /// </summary>
        public static List<ShortListItem> GetTranslatedFilters(Type type, Dictionary<int, string> operText)
            {
            // FilterOptions decides which operators apply to the type. Each operator becomes a
            // ShortListItem whose Code is the enum name and whose Description starts as the dummy
            // text from GetDummyKeyText, so "Contains" starts as "zCONTAINSz".
            var filterOptions = new FilterOptions();
            var filters = filterOptions.GetFilters(type);
            var translatedFilters = new List<ShortListItem>();

            foreach (var filter in filters)
                {
                string key = filter.ToString();
                var description = GetDummyKeyText(key);

                // the dummy value has no mapping

                if (operText != null)
                    {
                    // When translations are supplied, the operator name is parsed back to the enum
                    // and its text is read by a fixed numeric key. An operator outside this chain,
                    // such as SqlIn, keeps its dummy text, as does every item when operText is
                    // null.
                    try
                        {
                        var filterOperator = (G.FilterOperators)Enum.Parse(typeof(G.FilterOperators), key);
                        if (filterOperator == G.FilterOperators.Equal) description = operText[30215];
                        else if (filterOperator == G.FilterOperators.NotEqual) description = operText[30216];
                        else if (filterOperator == G.FilterOperators.GreaterThanEqual) description = operText[30217];
                        else if (filterOperator == G.FilterOperators.LessThanEqual) description = operText[30218];
                        else if (filterOperator == G.FilterOperators.LessThan) description = operText[30219];
                        else if (filterOperator == G.FilterOperators.GreaterThan) description = operText[30220];
                        else if (filterOperator == G.FilterOperators.Contains) description = operText[30221];
                        else if (filterOperator == G.FilterOperators.Exactly) description = operText[30222];
                        else if (filterOperator == G.FilterOperators.NotContains) description = operText[30223];
                        else if (filterOperator == G.FilterOperators.DateIsEqualTo) description = operText[30224];
                        else if (filterOperator == G.FilterOperators.DateIsNotEqualTo) description = operText[30225];
                        else if (filterOperator == G.FilterOperators.IsWithinTheRange) description = operText[30226];
                        else if (filterOperator == G.FilterOperators.IsOutsideTheRange) description = operText[30227];
                        else if (filterOperator == G.FilterOperators.DateIsWithinTheRelativeRange) description = operText[30228];
                        else if (filterOperator == G.FilterOperators.DateIsOutsideTheRelativeRange) description = operText[30229];
                        }
                    catch
                        {
                        // A key missing from operText throws KeyNotFoundException, and a name that
                        // is not a FilterOperators value makes Enum.Parse throw. Both end here, so
                        // one bad entry marks only its own item and the rest of the list is still
                        // built.
                        description = "Error: finding operator";
                        }
                    }
                translatedFilters.Add(new ShortListItem() { Code = key, Description = description });
                }
            return translatedFilters;
            }

        /// <summary>
        /// True only for Asset, Problem, Stock and WorkOrder; every other entity type, None
        /// included, gives false.
        /// </summary>
        public static bool HasSimpleFilter(G.Entities type)
            {
            bool r = (type == G.Entities.Asset || type == G.Entities.Problem || type == G.Entities.Stock || type == G.Entities.WorkOrder);
            return r;
            }

        /// <summary>
        /// Converts a numeric list-type code from GarveviaConstants into the entity it lists. Each
        /// entity has a plain list code and a name list code that both map to it. The no-list code,
        /// the code/description-list code and any unmatched value give G.Entities.None. The service
        /// table codes map to AssetServiceLevel and the project codes to WorkOrderProject.
        /// </summary>
        public static G.Entities GetTypeFromHcType(short uiSelectType)
            {
            var type = G.Entities.None;

            if (uiSelectType == GarveviaConstants.cNoList || uiSelectType == GarveviaConstants.cCodeDescriptionList)
                {
                return type;
                }

            // specific assets
            if (uiSelectType == GarveviaConstants.cAssetNameList || uiSelectType == GarveviaConstants.cAssetList)
                {
                type = G.Entities.Asset;
                }
            else if (uiSelectType == GarveviaConstants.cProblemList || uiSelectType == GarveviaConstants.cProblemNameList)
                {
                type = G.Entities.Problem;
                }
            else if (uiSelectType == GarveviaConstants.cStockList || uiSelectType == GarveviaConstants.cStockNameList)
                {
                type = G.Entities.Stock;
                }
            else if (uiSelectType == GarveviaConstants.cWorkOrderList || uiSelectType == GarveviaConstants.cWorkOrderNameList)
                {
                type = G.Entities.WorkOrder;
                }
            else if (uiSelectType == GarveviaConstants.cAssetTypeList || uiSelectType == GarveviaConstants.cAssetTypeNameList)
                {
                type = G.Entities.AssetType;
                }
            else if (uiSelectType == GarveviaConstants.cAssetTypeFolderList || uiSelectType == GarveviaConstants.cAssetTypeFolderNameList)
                {
                type = G.Entities.AssetTypeFolder;
                }
            else if (uiSelectType == GarveviaConstants.cCostCentreList || uiSelectType == GarveviaConstants.cCostCentreNameList)
                {
                type = G.Entities.CostCentre;
                }
            else if (uiSelectType == GarveviaConstants.cCostCentreFolderList || uiSelectType == GarveviaConstants.cCostCentreFolderNameList)
                {
                type = G.Entities.CostCentreFolder;
                }
            else if (uiSelectType == GarveviaConstants.cLocationList || uiSelectType == GarveviaConstants.cLocationNameList)
                {
                type = G.Entities.Location;
                }
            else if (uiSelectType == GarveviaConstants.cLocationFolderList || uiSelectType == GarveviaConstants.cLocationFolderNameList)
                {
                type = G.Entities.LocationFolder;
                }
            else if (uiSelectType == GarveviaConstants.cPeopleList || uiSelectType == GarveviaConstants.cPeopleNameList)
                {
                type = G.Entities.People;
                }
            else if (uiSelectType == GarveviaConstants.cPeopleFolderList || uiSelectType == GarveviaConstants.cPeopleFolderNameList)
                {
                type = G.Entities.PersonFolder;
                }
            else if (uiSelectType == GarveviaConstants.cProductList || uiSelectType == GarveviaConstants.cProductNameList)
                {
                type = G.Entities.Product;
                }
            else if (uiSelectType == GarveviaConstants.cProductFolderList || uiSelectType == GarveviaConstants.cProductFolderNameList)
                {
                type = G.Entities.ProductFolder;
                }
            else if (uiSelectType == GarveviaConstants.cSupplierList || uiSelectType == GarveviaConstants.cSupplierNameList)
                {
                type = G.Entities.Supplier;
                }
            else if (uiSelectType == GarveviaConstants.cSupplierFolderList || uiSelectType == GarveviaConstants.cSupplierFolderNameList)
                {
                type = G.Entities.SupplierFolder;
                }
            else if (uiSelectType == GarveviaConstants.cProblemTypeList || uiSelectType == GarveviaConstants.cProblemTypeNameList)
                {
                type = G.Entities.ProblemType;
                }
            else if (uiSelectType == GarveviaConstants.cProblemTypeFolderList || uiSelectType == GarveviaConstants.cProblemTypeFolderNameList)
                {
                type = G.Entities.ProblemTypeFolder;
                }
            else if (uiSelectType == GarveviaConstants.cStockTypeList || uiSelectType == GarveviaConstants.cStockTypeNameList)
                {
                type = G.Entities.StockType;
                }
            else if (uiSelectType == GarveviaConstants.cStockTypeFolderList || uiSelectType == GarveviaConstants.cStockTypeFolderNameList)
                {
                type = G.Entities.StockTypeFolder;
                }
            else if (uiSelectType == GarveviaConstants.cServiceTableList || uiSelectType == GarveviaConstants.cServiceTableNameList)
                {
                type = G.Entities.AssetServiceLevel;
                }
            else if (uiSelectType == GarveviaConstants.cProjectList || uiSelectType == GarveviaConstants.cProjectNameList)
                {
                type = G.Entities.WorkOrderProject;
                }
            else if (uiSelectType == GarveviaConstants.cAssetClassList || uiSelectType == GarveviaConstants.cAssetClassNameList)
                {
                type = G.Entities.AssetClasses;
                }
            else if (uiSelectType == GarveviaConstants.cProblemClassList || uiSelectType == GarveviaConstants.cProblemClassNameList)
                {
                type = G.Entities.ProblemPresetClasses;
                }
            else if (uiSelectType == GarveviaConstants.cWorkOrderClassList || uiSelectType == GarveviaConstants.cWorkOrderClassNameList)
                {
                type = G.Entities.WorkOrderPresetClasses;
                }

            return type;
            }

        /// <summary>
        /// resolves the display text for a respon from the drop list cache
        /// </summary>
        public static string GetPresetDropListText(IPresetItem p, string uiValue)
            {
            // The raw UI value is the fallback, with null turned into "". A preset without list
            // data, or a value that is not one of the list codes, is therefore shown as typed.
            var response = uiValue ?? "";
            if (p == null) return response;
            if (p.StandardListData == null) return response;
            if (p.StandardListData.Count == 0) return response;

            // check the code and return the description
            foreach (var key in p.StandardListData.Keys)
                {
                // Keys are compared with object Equals, so a list keyed by anything other than
                // strings never matches the string value. The matching entry's value is cast to
                // string, which throws if it holds a non-string object.
                if (key.Equals(uiValue))
                    {
                    response = (string)p.StandardListData[key];
                    break;
                    }
                }

            return response;
            }

        /// <summary>
        /// Builds the starting search for a list screen: a Code Contains filter with an empty
        /// value, the default order clause from G, and DateCreated set to two days before the
        /// current local time.
        /// </summary>
        public static EntitySearch CreateDefaultEntitySearch(G.Entities type)
            {
            var d = DateTime.Now.AddDays(-2);
            var search = new EntitySearch() { DataType = type, DateCreated = d };
            search.SearchFilterExpression.Add(new ListFilterItem()
                {
                Operator = G.FilterOperators.Contains.ToString(),
                Property = "Code",
                Value = ""
                });
            search.SearchOrderByExpression = G.DefaultOrderByClause;
            return search;
            }

        /// <summary>
        /// Looks up the map field in the schema and reports whether ordering by it is allowed. No
        /// match, or an empty map field, leaves ordering disallowed and the field as "". The schema
        /// must be non-null whenever a map field is supplied.
        /// </summary>
        public static void GetOrderBySettingsFromSchema(string orderByMapField, List<SearchFilterExtended> schema, out bool isAllowOrderBy, out string orderbyfield)
            {
            isAllowOrderBy = false;
            orderbyfield = "";
            if (!string.IsNullOrEmpty(orderByMapField))
                {
                foreach (var filter in schema)
                    {
                    if (filter.MapField.Equals(orderByMapField))
                        {
                        orderbyfield = filter.MapField;
                        isAllowOrderBy = filter.IsAllowOrderBy;
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Translates a UI property name into its map field by scanning the schema. When there is
        /// no schema, it is empty, or nothing matches, the property name itself is returned, so the
        /// result is never null for a non-null input.
        /// </summary>
        public static string GetMapFieldFromSchema(string propName, List<SearchFilterExtended> schema)
            {
            var mapField = propName;
            if (!String.IsNullOrEmpty(propName) && schema != null && schema.Any())
                {
                foreach (var item in schema)
                    {
                    if (item.Property.Equals(propName))
                        {
                        mapField = item.MapField;
                        break;
                        }
                    }
                }
            return mapField;
            }

        /// <summary>
        /// calculates the map name for a global preset
        /// </summary>
        public static string CalcGlobalPresetMapName(string typeChar, string presetCode)
            {
            // Builds the hash-style name for a global preset from its data-type letter and preset
            // code, so "D" and "X1" give "D_GPItemDate#X1". Letters other than the eight listed,
            // including "I" and "Y", fall back to the text form. IsFieldGlobalPreset detects the
            // "GPItem" part, and GetPresetKeyFromHashProperty recovers the code after '#'.
            var globalMapName = "";
            if (typeChar.Equals("S"))
                {
                globalMapName = "S_GPItemText#" + presetCode;
                }
            else if (typeChar.Equals("D"))
                {
                globalMapName = "D_GPItemDate#" + presetCode;
                }
            else if (typeChar.Equals("T"))
                {
                globalMapName = "T_GPItemTime#" + presetCode;
                }
            else if (typeChar.Equals("L"))
                {
                globalMapName = "L_GPItemLong#" + presetCode;
                }
            else if (typeChar.Equals("F"))
                {
                globalMapName = "F_GPItemDouble#" + presetCode;
                }
            else if (typeChar.Equals("M"))
                {
                globalMapName = "M_GPItemCurrency#" + presetCode;
                }
            else if (typeChar.Equals("G"))
                {
                globalMapName = "G_GPItemGPS#" + presetCode;
                }
            else if (typeChar.Equals("P"))
                {
                globalMapName = "P_GPItemPeriod#" + presetCode;
                }
            else
                {
                globalMapName = "S_GPItemText#" + presetCode;
                }

            return globalMapName;
            }


        /// <summary>
        /// calculates the map name for a standard preset
        /// </summary>
        public static string CalcStandardPresetMapName(string typeChar, string presetCode)
            {
            // Uses the same scheme for standard presets with "PresetItem" in place of "GPItem", so
            // "L" and "X1" give "L_PresetItemLong#X1". IsFieldStandardPreset keys on that part,
            // and unknown letters again fall back to text.
            var standardMapName = "";
            if (typeChar.Equals("S"))
                {
                standardMapName = "S_PresetItemText#" + presetCode;
                }
            else if (typeChar.Equals("D"))
                {
                standardMapName = "D_PresetItemDate#" + presetCode;
                }
            else if (typeChar.Equals("T"))
                {
                standardMapName = "T_PresetItemTime#" + presetCode;
                }
            else if (typeChar.Equals("L"))
                {
                standardMapName = "L_PresetItemLong#" + presetCode;
                }
            else if (typeChar.Equals("F"))
                {
                standardMapName = "F_PresetItemDouble#" + presetCode;
                }
            else if (typeChar.Equals("M"))
                {
                standardMapName = "M_PresetItemCurrency#" + presetCode;
                }
            else if (typeChar.Equals("G"))
                {
                standardMapName = "G_PresetItemGPS#" + presetCode;
                }
            else if (typeChar.Equals("P"))
                {
                standardMapName = "P_PresetItemPeriod#" + presetCode;
                }
            else
                {
                standardMapName = "S_PresetItemText#" + presetCode;
                }

            return standardMapName;
            }

        /// <summary>
        /// Returns the first letter of a field name, which other methods here use as the data-type
        /// letter, so "T_ServiceTime" gives "T". Null or empty input gives "".
        /// </summary>
        public static string GetHungarianFromFieldName(string fieldName)
            {
            if (string.IsNullOrEmpty(fieldName))
                {
                return "";
                }

            return fieldName.Substring(0, 1);
            }

        /// <summary>
        /// Given an object, return a dictionary of its properties and the corresponding xml field names.
        /// </summary>
        public static Dictionary<string, string> FieldMapping<T>()
            {
            // Reflects over the public properties of T and keeps only those carrying a DataMapping
            // attribute. The result is keyed by property name with the attribute's FullName as the
            // value, and entries whose ShortName is "S_Dummy" are left out.
            var result = new Dictionary<string, string>();
            var properties = new List<PropertyInfo>(typeof(T).GetProperties());

            foreach (var info in properties)
                {
                // get the attribute
                var attribute = info.GetCustomAttributes(true).FirstOrDefault(m => m.GetType() == typeof(DataMapping)) as DataMapping;

                if (attribute != null)
                    {
                    if (!attribute.ShortName.Equals("S_Dummy"))
                        {
                        // The property-to-field shape built here is the one GetPropertyNameFromMap
                        // searches in reverse, by value.
                        result.Add(info.Name, attribute.FullName);
                        }
                    }
                }
            return result;
            }

        /// <summary>
        /// parses a time as a duration from text into the number of minutes
        /// </summary>
        public static int FormatTimePeriodForSqlQuery(string value)
            {
            var period = 0;
            string[] parts = null;
            var sHours = "0";
            var sMins = "0";
            int hours = 0;
            int mins = 0;
            if (string.IsNullOrEmpty(value))
                {
                period = 0;
                }
            else if (value.Contains(":"))
                {
                // The colon form is read as hours and minutes, so "2:30" gives 150. A part that is
                // empty or not an integer counts as 0, so ":45" gives 45.
                parts = value.Split(new[] { ':' });
                sHours = parts[0];
                sMins = parts[1];
                if (!string.IsNullOrEmpty(sHours))
                    {
                    if (int.TryParse(sHours, out hours))
                        {
                        }
                    }
                if (!string.IsNullOrEmpty(sMins))
                    {
                    if (int.TryParse(sMins, out mins))
                        {
                        }
                    }
                period = (hours * 60) + mins;
                }
            else if (value.Contains("."))
                {
                // The dot form is read the same way, as hours and minutes rather than a decimal
                // fraction, so "2.30" gives 150 and "1.5" gives 65.
                parts = value.Split(new[] { '.' });
                sHours = parts[0];
                sMins = parts[1];
                if (!string.IsNullOrEmpty(sHours))
                    {
                    if (int.TryParse(sHours, out hours))
                        {
                        }
                    }
                if (!string.IsNullOrEmpty(sMins))
                    {
                    if (int.TryParse(sMins, out mins))
                        {
                        }
                    }
                period = (hours * 60) + mins;
                }
            else
                {
                // A plain number is whole hours, so "3" gives 180. Non-numeric text such as "abc"
                // gives 0, as does empty input.
                if (int.TryParse(value, out int h))
                    {
                    period = h * 60;
                    }
                }
            return period;
            }

        /// <summary>
        /// Prepares a pair of UI filter values for SQL according to the data-type letter. Dates and
        /// times are reformatted to the fixed storage masks through GetDate and GetTime, which give
        /// null for empty or unparseable text. Periods replace empty values with "0". Numbers, text
        /// and char codes pass through unchanged. The hungarian argument must be non-null.
        /// </summary>
        public static void FormatUiValsForCustomSQL(string hungarian, string val1, string val2, out string s1, out string s2)
            {
            s1 = val1;
            s2 = val2;

            if (hungarian.Equals("D"))
                {
                s1 = GetDate(val1);
                s2 = GetDate(val2);
                }
            else if (hungarian.Equals("T"))
                {
                s1 = GetTime(val1);
                s2 = GetTime(val2);
                }
            else if (hungarian.Equals("P"))
                {
                // For periods an empty value becomes "0", and a non-empty value is passed on as
                // given, whether or not it is an integer.
                if (string.IsNullOrEmpty(val1))
                    {
                    s1 = "0";
                    }
                if (string.IsNullOrEmpty(val2))
                    {
                    s2 = "0";
                    }
                // convert times
                if (int.TryParse(val1, out int v))
                    {
                    s1 = val1;
                    }
                if (int.TryParse(val2, out v))
                    {
                    s2 = val2;
                    }
                }
            else if (IsMapNumericField(hungarian) || hungarian.Equals("S") || hungarian.Equals("C"))
                {
                // nothing needed ...
                }
            }
        /// <summary>
        /// expects preset_prop_ID so reverse lookup
        /// </summary>
        public static string GetGlobalPresetMapCode(string property)
            {
            // Only a name with exactly one underscore yields a key, namely the text after it, so
            // "preset_ABC" gives "ABC". Both "a_b_c" and a name without '_' give "". The property
            // must be non-null.
            var presetKey = "";

            var parts = property.Split(new[] { '_' });

            if (parts.Count() == 2)
                {
                presetKey = parts[1];
                }

            return presetKey;
            }

        /// <summary>
        /// HasPresetClass further down accepts these same entity types plus ProblemAction.
        /// </summary>
        public static bool IsAllowPresets(G.Entities type)
            {
            bool r =
                type == G.Entities.Asset ||
                type == G.Entities.AssetType ||
                type == G.Entities.CostCentre ||
                type == G.Entities.Location ||
                type == G.Entities.People ||
                type == G.Entities.Problem ||
                type == G.Entities.Product ||
                type == G.Entities.WorkOrder;
            return r;
            }

        /// <summary>
        /// Names the preset data column that holds an answer of the given type letter, so "M" gives
        /// "M_DataCurrency". Empty input is treated as "S". "I" and "L" share the long column, and
        /// "S", "C", "Y" or any other letter stay on the text column "S_DATATEXT".
        /// </summary>
        public static string GetTypePresetFieldName(string hungarianKey)
            {
            var fieldName = "S_DATATEXT";
            // detect and switch preset types
            if (string.IsNullOrEmpty(hungarianKey))
                {
                hungarianKey = "S";
                }

            if (hungarianKey.Equals("D"))
                {
                fieldName = "D_DataDate";
                }
            else if (hungarianKey.Equals("T"))
                {
                fieldName = "T_DataTime";
                }
            else if (hungarianKey.Equals("P"))
                {
                fieldName = "P_DataPeriod";
                }
            else if (hungarianKey.Equals("M"))
                {
                fieldName = "M_DataCurrency";
                }
            else if (hungarianKey.Equals("F"))
                {
                fieldName = "F_DataDouble";
                }
            else if (hungarianKey.Equals("G"))
                {
                fieldName = "G_DataGPS";
                }
            else if (hungarianKey.Equals("I") || hungarianKey.Equals("L"))
                {
                fieldName = "L_DataLong";
                }
            return fieldName;
            }

        public static bool IsFieldPresetSearch(string property)
            {
            if (string.IsNullOrEmpty(property))
                {
                return false;
                }

            // True for the three catch-all preset searches and for any name built by
            // CalcGlobalPresetMapName or CalcStandardPresetMapName, since those contain "GPItem"
            // or "PresetItem". Each test is a case-sensitive substring match anywhere in the text.
            bool r =
                property.Contains("#SearchAllPresets") ||
                property.Contains("#SearchAllGlobalPresets") ||
                property.Contains("#SearchAllStandardPresets") ||
                property.Contains("PresetItem") ||
                property.Contains("GPItem");

            return r;
            }

        /// <summary>
        /// Matches names from CalcGlobalPresetMapName. The catch-all "#SearchAllGlobalPresets" does
        /// not contain "GPItem", so it returns false here.
        /// </summary>
        public static bool IsFieldGlobalPreset(string property)
            {
            if (string.IsNullOrEmpty(property))
                {
                return false;
                }
            return property.Contains("GPItem");
            }

        /// <summary>
        /// Matches names from CalcStandardPresetMapName. "#SearchAllStandardPresets" and
        /// "#SearchAllPresets" return false because neither contains "PresetItem".
        /// </summary>
        public static bool IsFieldStandardPreset(string property)
            {
            if (string.IsNullOrEmpty(property))
                {
                return false;
                }
            return property.Contains("PresetItem");
            }

        /// <summary>
        /// Builds a query that returns distinct entity codes from HC_PRESETS whose preset answers
        /// satisfy one filter. The entity type becomes its short code through EnumHelper. The mode
        /// then limits S_TYPEKEY to the entity's class, to the global class, or away from the
        /// global class. The operator adds the comparison on the given column, and a preset key
        /// finally limits S_ITEM.
        /// </summary>
        public static string GetPresetSQL(G.Entities type, G.PresetFilterQueryMode mode, string classCode, string globalClass, string oper, string val, string val2, string presetkey, string field, bool isNumeric)
            {
            // translate the entity type
            var entType = EnumHelper.GetMapping(type);

            // An entity type with no short code stops here, because the S_TYPE condition cannot be
            // built without it.
            if (string.IsNullOrEmpty(entType))
                {
            throw new Exception("Entity two-letter code required and not supplied!");}

            // G.HcDomainString is joined in before string.Format runs, so it needs to hold its
            // value already. GetGarveviaDbDomain is the method here that sets it.
            var sql = string.Format(@"SELECT DISTINCT(S_CODE) FROM " + G.HcDomainString + "HC_PRESETS WHERE S_TYPE = '{0}'", entType);

            // In AnyPreset and StandardPresets modes, a class code restricts the search to that
            // class. Without a class code, StandardPresets excludes the global class, whereas
            // AnyPreset adds no class condition, so answers under any class stay in range. With
            // neither code, no class condition is added at all.
            if (mode == G.PresetFilterQueryMode.AnyPreset || mode == G.PresetFilterQueryMode.StandardPresets)
                {
                // STANDARD PRESETS
                if (!string.IsNullOrEmpty(classCode))
                    {
                    // search this entity class answers only
                    sql += string.Format(" AND S_TYPEKEY = '{0}' ", FormatUiTextForSql(classCode));
                    }
                else
                    {
                    // search entities without the global class
                    if (!string.IsNullOrEmpty(globalClass))
                        {
                        if (mode == G.PresetFilterQueryMode.AnyPreset)
                            {
                            //...we need items which are not globals already so leave the class blank
                            // so that the classless-end of the union gobbles up the data
                            }
                        else
                            {
                            sql += string.Format(" AND NOT S_TYPEKEY = '{0}' ", FormatUiTextForSql(globalClass));
                            }
                        }
                    }
                }
            else if (mode == G.PresetFilterQueryMode.GlobalPresets)
                {
                // GLOBAL PRESETS
                sql += string.Format(" AND S_TYPEKEY = '{0}' ", FormatUiTextForSql(globalClass));
                }

            // add the comparison

            if (oper.Equals(G.FilterOperators.Contains.ToString()))
                {
                // Contains and NotContains wrap the escaped value in % wildcards, so val "ab"
                // gives "AND field LIKE '%ab%'". Only quotes are escaped, so % or _ inside the
                // value keep their LIKE meaning.
                sql += string.Format(" AND {0} LIKE '%{1}%' ", field, FormatUiTextForSql(val));
                }
            else if (oper.Equals(G.FilterOperators.NotContains.ToString()))
                {
                sql += string.Format(" AND NOT {0} LIKE '%{1}%' ", field, FormatUiTextForSql(val));
                }
            else if (oper.Equals(G.FilterOperators.Equal.ToString()))
                {
                // Numeric comparisons go through FormatNumberForSql and stay unquoted, which
                // throws for non-numeric input. Text comparisons are quoted with embedded quotes
                // doubled, so "O'Neil" becomes 'O''Neil'.
                if (isNumeric)
                    {
                    sql += string.Format(" AND {0} = {1} ", field, FormatNumberForSql(val));
                    }
                else
                    {
                    sql += string.Format(" AND {0} = '{1}' ", field, FormatUiTextForSql(val));
                    }
                }
            else if (oper.Equals(G.FilterOperators.NotEqual.ToString()))
                {
                if (isNumeric)
                    {
                    sql += string.Format(" AND NOT {0} = {1} ", field, FormatNumberForSql(val));
                    }
                else
                    {
                    sql += string.Format(" AND NOT {0} = '{1}' ", field, FormatUiTextForSql(val));
                    }
                }
            else if (oper.Equals(G.FilterOperators.IsWithinTheRange.ToString()))
                {
                if (isNumeric)
                    {
                    // The range operators use both val and val2, and BETWEEN includes both ends.
                    // Operators not handled in this chain, such as GreaterThan, add no comparison
                    // and leave only the type, class and item conditions.
                    sql += string.Format(" AND {0} BETWEEN {1} AND {2}", field, FormatNumberForSql(val), FormatNumberForSql(val2));
                    }
                else
                    {
                    sql += string.Format(" AND {0} BETWEEN '{1}' AND '{2}'", field, FormatUiTextForSql(val), FormatUiTextForSql(val2));
                    }
                }
            else if (oper.Equals(G.FilterOperators.IsOutsideTheRange.ToString()))
                {
                if (isNumeric)
                    {
                    sql += string.Format(" AND {0} NOT BETWEEN {1} AND {2}", field, FormatNumberForSql(val), FormatNumberForSql(val2));
                    }
                else
                    {
                    sql += string.Format(" AND {0} NOT BETWEEN '{1}' AND '{2}'", field, FormatUiTextForSql(val), FormatUiTextForSql(val2));
                    }
                }

            // preset item key
            if (!string.IsNullOrEmpty(presetkey))
                {
                // A preset key limits the match to one preset item. When it is empty, answers to
                // any item count.
                sql += string.Format(" AND S_ITEM = '{0}' ", FormatUiTextForSql(presetkey));
                }

            return sql;
            }

        /// <summary>
        /// Parses with the invariant culture and the Float style, so "1.5" and "1e3" are accepted
        /// and printed back as "1.5" and "1000". A comma decimal such as "1,5" fails, and any
        /// unparseable value throws rather than reaching the SQL text.
        /// </summary>
        private static string FormatNumberForSql(string value)
            {
            if (decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out decimal d))
                {
                return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            throw new Exception("Invalid numeric filter value " + value);
            }

        /// <summary>
        /// ensures nice column widths
        /// </summary>
        public static string GetColumnWidthAsPercentage(decimal pixelsWidth, decimal totalGridWidth, int roundTo)
            {
            // Converts a pixel width into a percentage string of the grid width, rounded to
            // roundTo decimals, so 100 of 300 with roundTo 1 gives "33.3%". Non-positive widths
            // give "0%". The decimal separator follows the current culture.
            var width = "0%";

            if (pixelsWidth <= 0)
                {
                return width;
                }

            // This check also covers a zero or negative grid width with a positive column width,
            // so the division below never sees a zero divisor.
            if (pixelsWidth >= totalGridWidth)
                {
                return "100%";
                }

            if (pixelsWidth > 0 && totalGridWidth > 0)
                {
                var i = pixelsWidth / totalGridWidth;
                i *= 100;
                width = Math.Round(i, roundTo).ToString() + "%";
                }

            return width;
            }

        /// <summary>
        /// calculates the default equal width for each column in the list (only used for data visualizer - tables created in code)
        /// </summary>
        public static decimal GetDefaultColumnPixelWidth(decimal desktopGridWidth, int colCount, int roundTo)
            {
            // A zero grid width is replaced by 198 pixels before sharing, so three columns get 66
            // each. A non-positive column count gives 10 instead of dividing. Math.Round on a
            // decimal rounds halves to even, so 49.5 with roundTo 0 becomes 50 and 48.5 becomes
            // 48.
            if (desktopGridWidth == 0)
                {
                desktopGridWidth = 198;
                }

            decimal width = 10m;
            if (colCount > 0)
                {
                width = Math.Round(desktopGridWidth / colCount, roundTo);
                }

            return width;
            }

        /// <summary>
        /// associates type to ui class - expects a hungarian key as its input
        /// </summary>
        public static string CalcDefaultPreferredUi(string hungarianKey)
            {
            // Uses the same letter-to-control table as GetDefaultUiClass but without the standard
            // list handling, so C and S always stay textbox. It compares the whole key, so it
            // expects a single letter: "D_Date" gives textbox, and a null key throws.
            var preferredUi = G.UiClass.textbox.ToString();
            if (hungarianKey.Equals("D"))
                {
                preferredUi = G.UiClass.selectdate.ToString();
                }
            else if (hungarianKey.Equals("T"))
                {
                preferredUi = G.UiClass.selecttime.ToString();
                }
            else if (hungarianKey.Equals("M"))
                {
                preferredUi = G.UiClass.currencytextbox.ToString();
                }
            else if (hungarianKey.Equals("F") || hungarianKey.Equals("G"))
                {
                preferredUi = G.UiClass.doubletextbox.ToString();
                }
            else if (hungarianKey.Equals("I"))
                {
                preferredUi = G.UiClass.droplist.ToString();
                }
            else if (hungarianKey.Equals("L"))
                {
                preferredUi = G.UiClass.integertextbox.ToString();
                }
            else if (hungarianKey.Equals("P"))
                {
                preferredUi = G.UiClass.timeelapsedtextbox.ToString();
                }
            else if (hungarianKey.Equals("Y"))
                {
                preferredUi = G.UiClass.droplist.ToString();
                }
            return preferredUi;
            }

        /// <summary>
        /// checks for the special search fields that are not a single mapped column
        /// </summary>
        public static bool IsSpecialCaseFilter(string fieldName)
            {
            if (string.IsNullOrEmpty(fieldName))
                {
                return false;
                }

            // Only exact matches count. All of these names start with '#', which is also the
            // prefix GetPropertyNameFromMap passes through unchanged.
            bool r =
                fieldName.Equals("#SearchAnyTextField") ||
                fieldName.Equals("#SearchMoreText") ||
                fieldName.Equals("#SearchAllGlobalPresets") ||
                fieldName.Equals("#SearchAllStandardPresets") ||
                fieldName.Equals("#SearchAllPresets");

            return r;
            }

        public static bool IsMapNumericField(string mapField)
            {
            if (string.IsNullOrEmpty(mapField))
                {
                return false;
                }

            // True for map fields beginning with G, I, L, M or F, which GetHcDataType maps to GPS,
            // int, long, currency and double. P, D, T, Y, C and S are not numeric here. It works
            // on a full name such as "M_Cost" as well as on a bare letter.
            bool r =
                mapField.StartsWith("G") ||
                mapField.StartsWith("I") ||
                mapField.StartsWith("L") ||
                mapField.StartsWith("M") ||
                mapField.StartsWith("F");

            return r;
            }

        public static string GetPresetKey(string property)
            {
            // Every call throws; preset keys are read with GetPresetKeyFromHashProperty instead.
            throw new Exception("Not supported July 2020 - replaced with GetPresetKeyFromHashProperty");
            }

        /// <summary>
        /// gets the preset key from the field hash grid field
        /// </summary>
        public static string GetPresetKeyFromHashProperty(string property)
            {
            // Takes the text after '#' from a hash name, so "S_PresetItemText#X1" gives "X1". A
            // null or empty name, a name without '#', or one with more than one '#' gives "000".
            var key = "000";
            if (!string.IsNullOrEmpty(property))
                {
                var f = property.Split(new[] { "#" }, StringSplitOptions.None);
                if (f.Length == 2)
                    key = f[1];
                }
            return key;
            }

        public static bool IsEntityTrackingThePageNumber(G.Entities type)
            {
            // True for Asset, Problem, ProblemAction, WorkOrder, WorkOrderAction, Stock and
            // DepreciationAsset only.
            bool r =
                type == G.Entities.Asset ||
                type == G.Entities.Problem ||
                type == G.Entities.ProblemAction ||
                type == G.Entities.WorkOrder ||
                type == G.Entities.WorkOrderAction ||
                type == G.Entities.Stock ||
                type == G.Entities.DepreciationAsset;
            return r;
            }

        public static bool HasPresetClass(G.Entities type)
            {
            // Accepts the same types as IsAllowPresets plus ProblemAction.
            bool r =
                type == G.Entities.Asset ||
                type == G.Entities.AssetType ||
                type == G.Entities.CostCentre ||
                type == G.Entities.Location ||
                type == G.Entities.People ||
                type == G.Entities.Problem ||
                type == G.Entities.ProblemAction ||
                type == G.Entities.Product ||
                type == G.Entities.WorkOrder;
            return r;
            }

        public static string GetPresetClassSql(string domainString, string typeCode)
            {
            // Builds a query for the global classes of one type code from HC_TYPES, using the
            // given domain prefix. The type code is quote-escaped and must be non-empty, or this
            // throws.
            if (string.IsNullOrEmpty(typeCode))
                {
                throw new Exception("typeCode required and not supplied!");
                }
            return "SELECT S_CODE, S_DESCRIPTION FROM " + domainString + "HC_TYPES WHERE S_TYPE = '" + FormatUiTextForSql(typeCode) + "' AND Y_GLOBAL = 'Y'";
            }

        public static bool EntityHasBarcode(G.Entities type)
            {
            // True only for Asset, CostCentre, Location, People, Product, Stock and Supplier; the
            // type entities and WorkOrder give false.
            bool r =
                type.Equals(G.Entities.Asset) ||
                type.Equals(G.Entities.CostCentre) ||
                type.Equals(G.Entities.Location) ||
                type.Equals(G.Entities.People) ||
                type.Equals(G.Entities.Product) ||
                type.Equals(G.Entities.Stock) ||
                type.Equals(G.Entities.Supplier);
            return r;
            }

        /// <summary>
        /// reads the HCPATH environment variable
        /// </summary>
        public static string HCPATH
            {
            get
                {
                // The variable is read on every access rather than cached. An unset or empty value
                // throws G.HcPathHasNoValueMsg instead of returning null, unlike
                // GetEnvironmentVariable further down.
                var path = System.Environment.GetEnvironmentVariable(G.GarveviaPathEnvironmentKeyName);
                if (string.IsNullOrEmpty(path))
                    {
                    throw new Exception(G.HcPathHasNoValueMsg);
                    }
                return path;
                }
            }

        /// <summary>
        /// SQL commands which return the key and description format for an entity
        /// </summary>
        public static string GetFolderLeafFieldList(G.Entities type)
            {
            // get the standard list table's key, barcode, description, folder expected return signature
            var str = "S_Code, S_Barcode, S_Description, L_Folder";
            // Every type returns four columns in the same order. The type and project entities
            // select S_Code twice, placing the code in the barcode position, so the result keeps
            // one column layout for all types.
            if (type == G.Entities.AssetType || type == G.Entities.ProblemType || type == G.Entities.StockType || type == G.Entities.Project || type == G.Entities.WorkOrderProject)
                {
                str = "S_Code, S_Code, S_Description, L_Folder";
                }
            return str;
            }

        public static string GetFolderLeafSqlOrderBy(G.Entities type, string orderByFieldName)
            {
            // get the standard list table's key, barcode, description, folder expected return signature
            var orderByClause = G.DefaultOrderByClause;
            // The field name is compared case-insensitively and must be non-null. For the three
            // type entities each listed sort is prefixed with S_Type. An unlisted name, or "code"
            // on other entities, keeps G.DefaultOrderByClause, while "Barcode" on AssetType gives
            // "ORDER BY S_Type, S_Barcode".
            if (orderByFieldName.ToLower().Equals("code"))
                {
                if (type == G.Entities.AssetType || type == G.Entities.ProblemType || type == G.Entities.StockType)
                    {
                    orderByClause = "ORDER BY S_Type, S_Code";
                    }
                }
            else if (orderByFieldName.ToLower().Equals("barcode"))
                {
                orderByClause = "ORDER BY S_Barcode";
                if (type == G.Entities.AssetType || type == G.Entities.ProblemType || type == G.Entities.StockType)
                    {
                    orderByClause = "ORDER BY S_Type, S_Barcode";
                    }
                }
            else if (orderByFieldName.ToLower().Equals("description"))
                {
                orderByClause = G.OrderByClauseGeneric;
                if (type == G.Entities.AssetType || type == G.Entities.ProblemType || type == G.Entities.StockType)
                    {
                    orderByClause = "ORDER BY S_Type, S_Description, S_Code";
                    }
                }
            return orderByClause;
            }

        public static string GetNonFolderLeafSqlOrderBy(G.Entities type, string orderByFieldName)
            {
            // get the standard list table's key, barcode, description, folder expected return signature
            var orderByClause = G.DefaultOrderByClause;
            // Makes the same choices without the S_Type prefix. Both "code" and any unlisted name
            // give G.DefaultOrderByClause, and the name must be non-null.
            if (orderByFieldName.ToLower().Equals("code"))
                {
                orderByClause = G.DefaultOrderByClause;
                }
            else if (orderByFieldName.ToLower().Equals("barcode"))
                {
                orderByClause = "ORDER BY S_Barcode";
                }
            else if (orderByFieldName.ToLower().Equals("description"))
                {
                orderByClause = G.OrderByClauseGeneric;
                }
            return orderByClause;
            }

        /// <summary>
        /// creates an OR filter node property against an input data string
        /// </summary>
        public static List<ExpressionNode> CreateAssetStringSearchClause(string searchString)
            {
            // Null becomes "", so each of the three Contains nodes on Description, Barcode and
            // Code gets a non-null value. The nodes are returned as flat siblings, not chained
            // through Children.
            if (string.IsNullOrEmpty(searchString))
                {
                searchString = "";
                }

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode() { Property = "Description", Operator = G.FilterOperators.Contains, value = searchString },
                        new ExpressionNode() { Property = "Barcode", Operator = G.FilterOperators.Contains, value = searchString },
                        new ExpressionNode() { Property = "Code", Operator = G.FilterOperators.Contains, value = searchString }
                        };

            return l;
            }

        /// <summary>
        /// The stock version builds the same three Contains nodes on the same properties, with null
        /// also turned into "".
        /// </summary>
        public static List<ExpressionNode> CreateStockStringSearchClause(string searchString)
            {
            if (string.IsNullOrEmpty(searchString))
                {
                searchString = "";
                }

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode() { Property = "Description", Operator = G.FilterOperators.Contains, value = searchString },
                        new ExpressionNode() { Property = "Barcode", Operator = G.FilterOperators.Contains, value = searchString },
                        new ExpressionNode() { Property = "Code", Operator = G.FilterOperators.Contains, value = searchString }
                        };

            return l;
            }

        /// <summary>
        /// Builds one SqlIn node on RFID. Its value is a subquery selecting S_RFID rows of
        /// tableName that are stored as hex (Y_IsRFIDASCII 'N') and match one of the listed tags.
        /// Each item is quote-escaped, so ["A1", "B'2"] gives IN ('A1','B''2'). The list must be
        /// non-null.
        /// </summary>
        public static List<ExpressionNode> CreateAssetRFIDisHexSqlInClause(string tableName, List<string> list)
            {
            if (string.IsNullOrEmpty(tableName))
                {
                throw new Exception("tableName required and not supplied!");
                }

            var s = " WHERE Y_IsRFIDASCII = 'N' AND S_RFID <> '' AND S_RFID IN (";
            foreach (var item in list)
                {
                s += string.Format("'{0}',", FormatUiTextForSql(item));
                }
            // The trailing comma is cut off. With an empty list the clause becomes IN (NULL),
            // which no row satisfies, so an empty tag list selects nothing.
            s = (list.Any() ? s.Substring(0, s.Length - 1) : s + "NULL") + ")";

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode() { Property = "RFID", Operator = G.FilterOperators.SqlIn, value = "SELECT S_RFID FROM " + tableName + " " + s }
                        };

            return l;
            }

        /// <summary>
        /// The ASCII-stored counterpart is identical except that it selects rows with Y_IsRFIDASCII
        /// 'Y'.
        /// </summary>
        public static List<ExpressionNode> CreateAssetRFIDisASCIISqlInClause(string tableName, List<string> list)
            {
            if (string.IsNullOrEmpty(tableName))
                {
                throw new Exception("tableName required and not supplied!");
                }

            var s = " WHERE Y_IsRFIDASCII = 'Y' AND S_RFID <> '' AND S_RFID IN (";
            foreach (var item in list)
                {
                s += string.Format("'{0}',", FormatUiTextForSql(item));
                }
            s = (list.Any() ? s.Substring(0, s.Length - 1) : s + "NULL") + ")";

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode() { Property = "RFID", Operator = G.FilterOperators.SqlIn, value = "SELECT S_RFID FROM " + tableName + " " + s }
                        };

            return l;
            }

        /// <summary>
        /// Decodes hex pairs only while every pair is a printable ASCII code from 32 to 126, so
        /// "4142" gives "AB". A single pair outside that range, such as "0A", makes the whole
        /// result "".
        /// </summary>
        public static string ConvertHexToFallbackAscii(string _HexValue)
            {
            // Converts the given hex-encoded string into an ASCII string.

            string AsciiValue = string.Empty;

            try
                {
                // Iterate through the hex encoded string and piece together our ascii result.
                for (int i = 0; i < _HexValue.Length; i += 2)
                    {
                    // turn a two-character substring into an ASCII character.
                    string hexPair = _HexValue.Substring(i, 2);
                    // A non-hex pair throws here, and with an odd length the last Substring
                    // throws. Either way the catch keeps and returns the characters decoded so
                    // far. A null input also ends in the catch and gives "".
                    var uintValue = Convert.ToUInt32(hexPair, 16);

                    // make sure we have a visible glyph that we can use as unicode fallback
                    if (uintValue >= 32 && uintValue < 127)
                        {
                        char chr = Convert.ToChar(uintValue);
                        AsciiValue += chr.ToString();
                        }
                    else
                        {
                        return string.Empty;
                        }
                    }
                }
            catch (Exception)
                {
                // bad character cast
                }

            return AsciiValue;
            }

        /// <summary>
        /// Re-encodes the text as ASCII through Encoding.Convert. The ASCII encoding's default
        /// replacement turns characters outside 0 to 127 into "?", so "café" gives "caf?". A null
        /// value throws in GetBytes.
        /// </summary>
        public static string ConvertUnicodeToFallbackAscii(string value)
            {
            var ascii = Encoding.ASCII;
            var unicode = Encoding.Unicode;
            var unicodeBytes = unicode.GetBytes(value);
            var asciiBytes = Encoding.Convert(unicode, ascii, unicodeBytes);
            var asciiChars = new char[ascii.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
            ascii.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);
            return new string(asciiChars);
            }

        /// <summary>
        /// removes empty string from List of string - for use by UI RFID list filters
        /// </summary>
        public static List<string> NormaliseStringListFilter(List<string> list)
            {
            // Null and empty entries are dropped, but whitespace-only ones are kept. A null list
            // gives an empty list, never null, and the result is a new list, so the input is left
            // as it was.
            var nonEmptyItems = new List<string>();
            if (list != null && list.Any())
                {
                foreach (var item in list)
                    {
                    if (!string.IsNullOrEmpty(item))
                        {
                        nonEmptyItems.Add(item);
                        }
                    }
                }
            return nonEmptyItems;
            }

        /// <summary>
        /// Builds one SqlIn node on entityFieldName. Its value is a subquery selecting fieldName
        /// from tableName where fieldName is among the listed values. All three names are required
        /// and inserted as written, while the list items are quote-escaped.
        /// </summary>
        public static List<ExpressionNode> CreateWhereInSqlInClause(string tableName, string fieldName, string entityFieldName, List<string> list)
            {
            if (string.IsNullOrEmpty(tableName))
                {
                throw new Exception("tableName requird and not supplied!");
                }
            if (string.IsNullOrEmpty(fieldName))
                {
                throw new Exception("fieldName requird and not supplied!");
                }
            if (string.IsNullOrEmpty(entityFieldName))
                {
                throw new Exception("entityFieldName requird and not supplied!");
                }

            // Unlike the RFID and service date builders, a null or empty list returns an empty
            // node list rather than a node holding IN (NULL).
            if (list == null) return new List<ExpressionNode>();
            if (!list.Any()) return new List<ExpressionNode>();

            var s = " WHERE " + fieldName + " IN (";
            foreach (var item in list)
                {
                s += string.Format("'{0}',", FormatUiTextForSql(item));
                }
            s = s.Substring(0, s.Length - 1) + ")";

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode()
                            {
                            Property = entityFieldName,
                            Operator = G.FilterOperators.SqlIn,
                            value = "SELECT " + fieldName + " FROM " + tableName + " " + s
                            }
                        };

            return l;
            }

        /// <summary>
        /// The service date version filters on the D_ServiceDate column. Its items are
        /// quote-escaped and inserted as given, without date reformatting, and an empty list gives
        /// IN (NULL), which matches no row.
        /// </summary>
        public static List<ExpressionNode> CreateServiceDateSqlInClause(string tableName, List<string> list)
            {
            if (string.IsNullOrEmpty(tableName))
                {
                throw new Exception("tableName requird and not supplied!");
                }

            var s = " WHERE D_ServiceDate IN (";
            foreach (var item in list)
                {
                s += string.Format("'{0}',", FormatUiTextForSql(item));
                }
            s = (list.Any() ? s.Substring(0, s.Length - 1) : s + "NULL") + ")";

            var l = new List<ExpressionNode>()
                        {
                        new ExpressionNode() { Property = "ServiceDate", Operator = G.FilterOperators.SqlIn, value = "SELECT D_ServiceDate FROM " + tableName + " " + s }
                        };

            return l;
            }
        /// <summary>
        /// joins a List to another by following the children of its head to the tail of the head then optionally replacing .Children of the head
        /// </summary>
        public static List<ExpressionNode> AddExpressionToListTail(List<ExpressionNode> list, List<ExpressionNode> tail)
            {
            // Appends tail beneath the deepest last node of list. It follows the Children of each
            // level's last element down to one with no children and hangs tail there. With no
            // usable head the tail list is returned, and with neither an empty new list.
            var response = new List<ExpressionNode>();
            if (list != null && list.Any())
                {
                // response is the caller's own list object, so setting Children below changes the
                // caller's nodes rather than a copy.
                response = list;

                // query head has at least one item
                if (tail == null)
                    {
                    // but no tail
                    return response;
                    }
                // Past this check both lists have items. For head [A] where A.Children is [B] and
                // B has no children, the recursive call reaches B, and B.Children becomes tail.
                if (!tail.Any())
                    {
                    // tail exists but contains no items
                    return response;
                    }

                // head and tail both have at least one item
                if (response.ElementAt(response.Count - 1).Children != null && response.ElementAt(response.Count - 1).Children.Any())
                    {
                    // find the tail
                    response.ElementAt(response.Count - 1).Children = AddExpressionToListTail(response.ElementAt(response.Count - 1).Children, tail);
                    }
                else
                    {
                    // head
                    response.ElementAt(response.Count - 1).Children = tail;
                    }
                }
            else
                {
                // the head hasn't been passed but maybe the tail was 
                if (tail != null && tail.Any())
                    {
                    response = tail;
                    }
                }
            return response;
            }

        /// <summary>
        /// Null becomes "0"; other values print with the current culture.
        /// </summary>
        public static string FormatLongFoUi(long? d)
            {
            var n = 0L;
            if (d != null)
                {
                n = d.Value;
                }
            return n.ToString();
            }

        /// <summary>
        /// formats a double for UI display
        /// </summary>
        public static string FormatDoubleFoUi(double? d, string floatingPointMask)
            {
            // Null is shown as 0 in the given mask rather than as a blank.
            var n = 0.0;
            if (d != null)
                {
                n = (double)d;
                }

            return FormatDoubleDisplay(n, floatingPointMask);
            }

        /// <summary>
        /// Any object whose text parses as a decimal under the current culture is shown with two
        /// decimals and group separators. Null or unparseable input shows zero with two decimals,
        /// "0.00" under an English culture.
        /// </summary>
        public static string FormatDecimalForUi(object o)
            {
            var d = default(decimal);
            if (o != null)
                decimal.TryParse(o.ToString(), out d);
            return d.ToString("N2");
            }

        /// <summary>
        /// formats a decimal for UI display
        /// </summary>
        public static string FormatDecimalForUi(string s)
            {
            // The string overload applies the same rule, with empty text treated like null.
            var d = default(decimal);
            if (!string.IsNullOrEmpty(s))
                decimal.TryParse(s, out d);
            return d.ToString("N2");
            }

        /// <summary>
        /// formats a period for UI display
        /// </summary>
        public static string FormatTimePeriodForUi(int i)
            {
            // Converts a minute count into hours and minutes with four-digit hours, so 150 gives
            // "0002:30" and 61 gives "0001:01". Zero or negative counts give
            // G.DefaultTimePeriodValue. Hours beyond 9999 print in full.
            string s;
            if (i <= 0)
                {
                s = G.DefaultTimePeriodValue; // might be a carriage return if we let it go through with "12:00:00 PM";
                }
            else
                {
                var h = i / 60;
                var m = i % 60;
                s = h.ToString("D4") + ":" + m.ToString("D2");
                }
            return s;
            }

        /// <summary>
        /// Rewrites each preset's Answer in place from its typed value, according to its data-type
        /// letter. It returns a new list holding the same preset objects, so the input items are
        /// changed too. Letters not handled below, such as C or Y, keep their Answer as it is.
        /// </summary>
        public static List<IPresetItem> GetUIFormattedPresets(List<IPresetItem> list, string dateMask, string cultureName, string floatingPointMask)
            {
            var pitems = new List<IPresetItem>();

            foreach (var li in list)
                {
                var hungarian = li.DataTypeChar.ToString();

                if (hungarian.Equals("S"))
                    {
                    // patch for freetext field to show default text when empty
                    if (string.IsNullOrEmpty(li.Answer) && !string.IsNullOrEmpty(li.DefaultText))
                        {
                        li.Answer = li.DefaultText;
                        }
                    }
                else if (hungarian.Equals("D"))
                    {
                    // Whichever date overload the declared type of TypedDate selects, a null date
                    // gives an empty Answer.
                    li.Answer = FormatNullableDateForUi(li.TypedDate, dateMask, cultureName);
                    }
                else if (hungarian.Equals("T"))
                    {
                    li.Answer = HcGlobalTools.FormatNullableTimeObjForUi(li.TypedTime);
                    }
                else if (hungarian.Equals("L"))
                    {
                    // L, F and M go through formatters that show zero for a null typed value
                    // rather than a blank, and P uses the minute-count period display.
                    li.Answer = FormatLongFoUi(li.TypedLong);
                    }
                else if (hungarian.Equals("F"))
                    {
                    li.Answer = FormatDoubleFoUi(li.TypedDouble, floatingPointMask);
                    }
                else if (hungarian.Equals("M"))
                    {
                    li.Answer = FormatDecimalForUi(li.TypedCurrency);
                    }
                else if (hungarian.Equals("G"))
                    {
                    li.Answer = li.TypedGPS.ToString();
                    }
                else if (hungarian.Equals("P"))
                    {
                    li.Answer = FormatTimePeriodForUi(li.TypedPeriod);
                    }

                pitems.Add(li);
                }
            return pitems;
            }

        /// <summary>
        ///  replace single quotes with pairs to allow text input in a database
        /// </summary>
        public static string FormatUiTextForSql(object text)
            {
            // Non-string objects are first turned into text with ToString, and null gives "".
            // Doubling quotes turns O'Neil into O''Neil.
            if (text == null)
                return "";
            return text.ToString().Replace("'", "''");
            }

        /// <summary>
        /// This overload is chosen for string arguments and treats empty and null alike.
        /// </summary>
        public static string FormatUiTextForSql(string text)
            {
            if (string.IsNullOrEmpty(text))
                return "";
            return text.Replace("'", "''");
            }

        /// <summary>
        /// returns true if the date is empty or represents an empty date input from the UI
        /// </summary>
        public static bool IsUiDateEmpty(object o)
            {
            if (o == null)
                {
                return true;
                }
            if (string.IsNullOrEmpty(o.ToString()))
                {
                return true;
                }

            // remaining cases include an empty date mask from the UI
            var uiMask = o.ToString();
            // The strings below are the placeholders of a date input with no digits entered, in
            // four-digit-year and two-digit-year layouts with various separators. They are
            // compared exactly, so partly filled input is not treated as empty.
            if (uiMask.Equals("____-__-__"))
                {
                return true;
                }
            if (uiMask.Equals("____\\__\\__"))
                {
                return true;
                }
            if (uiMask.Equals("____/__/__"))
                {
                return true;
                }
            if (uiMask.Equals("____.__.__"))
                {
                return true;
                }
            if (uiMask.Equals("__-__-__"))
                {
                return true;
                }
            if (uiMask.Equals("__/__/__"))
                {
                return true;
                }
            if (uiMask.Equals("__.__.__"))
                {
                return true;
                }
            if (uiMask.Equals("__-__-____"))
                {
                return true;
                }
            if (uiMask.Equals("__/__/____"))
                {
                return true;
                }
            if (uiMask.Equals("__.__.____"))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// the local format input from the UI (using the preset date mask or stored seperately) to an garvevia ISO date
        /// </summary>
        public static DateTime? HcDate(object value, string uiCultureName)
            {
            if (value == null)
                {
                return new DateTime?();
                }
            if (string.IsNullOrEmpty(value.ToString()))
                {
                return new DateTime?();
                }
            // Empty strings and the unfilled mask placeholders give null before any parsing is
            // tried, instead of failing to parse.
            if (IsUiDateEmpty(value.ToString()))
                {
                return new DateTime?();
                }

            var dt = default(DateTime);
            // Parsing uses the UI culture, so the same digits can read as day-first or month-first
            // depending on the culture name. Text that still fails gives null rather than
            // throwing, but an unknown culture name makes the CultureInfo constructor throw.
            var uiCulture = new System.Globalization.CultureInfo(uiCultureName);
            if (DateTime.TryParse(value.ToString(), uiCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                return dt;
                }
            return new DateTime?();
            }

        public static DateTime? IsoDate(object value)
            {
            if (value == null)
                {
                return new DateTime?();
                }
            if (string.IsNullOrEmpty(value.ToString()))
                {
                return new DateTime?();
                }

            // Exactly 8 characters are read as yyyyMMdd, and exactly 10 are split on '/', '-', '.'
            // or space into year, month and day. Other lengths and empty input give null.
            var d = "";
            var m = "";
            var y = "";

            if (value.ToString().Length == 8) // "yyyyMMdd"
                {
                y = value.ToString().Substring(0, 4);
                m = value.ToString().Substring(4, 2);
                d = value.ToString().Substring(6, 2);
                }
            else if (value.ToString().Length == 10) // "yyyy-MM-dd"
                {
                var seps = new char[] { '/', '-', '.', ' ' };
                var parts = value.ToString().Split(seps, StringSplitOptions.RemoveEmptyEntries);
                y = parts[0];
                m = parts[1];
                d = parts[2];
                }

            // N.B.- Garvevia date mask forces US Format so explicitly construct the date string in a 4-month-2 day format
            if (!string.IsNullOrEmpty(y) && !string.IsNullOrEmpty(m) && !string.IsNullOrEmpty(d))
                {
                // A combination that does not parse, such as month 13, throws with the rebuilt
                // text in the message instead of returning null.
                if (DateTime.TryParse(y + "-" + m + "-" + d, out DateTime dt))
                    {
                    return dt;
                    }
                else
                    {
                    throw new Exception("Unrecognised Date {" + y + "-" + m + "-" + d + "} ");
                    }
                }
            return new DateTime?();
            }

        public static bool IsDigits(string s)
            {
            // True only when every character is an ASCII digit; null and "" give false. The XOR
            // test works because '0' to '9' are 0x30 to 0x39, so c ^ '0' is 0 to 9 for them and
            // larger for any other character: ':' gives 10 and '/' gives 31.
            if (s == null || s == "")
                {
                return false;
                }
            for (var i = 0; i < s.Length; i++)
                {
                if ((s[i] ^ '0') > 9)
                return false;
                }
            return true;
            }

        public static G.Entities GetEntityTypeFromName(string typeName)
            {
            // The enum name is tried first, ignoring case, so "workorder" gives WorkOrder. When
            // that throws, a non-empty name is passed to EnumHelper.GetEntityMapping for a second
            // lookup, and null stays None.
            G.Entities type = G.Entities.None;

            try
                {
                type = (G.Entities)Enum.Parse(typeof(G.Entities), typeName, true);
                }
            catch
                {
                if (!string.IsNullOrEmpty(typeName))
                    {
                    type = EnumHelper.GetEntityMapping(typeName);
                    }
                }

            return type;
            }

        /// <summary>
        /// Copies into ht only the keys it lacks, so existing entries in ht win over those in
        /// hashTable. ht is changed in place, and the same object is returned.
        /// </summary>
        public static Hashtable AppendUpdateHashTable(Hashtable ht, Hashtable hashTable)
            {
            foreach (DictionaryEntry entry in hashTable)
                {
                if (!ht.ContainsKey(entry.Key))
                    {
                    ht.Add(entry.Key, entry.Value);
                    }
                }

            return ht;
            }

        /// <summary>
        /// Scans the entries, comparing each key's ToString with key, so a key stored as a
        /// non-string can still be found by its text. When nothing matches, the out value is "" and
        /// the result is false.
        /// </summary>
        public static bool GetDictValue(Hashtable ht, string key, out object fieldValue)
            {
            fieldValue = "";
            foreach (DictionaryEntry entry in ht)
                {
                if (entry.Key.ToString().Equals(key))
                    {
                    fieldValue = entry.Value;
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// converts the xml time to the supplied datetime format string (could be "yyyyMMdd" for example or UI variable display strings)
        /// </summary>
        public static string GetStringDateTime(string rawString, string desiredFormat)
            {
            // Empty input gives null, and any parse failure is swallowed and also gives null. This
            // is why GetDate and GetTime return null instead of throwing. Parsing uses the current
            // culture.
            string formatted = null;
            try
                {
                if (!string.IsNullOrEmpty(rawString))
                    {
                    formatted = DateTime.Parse(rawString).ToString(desiredFormat);
                    }
                }
            catch
                {
                }

            return formatted;
            }

        /// <summary>
        /// converts the minutes count to the full 12 hour clock display format
        /// </summary>
        public static string GetTimePeriodForUi(string s)
            {
            // Empty text gives "00:00". Text that is not an integer parses to 0 and so gets
            // G.DefaultTime from the int overload.
            if (string.IsNullOrEmpty(s))
                {
                return "00:00";
                }
            int.TryParse(s, out int i);
            return GetTimePeriodForUi(i);
            }

        public static string GetTimePeriodForUi(int i)
            {
            // Formats a minute count as hours, minutes and zero seconds, with at least two hour
            // digits, so 150 gives "02:30:00" and 605 gives "10:05:00". Zero or negative gives
            // G.DefaultTime. Hours are not wrapped at 12 or 24, so 1500 gives "25:00:00".
            string s;
            if (i <= 0)
                {
                s = G.DefaultTime;
                }
            else
                {
                var h = i / 60;
                if (h < 10)
                    {
                    s = "0" + h.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                else
                    {
                    s = h.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                var m = i % 60;
                if (m < 10)
                    {
                    s += (":0" + m.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":00");
                    }
                else
                    {
                    s += (":" + m.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":00");
                    }
                }
            return s;
            }

        /// <summary>
        /// formats a double for UI display
        /// </summary>
        public static string FormatDoubleDisplay(double? d, string doubleMask)
            {
            // A null value prints the mask applied to the integer 0, so mask "0.00" gives "0.00".
            if (d != null)
                {
                return ((double)d).ToString(doubleMask);
                }

            return (0).ToString(doubleMask);
            }

        public static string FormatCurrencyDisplay(decimal d, string currencyMask)
            {
            // The mask is a .NET numeric format string, applied with the current culture.
            return d.ToString(currencyMask);
            }

        /// <summary>
        /// formats the ISO XML date format to Garvevias fixed date format
        /// </summary>
        public static string GetDate(object date)
            {
            // string.Format turns null into "", which GetStringDateTime maps to null, so a null
            // date gives null rather than an empty string.
            return GetStringDateTime(string.Format("{0}", date), G.GarveviaDateFormat);
            }

        /// <summary>
        /// formats the ISO XML time format to Garvevias fixed 24-hour clock for internal time storage
        /// </summary>
        public static string GetTime(object time)
            {
            // Follows the same null rule as GetDate, but uses the time mask from G.
            return GetStringDateTime(string.Format("{0}", time), G.GarveviaTimeFormat);
            }

        public static DateTime? SetDate(string dateString)
            {
            DateTime? dt;
            // Parses with the current culture. Any failure, null input included, writes the
            // message to the debug output and gives null.
            try
                {
                dt = DateTime.Parse(dateString);
                }
            catch (Exception e)
                {
                System.Diagnostics.Debug.Print(e.Message);
                dt = null;
                }

            return dt;
            }

        public static DateTime? SetTime(string timeString)
            {
            DateTime? dt;
            try
                {
                // The time string is used as a composite format string with "HH:mm:ss" as its only
                // argument, so plain text without braces passes through unchanged before parsing.
                // A time-only value gets today's date from DateTime.Parse, and failures print to
                // the debug output and give null.
                dt = DateTime.Parse(string.Format(timeString, "HH:mm:ss"));
                }
            catch (Exception e)
                {
                System.Diagnostics.Debug.Print(e.Message);
                dt = null;
                }

            return dt;
            }

        public static UIFolder LoadFolderForUi(IFolder folder, bool isLoadChildren)
            {
            // Copies a folder into a UIFolder and, when asked, its direct children one level deep.
            // Each child's HasChildFolders is still set, but its own children are not loaded. A
            // null folder gives an empty UIFolder. FolderChildren must be non-null on the folder
            // and on each child, because Count is read on them.
            var result = new UIFolder();
            if (folder != null)
                {
                result.FolderID = folder.FolderID;
                result.Code = folder.Code;
                result.Description = folder.Description;
                result.HasChildFolders = folder.FolderChildren.Count > 0;
                result.ParentFolderID = folder.ParentFolderID;
                result.ParentFolderCode = folder.ParentFolderCode;
                result.ParentFolder = folder.ParentFolder;
                result.Children = new List<UIFolder>();
                result.ItemCount = folder.ItemCount;
                result.FloorNumber = folder.FloorNumber;
                result.HcType = folder.HcType;

                // are we including children in the response
                if (isLoadChildren && folder.FolderChildren != null && folder.FolderChildren.Count > 0)
                    {
                    var l = new List<UIFolder>();
                    foreach (var child in folder.FolderChildren)
                        {
                        // Children take the parent folder's HcType rather than their own.
                        l.Add(new UIFolder()
                            {
                            HcType = folder.HcType,
                            FolderID = child.FolderID,
                            Code = child.Code,
                            Description = child.Description,
                            HasChildFolders = child.FolderChildren.Count > 0,
                            ParentFolderID = child.ParentFolderID,
                            ParentFolderCode = child.ParentFolderCode,
                            ParentFolder = child.ParentFolder,
                            ItemCount = child.ItemCount,
                            FloorNumber = child.FloorNumber
                            });
                        }
                    result.Children = l;
                    }
                }
            return result;
            }

        public static string ConvertGarveviaColourToRgb(int hcColour)
            {
            // hc in blue/green-reverse order so need to convert
            string hex = hcColour.ToString("X6");
            var r = 0;
            var g = 0;
            var b = 0;

            if (!string.IsNullOrEmpty(hex))
                {
                r = Convert.ToInt32(hex.Substring(4, 2), 16);
                g = Convert.ToInt32(hex.Substring(2, 2), 16);
                b = Convert.ToInt32(hex.Substring(0, 2), 16);
                }
            return RgbDisplayFormat(r, g, b);
            }

        public static string RgbDisplayFormat(int r, int g, int b)
            {
            return string.Format("({0},{1},{2})", r, g, b);
            }

        public static object HcSaveTime(string s)
            {
            // Empty input gives null. Otherwise the text is parsed with the current culture and
            // returned boxed as a DateTime, with a time-only value taking today's date.
            // Unparseable text throws an exception whose message includes the input.
            var error = "";
            var dt = DateTime.Now;
            if (string.IsNullOrEmpty(s))
                return null;

            try
                {
                dt = DateTime.Parse(s);
                }
            catch (Exception)
                {
                error = "Invalid or Missing time " + s;
                }

            if (error.Length > 0)
                {
                throw new Exception(error);
                }

            return dt;
            }

        public static object HcSaveDate(string s, string dateMask)
            {
            // Turns a UI date into a DateTime for saving, or into DBNull.Value when the input is
            // empty or an unfilled mask placeholder. The mask is upper-cased, so "dd/MM/yyyy" and
            // "DD/MM/YYYY" match alike. Day-first, month-first and year-first masks are
            // recognised, and any other mask is read day-first.
            object dt = "";

            if (string.IsNullOrEmpty(s))
                {
                dt = DBNull.Value;
                }
            else if (IsUiDateEmpty(s))
                {
                dt = DBNull.Value;
                }
            else
                {
                // need to send SQL server the year-month-day format for the garvevia datetime datatype
                if (string.IsNullOrEmpty(dateMask))
                    {
                    dateMask = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    }

                // standardise to a four digit year

                dateMask = dateMask.ToUpper();

                // parse the input forced to a four digit year
                var d = "";
                var m = "";
                var y = "";

                var seps = new char[] { '/', '-', '.', ' ' };
                // The input is split on '/', '-', '.' or space, and the mask decides which part is
                // which: with "MM/DD/YYYY", parts[0] is the month and parts[1] the day. Input with
                // fewer than three parts fails when the parts are indexed.
                var parts = s.Split(seps, StringSplitOptions.RemoveEmptyEntries);
                if (dateMask.Equals("DD/MM/YYYY") || dateMask.Equals("DD-MM-YYYY") || dateMask.Equals("DD.MM.YYYY"))
                    {
                    d = parts[0];
                    m = parts[1];
                    y = parts[2];
                    }
                else if (dateMask.Equals("MM/DD/YYYY") || dateMask.Equals("MM-DD-YYYY") || dateMask.Equals("MM.DD.YYYY"))
                    {
                    d = parts[1];
                    m = parts[0];
                    y = parts[2];
                    }
                else if (dateMask.Equals("YYYY/MM/DD") || dateMask.Equals("YYYY-MM-DD") || dateMask.Equals("YYYY.MM.DD"))
                    {
                    y = parts[0];
                    m = parts[1];
                    d = parts[2];
                    }
                else
                    {
                    d = parts[0];
                    m = parts[1];
                    y = parts[2];
                    }

                // N.B. Garvevia will convert the four digit year to two digits and no longer force its time mask format

                var iy = int.Parse(y);
                // The year is checked against G.MinHcYear and G.MaxHcYear before the date is
                // built, with the same messages as the display formatter.
                if (iy < G.MinHcYear)
                    {
                    throw new Exception(G.ErrorDateTooLowForGarveviaDb);
                    }
                else if (iy > G.MaxHcYear)
                    {
                    throw new Exception(G.ErrorDateTooHighForGarveviaDb);
                    }

                // int.Parse throws on a non-numeric part, and the DateTime constructor throws on
                // an impossible month or day, so bad input fails here instead of being saved.
                dt = new DateTime(iy, int.Parse(m), int.Parse(d));
                }

            return dt;
            }

        /// <summary>
        /// function format date variable (or Nullable input type) to the passed string mask, which is using .Net format options
        /// </summary>
        public static string FormatNullableDateForUi(DateTime? dt, string dateMask, string culture)
            {
            // This overload is chosen for DateTime? arguments; null gives "". Unlike the object
            // overload it has no year range check. A blank culture falls back to
            // G.DefaultCultureName and a blank mask to G.DefaultDateMask.
            var result = "";
            if (dt != null)
                {
                // The value is round-tripped through its current-culture text before formatting,
                // and the "d" format drops the time of day.
                if (DateTime.TryParse(dt.ToString(), out DateTime dtparse))
                    {
                    if (string.IsNullOrEmpty(culture))
                        {
                        culture = G.DefaultCultureName;
                        }

                    var dateFormatInfo = new System.Globalization.CultureInfo(culture, false).DateTimeFormat;

                    // override the full-replace mask
                    if (string.IsNullOrEmpty(dateMask))
                        {
                        dateMask = G.DefaultDateMask;
                        }
                    dateFormatInfo.ShortDatePattern = dateMask;
                    result = dtparse.ToString("d", dateFormatInfo);
                    }
                }
            return result;
            }

        /// <summary>
        /// function format Nullable time to the passed string mask, which is using .Net format options - not supplied we always use twenty-four hour
        /// </summary>
        public static string FormatNullableTimeForUi(DateTime? dt, string timeMask)
            {
            var displayTwelveHour = false;
            var result = "";
            if (!string.IsNullOrEmpty(timeMask))
                {
                // A mask containing "am" or "pm", in any case, switches to twelve-hour output.
                // Otherwise hours print as 00 to 23, so 14:05:09 gives "14:05:09".
                displayTwelveHour = timeMask.ToLower().Contains("am") || timeMask.ToLower().Contains("pm");
                }

            if (dt == null)
                {
                result = displayTwelveHour ? "00:00:00 AM" : "00:00:00";
                }
            else
                {
                if (displayTwelveHour == true)
                    {
                    result = ":" + string.Format("{0:00}", dt.Value.Minute) + ":" + string.Format("{0:00}", dt.Value.Second);
                    //  hour and am/pm
                    if (dt.Value.Hour > 12)
                        {
                        // Afternoon hours drop by 12, so 14:05:09 gives "02:05:09 PM", while
                        // morning hours keep their value, so 00:15:00 gives "00:15:00 AM".
                        result = string.Format("{0:00}", dt.Value.Hour - 12) + result + " PM";
                        }
                    else if (dt.Value.Hour == 12)
                        {
                        // special end of day case
                        if (dt.Value.Minute == 0 && dt.Value.Second == 0)
                            {
                            result = "00" + result + " AM";
                            }
                        else
                            {
                            // Only exactly 12:00:00 becomes "00:00:00 AM"; any later time in that
                            // hour, such as 12:30:00, gives "12:30:00 PM".
                            result = string.Format("{0:00}", dt.Value.Hour) + result + " PM";
                            }
                        }
                    else
                        {
                        result = string.Format("{0:00}", dt.Value.Hour) + result + " AM";
                        }
                    }
                else
                    {
                    result = string.Format("{0:00}", dt.Value.Hour) + ":" + string.Format("{0:00}", dt.Value.Minute) + ":" + string.Format("{0:00}", dt.Value.Second);
                    }
                }
            return result;
            }

        /// <summary>
        /// serializes a class definition to an XML file
        /// </summary>
        public static void Serialize<T>(string filename, T data)
            {
            // Writes T as XML to the file, replacing any existing content. The writer is closed in
            // finally even when serialisation throws, and the exception still reaches the caller.
            TextWriter textWriter = null;
            try
                {
                textWriter = new StreamWriter(filename);
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(textWriter, data);
                }
            finally
                {
                if (textWriter != null)
                    {
                    textWriter.Close();
                    }
                }
            }

        /// <summary>
        /// deserialises an XML file containing a serialised class
        /// </summary>
        public static T Deserialize<T>(string filename)
            {
            // Reads the whole file as T. A missing file, or XML that does not match T, throws to
            // the caller after the reader has been closed.
            TextReader textReader = null;
            var data = default(T);
            try
                {
                textReader = new StreamReader(filename);
                var deserializer = new XmlSerializer(typeof(T));

                data = (T)deserializer.Deserialize(textReader);
                }
            finally
                {
                if (textReader != null)
                    {
                    textReader.Close();
                    }
                }
            return data;
            }

        /// <summary>
        /// wrapper function to fail with an explanation on empty gets
        /// </summary>
        public static string GetEnvironmentVariable(string envVariableName)
            {
            // A variable that is not defined gives null rather than throwing. Only an empty name
            // throws, with the name appended to G.MissinglookupCodeError.
            if (!string.IsNullOrEmpty(envVariableName))
                {
                return System.Environment.GetEnvironmentVariable(envVariableName);
                }
            throw new Exception(G.MissinglookupCodeError + envVariableName);
            }

        public static string GetGarveviaDsn()
            {
            // Reads DBConnection from the System section of the ini file in the directory named by
            // the G.GarveviaPathEnvironmentKeyName variable. A missing file or an empty value
            // throws with the file path in the message. An undefined variable gives a null
            // directory, which makes Path.Combine throw.
            var dirPath = GetEnvironmentVariable(G.GarveviaPathEnvironmentKeyName);
            var filePath = Path.Combine(dirPath, G.DefaultIniFileName);
            if (File.Exists(filePath))
                {
                // file exists fetch the DSN
                var ini = new IniFileMethods();
                var dsn = ini.GetIniFileString(filePath, "System", "DBConnection", "");

                // dsn must have value to return
                if (!string.IsNullOrEmpty(dsn))
                    {
                    return dsn;
                    }
                throw new Exception("ALWAYS: Garvevia DSN not found in filename " + filePath);
                }

            throw new Exception("ALWAYS: Garvevia INI file not found for DSN loading at: " + filePath);
            }

        public static string GetGarveviaDbDomain()
            {
            // Recomputes and returns the shared G.HcDomainString that GetPresetSQL puts before
            // table names. Clearing it first means a missing ini file leaves it "" and returns
            // that.
            G.HcDomainString = "";
            var dirPath = System.Environment.GetEnvironmentVariable(G.GarveviaPathEnvironmentKeyName);
            var filePath = Path.Combine(dirPath, G.DefaultIniFileName);
            if (File.Exists(filePath))
                {
                // file exists fetch the HUID
                var ini = new IniFileMethods();
                // A non-empty HUid sets G.IsHuidAvailable and gets a '.' appended unless the
                // RightString check already finds one, so "dbo" becomes "dbo.". An empty HUid uses
                // G.DbDomainDefault instead. IsHuidAvailable is not reset here when the value is
                // empty.
                var huid = ini.GetIniFileString(filePath, "System", "HUid", "");

                // huid must have value to be used
                if (!string.IsNullOrEmpty(huid))
                    {
                    G.IsHuidAvailable = true;
                    G.HcDomainString = huid;
                    if (G.HcDomainString.TrimEnd().RightString(1) != ".")
                        {
                        G.HcDomainString += ".";
                        }
                    }
                else
                    {
                    G.HcDomainString = G.DbDomainDefault;
                    }
                }
            return G.HcDomainString;
            }

        public static bool IsValidUriOrUnc(string data)
            {
            if (string.IsNullOrEmpty(data))
                {
                return false;
                }

            Uri uriResult;

            bool isValidUri = Uri.TryCreate(data, UriKind.Absolute, out uriResult) && ((uriResult.Scheme == Uri.UriSchemeHttp) || (uriResult.Scheme == Uri.UriSchemeHttps) || (uriResult.Scheme == Uri.UriSchemeFile)|| (uriResult.Scheme == Uri.UriSchemeFtp));

            if (isValidUri)
                {
                return isValidUri;
                }

            // our file is likely valid but starts ftps: so test it:

            if (data.ToLower().StartsWith("ftps:"))
                {
                return true;
                }

            if (data.ToLower().StartsWith("www."))
                {
                return true;
                }

            if (data.ToLower().StartsWith(@"\\"))
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// used to detect a change from a drop list preset default - used textboxValueChange() on the UI
        /// </summary>
        public static string GetDummyKeyText(string key)
            {
            // "Equal" gives "zEQUALz". GetTranslatedFilters keeps this text as the description
            // until a translation replaces it. A null key throws.
            return "z" + key.ToUpper() + "z";
            }

        /// <summary>
        /// used by haul client
        /// </summary>
        public static string GetUtcDataTimeString()
            {
            // The text uses the current culture's general date and time format, so its layout
            // depends on the machine's settings.
            return DateTime.UtcNow.ToString();
            }

        /// <summary>
        /// used by haul client
        /// </summary>
        public static string GetIsoDataTimeString(DateTime dt)
            {
            // Shorthand for the undelimited form.
            return GetIsoDataTimeString(dt, false);
            }

        /// <summary>
        /// e.g. yyyMMddHHmmssfff
        /// </summary>
        public static string GetIsoDataTimeString(DateTime dt, bool isUseDelimiters)
            {
            // "D2" on the year still prints all its digits. Milliseconds pad to two digits only,
            // so 7 ms gives "07" and 250 ms gives "250", and the output width varies. With
            // delimiters the parts are joined with '-', a space, ':' and '.'.
            var datestring = dt.Year.ToString("D2") + "-" + dt.Month.ToString("D2") + "-" + dt.Day.ToString("D2") + " " + dt.Hour.ToString("D2") + ":" + dt.Minute.ToString("D2") + ":" + dt.Second.ToString("D2") + "." + dt.Millisecond.ToString("D2");
            if (!isUseDelimiters)
                {
                datestring = dt.Year.ToString("D2") + dt.Month.ToString("D2") + dt.Day.ToString("D2") + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2") + dt.Millisecond.ToString("D2");
                }
            return datestring;
            }

        /// <summary>
        /// gets the ISO date, e.g. "1971-12-02 14:27:10.000" used on the haul client to GET time
        /// </summary>
        public static string GetIsoDataTimeString()
            {
            // get the date as HH:mm:ss:ffff string format to make it ISO standard datetime e.g. 1971-12-02 14:27:10.000
            var now = DateTime.Now;
            // Uses the same delimited layout as GetIsoDataTimeString(dt, true) on the current
            // local time, with milliseconds likewise padded to two digits, so values under 100
            // print two digits rather than three.
            var s = now.Year.ToString("D2") + "-" + now.Month.ToString("D2") + "-" + now.Day.ToString("D2") + " " + now.Hour.ToString("D2") + ":" + now.Minute.ToString("D2") + ":" + now.Second.ToString("D2") + "." + now.Millisecond.ToString("D2");
            return s;
            }

        /// <summary>
        /// gets the ISO date, e.g. "1971-12-02"" used on the haul client to GET date
        /// </summary>
        public static string GetIsoDataString()
            {
            var now = DateTime.Now;
            // Uses the local date now, joined with '-', with month and day padded to two digits.
            var s = now.Year.ToString("D2") + "-" + now.Month.ToString("D2") + "-" + now.Day.ToString("D2");

            return s;
            }

        /// <summary>
        /// object convert for nulls or blank strings that causes exceptions
        /// </summary>
        public static DateTime ObjectToDateTime(object o, DateTime defaultValue = default)
            {
            // Null, and the literal "00:00:00 AM" that FormatNullableTimeForUi prints for a null
            // twelve-hour time, both give the default. Otherwise the text is parsed with the
            // current culture, and unparseable text also gives the default.
            if (o == null || o.ToString().Equals("00:00:00 AM"))
                {
                return defaultValue;
                }

            if (DateTime.TryParse(o.ToString(), out DateTime d))
                {
                return d;
                }
            return defaultValue;
            }

        public static string GetDefaultOperator(G.FilterOperators filterOperator)
            {
            // Returns a composite format template with {0} for the column and {1} for an already
            // formatted value, so any quotes or LIKE wildcards must come from the caller. SqlIn
            // wraps {1} in parentheses for a subquery such as the IN-clause builders produce. The
            // four range operators, and any other value, fall back to the equality template.
            switch (filterOperator)
                {
                case G.FilterOperators.Equal: return " {0} = {1} ";
                case G.FilterOperators.NotEqual: return " NOT {0} = {1} ";
                case G.FilterOperators.GreaterThanEqual: return " {0} >= {1} ";
                case G.FilterOperators.LessThanEqual: return " {0} <= {1} ";
                case G.FilterOperators.LessThan: return " {0} < {1} ";
                case G.FilterOperators.GreaterThan: return " {0} > {1} ";
                case G.FilterOperators.Contains: return " {0} LIKE {1} ";
                case G.FilterOperators.NotContains: return " {0} NOT LIKE {1} ";
                case G.FilterOperators.SqlIn: return " {0} IN ({1}) ";
                case G.FilterOperators.DateIsEqualTo: return " {0} = {1} ";
                case G.FilterOperators.DateIsNotEqualTo: return " NOT {0} = {1} ";
                case G.FilterOperators.IsWithinTheRange: break;
                case G.FilterOperators.IsOutsideTheRange: break;
                case G.FilterOperators.DateIsWithinTheRelativeRange: break;
                case G.FilterOperators.DateIsOutsideTheRelativeRange: break;
                }

            return " {0} = {1} ";
            }

        public static G.HcDataType GetHcDataType(char dataTypeCode)
            {
            // Turns the char into a one-letter string and defers to the string overload.
            return GetHcDataType(dataTypeCode + "");
            }

        public static G.HcDataType GetHcDataType(string dataTypeCode)
            {
            // Maps a data-type letter to the enum, so "M" gives eCurrencyField and "I" gives
            // eIntField. Null, empty and unknown letters give eUnicodeTextField, and the
            // comparison is case-sensitive.
            G.HcDataType garveviaDataType = G.HcDataType.eUnicodeTextField;
            if (string.IsNullOrEmpty(dataTypeCode))
                {
                garveviaDataType = G.HcDataType.eUnicodeTextField;
                }
            else if (dataTypeCode.Equals("D"))
                {
                garveviaDataType = G.HcDataType.eDateField;
                }
            else if (dataTypeCode.Equals("T"))
                {
                garveviaDataType = G.HcDataType.eTimeField;
                }
            else if (dataTypeCode.Equals("P"))
                {
                garveviaDataType = G.HcDataType.eHoursMinutesField;
                }
            else if (dataTypeCode.Equals("P"))
                {
                garveviaDataType = G.HcDataType.eHoursMinutesField;
                }
            else if (dataTypeCode.Equals("S"))
                {
                garveviaDataType = G.HcDataType.eUnicodeTextField;
                }
            else if (dataTypeCode.Equals("C"))
                {
                garveviaDataType = G.HcDataType.eCharField;
                }
            else if (dataTypeCode.Equals("M"))
                {
                garveviaDataType = G.HcDataType.eCurrencyField;
                }
            else if (dataTypeCode.Equals("F"))
                {
                garveviaDataType = G.HcDataType.eDoubleField;
                }
            else if (dataTypeCode.Equals("G"))
                {
                garveviaDataType = G.HcDataType.eGPSField;
                }
            else if (dataTypeCode.Equals("Y"))
                {
                garveviaDataType = G.HcDataType.eYesNoField;
                }
            else if (dataTypeCode.Equals("I"))
                {
                garveviaDataType = G.HcDataType.eIntField;
                }
            else if (dataTypeCode.Equals("L"))
                {
                garveviaDataType = G.HcDataType.eLongField;
                }
            else
                {
                // no op on unknown presets
                }
            return garveviaDataType;
            }

        /// <summary>
        /// formats presets for the UI client entity look up response
        /// </summary>
        public static IList<UIPreset> MapPresetsToUi(string entityType, IEnumerable<IPresetItem> list)
            {
            // Builds one UIPreset per item, carrying the entity type, the question prompt and
            // code, and a response. Standard answers come from StandardListData only when a list
            // code is also set, and are sorted by description. Data starts as the text Answer and
            // is replaced by the typed value's ToString for typed letters, so a date preset sends
            // the raw DateTime text rather than a display-formatted Answer.
            IList<UIPreset> result = new List<UIPreset>();
            foreach (var preset in list)
                {
                // question
                var uiPreset = new UIPreset() { HcType = entityType };
                var uiQuestion = new UIPresetQuestion
                    {
                    Prompt = preset.Question,
                    Code = preset.Code
                    };
                uiPreset.Question = uiQuestion;

                // standard list data definition
                var l = new List<UIModel>();
                if (!string.IsNullOrEmpty(preset.StandardListCode) && preset.StandardListData != null)
                    {
                    foreach (DictionaryEntry item in preset.StandardListData)
                        {
                        l.Add(new UIModel() { Code = item.Key.ToString(), Description = item.Value.ToString() });
                        }
                    }

                // N.B. - when you load a preset directly from the API using a false IsLoadStandardList and then override this to load the answers (where isLoadStandardList is true) then the answers are present in the standardListData along with its normal contents

                // N.B. - description query for global presets  - it's already an ordered list

                // order by the list
                var orderedAnswers = l.OrderBy(li => li.Description).ToList();

                // response
                var answer = new UIPresetResponse()
                    {
                    Code = preset.Code,
                    IsRestricted = preset.IsRestrictedToStdList,
                    Data = preset.Answer,
                    DefaultText = preset.DefaultText,
                    StandardAnswers = orderedAnswers
                    };

                // specific data types - from the question extend we use the upper-case hungarian enum value as our TypedDataChar response
                var hungarian = preset.DataTypeChar.ToString();
                if (hungarian.Equals("D"))
                    {
                    answer.Data = preset.TypedDate.ToString();
                    }
                else if (hungarian.Equals("T"))
                    {
                    answer.Data = preset.TypedTime.ToString();
                    }
                else if (hungarian.Equals("L"))
                    {
                    answer.Data = preset.TypedLong.ToString();
                    }
                else if (hungarian.Equals("F"))
                    {
                    answer.Data = preset.TypedDouble.ToString();
                    }
                else if (hungarian.Equals("M"))
                    {
                    answer.Data = preset.TypedCurrency.ToString();
                    }
                else if (hungarian.Equals("G"))
                    {
                    answer.Data = preset.TypedGPS.ToString();
                    }
                else if (hungarian.Equals("P"))
                    {
                    answer.Data = preset.TypedPeriod.ToString();
                    }

                uiPreset.Response = answer;

                result.Add(uiPreset);
                }
            return result;
            }

        /// <summary>
        /// converts a garvevia "yyyyMMddHHmmss" date-time string with optional milliseconds to C# Nullable Datetime
        /// </summary>
        public static DateTime? UnpackIsoDate(object value)
            {
            if (value == null)
                {
                return new DateTime?();
                }
            if (string.IsNullOrEmpty(value.ToString()))
                {
                return new DateTime?();
                }

            // Fixed positions are read: year 0–3, month 4–5, day 6–7, hour 8–9, minute 10–11 and
            // second 12–13. The text therefore needs at least 14 characters, or Substring throws.
            // Anything after position 14 is taken as the fraction of a second.
            var y = value.ToString().Substring(0, 4);
            var m = value.ToString().Substring(4, 2);
            var d = value.ToString().Substring(6, 2);
            var h = value.ToString().Substring(8, 2);
            var mi = value.ToString().Substring(10, 2);
            var s = value.ToString().Substring(12, 2);
            var ms = "";

            if (value.ToString().Length > 14)
                {
                try
                    {
                    ms = value.ToString().Substring(14);
                    }
                catch
                    {
                    // let it fall through to null vals
                    }
                }

            // The pieces are rejoined as year-month-day hour:minute:second.fraction and parsed
            // with the current culture. A failed parse gives null rather than throwing.
            if (DateTime.TryParse(y + "-" + m + "-" + d + " " + h + ":" + mi + ":" + s + "." + ms, out DateTime dt))
                {
                return dt;
                }
            return new DateTime?();
            }

        /// <summary>
        /// indicates whether the entity type is a child record (more text, presets or files) of a main entity
        /// </summary>
        public static bool IsSubEntityType(G.Entities type)
            {
            // True for the sixteen combinations of the four main entities Asset, Problem, Stock
            // and WorkOrder with the four child kinds: more text, preset, global preset and files.
            bool r =
                type == G.Entities.AssetMoreText || type == G.Entities.ProblemMoreText || type == G.Entities.StockMoreText || type == G.Entities.WorkOrderMoreText ||
                type == G.Entities.AssetPreset || type == G.Entities.ProblemPreset || type == G.Entities.StockPreset || type == G.Entities.WorkOrderPreset ||
                type == G.Entities.AssetGlobalPreset || type == G.Entities.ProblemGlobalPreset || type == G.Entities.StockGlobalPreset || type == G.Entities.WorkOrderGlobalPreset ||
                type == G.Entities.AssetFiles || type == G.Entities.ProblemFiles || type == G.Entities.StockFiles || type == G.Entities.WorkOrderFiles;
            return r;
            }

        /// <summary>
        /// used to check whether the entity type is relevant for in the updateIssueReturn method
        /// </summary>
        public static bool IsValidIssueReturnType(G.Entities type)
            {
            // True only for CostCentre, Location, People, Asset, Problem and WorkOrder.
            bool r =
            type == G.Entities.CostCentre ||
            type == G.Entities.Location ||
            type == G.Entities.People ||
            type == G.Entities.Asset ||
            type == G.Entities.Problem ||
            type == G.Entities.WorkOrder;

            return r;
            }
        }
    }
