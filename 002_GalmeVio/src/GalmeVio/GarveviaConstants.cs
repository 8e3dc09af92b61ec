/*
 * Holds numeric codes for kinds of list as short constants and maps a code back to a name through
 * reflection. GetNames returns the constant's field name as written. GetNames2 derives a shorter
 * label from that name by dropping leading lowercase 'c' characters and every "List" substring.
 * Both methods scan the public fields of the class, so any constant added here is found
 * automatically. Every public field must stay a static short, because the loop reads each one with
 * GetValue(null) and casts the result to short.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GalmeVio
{
    public class GarveviaConstants
    {
        /// <summary>
        /// Codes run from 0 to 106 with 6 unused, and no two constants share a value, so each code
        /// maps to at most one name.
        /// </summary>
        public const short cNoList = 0;
        public const short cAssetList = 1;
        public const short cLocationTypeList = 2;
        public const short cSupplierTypeList = 3;
        public const short cCCTypeList = 4;
        public const short cPeopleTypeList = 5;
        /// <summary>
        /// There is no constant for 6, so GetNames(6) and GetNames2(6) both return an empty string.
        /// </summary>
        public const short cAssetTypeList = 7;
        public const short cProblemTypeList = 8;
        public const short cLocationList = 9;
        public const short cCostCentreList = 10;
        public const short cSupplierList = 11;
        public const short cPeopleList = 12;
        public const short cServiceTableList = 13;
        public const short cBudgetItemList = 14;
        public const short cProjectList = 15;
        public const short cProjectNameList = 16;
        public const short cCodeDescriptionList = 17;
        public const short cSupplierFolderList = 18;
        public const short cLocationFolderList = 19;
        public const short cCostCentreFolderList = 20;
        public const short cPeopleFolderList = 21;
        public const short cAssetTypeFolderList = 22;
        public const short cProblemTypeFolderList = 23;
        public const short cProblemList = 24;
        public const short cTaskList = 25;
        public const short cWorkOrderList = 26;
        public const short cProductList = 27;
        public const short cAssetClassList = 28;
        public const short cUserList = 29;
        public const short cTaskAvailabilityList = 30;
        public const short cDepClassList = 31;
        public const short cMaintClassList = 32;
        public const short cProblemClassList = 33;
        public const short cProblemNameList = 34;
        public const short cSupplierNameList = 35;
        public const short cSupplierFolderNameList = 36;
        public const short cLocationNameList = 37;
        public const short cLocationFolderNameList = 38;
        public const short cCostCentreNameList = 39;
        public const short cCostCentreFolderNameList = 40;
        public const short cPeopleNameList = 41;
        public const short cPeopleFolderNameList = 42;
        public const short cAssetTypeNameList = 43;
        public const short cAssetClassNameList = 44;
        public const short cDepClassNameList = 45;
        public const short cMaintClassNameList = 46;
        public const short cAssetTypeFolderNameList = 47;
        public const short cProblemTypeNameList = 48;
        public const short cProblemClassNameList = 49;
        public const short cAssetNameList = 50;
        public const short cProblemTypeFolderNameList = 51;
        public const short cLocationTypeNameList = 52;
        public const short cSupplierTypeNameList = 53;
        public const short cCCTypeNameList = 54;
        public const short cPeopleTypeNameList = 55;
        public const short cServiceTableNameList = 56;
        public const short cTaskNameList = 57;
        public const short cWorkOrderNameList = 58;
        public const short cProductNameList = 59;
        public const short cTaskAvailabilityNameList = 60;
        public const short cBudgetItemNameList = 61;
        public const short cProductFolderList = 62;
        public const short cProductFolderNameList = 63;
        public const short cStockTypeList = 64;
        public const short cStockTypeNameList = 65;
        public const short cStockTypeFolderList = 66;
        public const short cStockTypeFolderNameList = 67;
        public const short cStockList = 68;
        public const short cStockNameList = 69;
        public const short cTaxCodeList = 70;
        public const short cWorkOrderClassList = 71;
        public const short cWorkOrderClassNameList = 72;
        public const short cMapList = 73;
        public const short cMapFolderList = 74;
        public const short cMapNameList = 75;
        public const short cMapFolderNameList = 76;
        public const short cMapTypeList = 77;
        public const short cMapTypeNameList = 78;
        public const short cDepClassFolderNameList = 79;
        public const short cDepClassFolderList = 80;
        public const short cProjectFolderList = 81;
        public const short cProjectFolderNameList = 82;
        public const short cPurchaseOrderClassList = 83;
        public const short cPurchaseOrderClassNameList = 84;
        public const short cRegionList = 85;
        public const short cRegionNameList = 86;
        public const short cActionTypeList = 87;
        public const short cActionTypeNameList = 88;
        public const short cActionClassList = 89;
        public const short cActionClassNameList = 90;
        public const short cWorkGroupList = 91;
        public const short cRoleList = 92;
        public const short cProductTypeList = 93;
        public const short cProductTypeNameList = 94;
        public const short cPurchaseOrderList = 95;
        public const short cPurchaseOrderNameList = 96;
        public const short cRegionTypeList = 97;
        public const short cRegionTypeNameList = 98;
        public const short cRegionFolderList = 99;
        public const short cRegionFolderNameList = 100;
        public const short cLabelSetList = 101;
        public const short cLabelSetNameList = 102;
        public const short cGroupList = 103;
        public const short cGroupNameList = 104;
        public const short cGroupFolderList = 105;
        public const short cGroupFolderNameList = 106;

        /// <summary>
        /// Scans every field on each call and returns the first whose value equals code; the result
        /// is unique because no two values repeat.
        /// </summary>
        public static string GetNames(short code)
        {
            foreach (var fi in typeof(GarveviaConstants).GetFields())
            {
                // GetValue(null) reads the static constant, and unboxing it to short throws if a
                // field of any other type is ever added.
                if ((short)fi.GetValue(null) == code)
                    return fi.Name;
            }
            // An unknown code, such as 6 or 107, gives an empty string rather than null.
            return "";
        }

        /// <summary>
        /// Performs the same lookup as GetNames but returns a shortened label instead of the raw
        /// field name.
        /// </summary>
        public static string GetNames2(short code)
        {
            foreach (var fi in typeof(GarveviaConstants).GetFields())
            {
                // TrimStart removes only lowercase 'c', so cCostCentreList becomes CostCentre and
                // cCCTypeList becomes CCType. Replace removes every occurrence of "List", so
                // cPeopleNameList becomes PeopleName.
                if ((short)fi.GetValue(null) == code)
                    return fi.Name.TrimStart('c').Replace("List", "");
            }
            return "";
        }
    }
}
