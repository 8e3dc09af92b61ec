/*
 * Builds and fills the edit screen's field sets for the entity being edited. Preset question
 * fields are rebuilt from the realm: questions from the global preset class come first, then those
 * of the chosen class, each seeded with its default text. All fields are then enabled and the view
 * is told to refresh its tabs. The default-population actions call a fixed sequence of per-field
 * helpers for each entity kind, and IsEntityUpdateAllowed gates editing by user security and
 * closed status. Image upload and download go through SyncManager, turning failures into snack bar
 * messages, and the barcode helpers look up assets or barcode items by scanned value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Realms;
using BRARENEX.MobileBase.PresentationFields; 
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Views;
using PelleRel.Common.Sync;
using PelleRel.Common.Exceptions;
using GalmeVio;



namespace PelleRel.Common.Presentation {    
    public partial class EditPresenter
    {
        
        /// <summary>
        /// Rebuilds PresetSet from scratch for an asset class; when _ClassCode is null or empty,
        /// only the global preset fields are produced.
        /// </summary>
        private void CreateDefaultAssetPresetsForClass(string _ClassCode)
        {
            // Clearing first stops fields from a previously chosen class from surviving; after
            // this call the set holds only global fields followed by class fields.
            PresetSet.PresentationFields.Clear();

            //Create and Add Global Preset Questions/Fields            
            AssetPresetClasses oGlobalPresetClass =  m_Realm.All<AssetPresetClasses>().FirstOrDefault(q => q.IsGlobal == true);

            // With no preset class flagged global, only the class-specific fields are added; if
            // several are flagged, FirstOrDefault takes the first one the query returns.
            if ( oGlobalPresetClass != null)
            {
                IList<PresetAnswer> oGlobalAnswers = new List<PresetAnswer>();
         
                // Each question becomes an answer whose Data is the question's DefaultText, so the
                // generated fields open with defaults rather than saved answers; IsGlobal true
                // marks them as coming from the global class.
                foreach (var oGlobalPresetQuestion in (oGlobalPresetClass.PresetQuestions))
                {
                    oGlobalAnswers.Add(
                        new PresetAnswer { Code = oGlobalPresetQuestion.Code, Data = oGlobalPresetQuestion.DefaultText, EntityCode = m_EntityCode, IsGlobal = true }
                    );
                }

                // Global fields are appended before the class fields, which fixes their order in
                // the set.
                PresetSet.PresentationFields.AddRange(CreatePresetFields(oGlobalPresetClass, oGlobalAnswers));
            }

            //Create and Add Specific Preset Questions/Fields
            if (!string.IsNullOrEmpty(_ClassCode))
            {
                // Find looks up by primary key, so _ClassCode must be the preset class's key; an
                // unknown code adds nothing.
                var oPresetClass = m_Realm.Find<AssetPresetClasses>(_ClassCode);
                if (oPresetClass != null)
                {
                    IList<PresetAnswer> oAnswers = new List<PresetAnswer>();
                    foreach (var oPresetQuestion in (oPresetClass.PresetQuestions))
                    {
                        oAnswers.Add(
                            new PresetAnswer { Code = oPresetQuestion.Code, Data = oPresetQuestion.DefaultText, EntityCode = m_EntityCode, IsGlobal = false }
                        );
                    }

                    PresetSet.PresentationFields.AddRange(CreatePresetFields(oPresetClass, oAnswers));

                }
            }

            //Enable all
            foreach (var oPresentationField in PresetSet.PresentationFields)
            {
                // Fields not derived from BasePresentationField are left in whatever enabled state
                // CreatePresetFields gave them.
                if (oPresentationField is BasePresentationField b) b.Enabled = true;
            }

            //Instruct View to refresh Menu as new Tabs may need to be added
            m_View.ActionRefreshTabsMenu();
        }

        /// <summary>
        /// Same rebuild as the asset variant, but reading ProblemPresetClasses and logging the
        /// resulting field count.
        /// </summary>
        private void CreateDefaultProblemTypePresetsForClass(string _ClassCode)
        {
            Log.Debug("EditPresenter CreateDefaultProblemTypePresetsForClass ");

            PresetSet.PresentationFields.Clear();            

            //Create and Add Global Preset Questions/Fields            
            ProblemPresetClasses oGlobalPresetClass = m_Realm.All<ProblemPresetClasses>().FirstOrDefault(q => q.IsGlobal == true);

            if (oGlobalPresetClass != null)
            {
                IList<PresetAnswer> oGlobalAnswers = new List<PresetAnswer>();

                foreach (var oGlobalPresetQuestion in (oGlobalPresetClass.PresetQuestions))
                {
                    oGlobalAnswers.Add(
                        new PresetAnswer { Code = oGlobalPresetQuestion.Code, Data = oGlobalPresetQuestion.DefaultText, EntityCode = m_EntityCode, IsGlobal = true }
                    );
                }

                PresetSet.PresentationFields.AddRange(CreatePresetFields(oGlobalPresetClass, oGlobalAnswers));
            }

            //Create and Add Specific Preset Questions/Fields
            var oPresetClass = m_Realm.Find<ProblemPresetClasses>(_ClassCode);
            if (oPresetClass != null)
            {
                IList<PresetAnswer> oAnswers = new List<PresetAnswer>();
                foreach (var oPresetQuestion in (oPresetClass.PresetQuestions))
                {
                    oAnswers.Add(
                        new PresetAnswer { Code = oPresetQuestion.Code, Data = oPresetQuestion.DefaultText, EntityCode = m_EntityCode, IsGlobal = false }
                    );
                }

                PresetSet.PresentationFields.AddRange(CreatePresetFields(oPresetClass, oAnswers));

                // The count covers global plus class fields, and is logged only when a
                // class-specific preset class was found.
                Log.Debug($"{"EditPresenter"} {"CreateDefaultProblemTypePresetsForClass"} countFields: {PresetSet.PresentationFields.Count}");
            }
                        
           
            //Enable all
            foreach (var oPresentationField in PresetSet.PresentationFields)
            {
                if (oPresentationField is BasePresentationField b) b.Enabled = true;
            }

            //Instruct View to refresh Menu as new Tabs may need to be added
            m_View.ActionRefreshTabsMenu();
        }

        private ProblemTypes GetProblemType(string code)
        {
            Log.Debug("EditPresenter GetProblemType  ");

            // A null or empty code returns null without querying the realm.
            if (string.IsNullOrEmpty(code)) return null;

            // Returns the first problem type whose Code matches exactly, or null when none does.
            return m_Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == code);
        }       

        /// <summary>
        /// Copies a chosen asset's code, condition and location into the detail fields that exist;
        /// missing fields are skipped.
        /// </summary>
        public void ActionPopulateAsset(string _AssetCode, string _AssetDescription, string _AssetConditionCode, string _AssetLocationCode)
        {
            Log.Debug("EditPresenter ActionPopulateAsset ");

            var oAssetCodeField = DetailSet.PresentationFields.Find(q => q.FieldId == "AssetCode") as SimplePresentationField;
            var oConditionField = DetailSet.PresentationFields.Find(q => q.FieldId == "ConditionCode") as ListableEntityPresentationField;
            var oLocationField = DetailSet.PresentationFields.Find(q => q.FieldId == "LocationCode") as SelectableEntityPresentationField;

            // The guard compares the shown text with _AssetDescription, while the update writes
            // _AssetCode.
            if (oAssetCodeField != null  &&  !oAssetCodeField.DisplayValue.Equals(_AssetDescription))
            {
                oAssetCodeField.UpdateDisplayValue(_AssetCode);
            }

            if (oConditionField != null)            
            {
               // Condition is reselected whenever the field exists, even if it already holds that
               // code.
               oConditionField.SelectItem(_AssetConditionCode);
            }

            // Location is reselected only when no item is set or the set code differs, e.g.
            // ItemCode "L1" with _AssetLocationCode "L2" triggers SelectItem, "L2" with "L2" does
            // not.
            if (oLocationField != null && (oLocationField.ItemCode == null || !oLocationField.ItemCode.Equals(_AssetLocationCode)))
            {
               oLocationField.SelectItem(_AssetLocationCode, true);
            }

            // One notification after all field updates lets the view redraw once.
            m_View.NotifyDataSetChanged();

        }

        /// <summary>
        /// Fills a new asset's detail fields in a fixed order; barcode and RFID are written only
        /// when a value was captured for this entity.
        /// </summary>
        public void ActionPopulateDefaultAssetFields() 
        {
            Log.Debug("EditPresenter ActionPopulateDefaultAssetFields ");

            ActionPopulateLocationUsingAuditProperties();
            ActionPopulateGpsCoOrdinates();
            ActionPopulateCondition();
            ActionPopulateStatus();
            ActionPopulatePerson();
            ActionPopulateCostCentre();

            //Add Barcode
            if (!string.IsNullOrEmpty(m_EntityBarcode))
            {
                ActionPopulateBarcode(m_EntityBarcode);
            }
            if (!string.IsNullOrEmpty(m_EntityRfid))
            {
                ActionPopulateRfid(m_EntityRfid);
            }
        }

        /// <summary>
        /// Problem defaults: GPS, required date, status and caller, in that order.
        /// </summary>
        public void ActionPopulateDefaultProblemFields()
        {
            Log.Debug("EditPresenter ActionPopulateDefaultProblemFields  ");

            ActionPopulateGpsCoOrdinates();
            ActionPopulateRequiredDateTime();
            ActionPopulateStatus();
            ActionPopulateCaller();
        }

        /// <summary>
        /// Work order defaults: GPS, service date, status and engineer, in that order.
        /// </summary>
        public void ActionPopulateDefaultWorkOrderFields()
        {
            Log.Debug("EditPresenter ActionPopulateDefaultWorkOrderFields  ");

            ActionPopulateGpsCoOrdinates();
            ActionPopulateServiceDateTime();
            ActionPopulateStatus();
            ActionPopulateEngineer();
        }

        /// <summary>
        /// Stock capture defaults fill the location from stock management settings, then the
        /// captured barcode if any.
        /// </summary>
        public void ActionPopulateDefaultStockCaptureFields()
        {
            Log.Debug("EditPresenter ActionPopulateDefaultStockCaptureFields  ");

            ActionPopulateLocationUsingStockManagementProperties();

            //Add Barcode
            if (!string.IsNullOrEmpty(m_EntityBarcode))
            {
                ActionPopulateBarcode(m_EntityBarcode);
            }
            
            // The area type is passed as the name of the StockArea enum member.
            ActionPopulateStockAreaType(G.Entities.StockArea.ToString());
        }


        public void ActionPopulateDefaultSupplierFields()
        {
            Log.Debug("EditPresenter ActionPopulateDefaultSupplierFields  ");

            ActionPopulateGpsCoOrdinates();
        }

        public void ActionPopulateDefaultLocationFields()
        {
            Log.Debug("EditPresenter ActionPopulateDefaultLocationFields  ");

            //Add Barcode
            if (!string.IsNullOrEmpty(m_EntityBarcode))
            {
                ActionPopulateBarcode(m_EntityBarcode);
            }
        }

      

        /// <summary>
        /// Decides whether the current entity may be edited from the user's security flags; entity
        /// kinds other than asset, problem and work order are always allowed.
        /// </summary>
        public bool IsEntityUpdateAllowed()
        {
            Log.Debug("EditPresenter IsEntityUpdateAllowed ");

            switch (m_TypeEntities)
            {
                case G.Entities.Asset:
                    return ApplicationState.UserSecurity.IsAllowedUpdateAssets;
                case G.Entities.Problem:
                    var oProblem = m_Realm.Find<Problem>(m_EntityCode);
                    // Closed problems use the stricter flag: with update-problems true,
                    // update-closed false and status "C" the result is false; with status "O", or
                    // when the problem is not found, the result is the general update-problems
                    // flag.
                    return (oProblem != null && ApplicationState.UserSecurity.IsAllowedUpdateProblems && oProblem.StatusCode.Equals("C")) ? ApplicationState.UserSecurity.IsAllowedUpdateClosedProblems : ApplicationState.UserSecurity.IsAllowedUpdateProblems;
                case G.Entities.WorkOrder:
                    var oWorkOrder = m_Realm.Find<WorkOrder>(m_EntityCode);
                    // Work orders follow the same rule as problems, switching to the
                    // closed-work-order flag only for an existing record in status "C".
                    return (oWorkOrder != null && ApplicationState.UserSecurity.IsAllowedUpdateWorkOrders && oWorkOrder.StatusCode.Equals("C")) ? ApplicationState.UserSecurity.IsAllowedUpdateClosedWorkOrders : ApplicationState.UserSecurity.IsAllowedUpdateWorkOrders;
                default:
                    return true;
            }
           
        }

        /// <summary>
        /// Being async void, callers cannot await or observe failures, so every error is reported
        /// here through a snack bar.
        /// </summary>
        public async void ActionUploadImage(string _FilePath, string _FileName)
        {
            Log.Debug("EditPresenter ActionUploadImage  ");
            var IsSuccessful = false;
            try
            {
                if (ApplicationState.IsOnline)
                {
                    m_View.NotifyShowProgressDialog();
                    // The result only selects the success or failure message; the attachment field
                    // below is added either way.
                    IsSuccessful = await SyncManager.Instance.SyncUploadFileAsync(m_EntityType, m_EntityCode, _FilePath, _FileName);
                    m_View.ShowSnackBar(IsSuccessful ? Labeller.Get<MainMenuLabels>(MainMenuLabels.Successfully_Uploaded_Image) : Labeller.Get<MainMenuLabels>(MainMenuLabels.Failed_to_Upload_Image));
                }
                else
                {
                    // Offline, the file details are stored for a later sync and no message is
                    // shown.
                    SyncManager.Instance.SaveOfflineFileInfo(_FilePath, _FileName, m_EntityType, m_EntityCode);
                }

                // The placeholder for "no attachments" is removed before the new attachment row is
                // added, so both never show together.
                RemoveNoAttachmentField();
                AddAttachmentField(_FileName, SyncManager.Instance.CalculateFileSizeFromPath(_FilePath), _FilePath, 0);
                m_View.NotifyDataSetChanged();
            }
            catch (GarveviaWebApiException apiException)
            {
                // A 500 response from the web API is reported as the image being too large; any
                // other API status gets the generic could-not-upload message.
                if (apiException.HttpStatusCode == HttpStatusCode.InternalServerError)
                {
                    m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.Image_Too_Large_Please_upload_file_using_desktop_Hcm_Web_App));
                }
                else
                {
                    m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.Could_not_Upload_Image));
                }
            }
            catch (Exception) {
                m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.Could_not_Upload_Image));
            }
            finally
            {
                // Runs on every path, including offline, where no progress dialog was shown.
                m_View.NotifyDismissProgressDialog();
            }

           
        }

        /// <summary>
        /// Returns true only when online and the sync download reports success; offline it returns
        /// false without trying, and any caught exception also yields false.
        /// </summary>
        public async Task<bool> ActionDownloadImage(int _FileCode, string _DestinationPath)        
        {
            Log.Debug("EditPresenter ActionDownloadImage  ");
            var IsSuccessful = false;
            try
            {
                if (ApplicationState.IsOnline)
                {
                    m_View.NotifyShowProgressDialog();                   
                    IsSuccessful = await SyncManager.Instance.SyncDownloadFileAsync(m_EntityType, m_EntityCode, _FileCode, _DestinationPath);
                }
            }
            catch (GarveviaWebApiException apiException)
            {
                // Only a 500 response shows a message; other API errors return false silently.
                if (apiException.HttpStatusCode == HttpStatusCode.InternalServerError)
                {
                    m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.Image_Too_Large_Please_upload_file_using_desktop_Hcm_Web_App));
                }
            }
            catch (Exception)
            {
                // Other failures reuse the same could-not-upload label shown by the upload action.
                m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.Could_not_Upload_Image));
            }
            finally
            {
                m_View.NotifyDismissProgressDialog();
            }
            return IsSuccessful;
        }


        /// <summary>
        /// True only when the entity type (_Entity, or the current type when null) carries
        /// barcodes, both arguments are non-empty, and the field id is "barcode" in any case; e.g.
        /// "BarCode" with "123" gives true, an empty value gives false.
        /// </summary>
        private bool IsEntityBarcodeChange(string _FieldId, string _Value, string _Entity = null)
        {
            Log.Debug("EditPresenter IsEntityBarcodeChange ");

            var oEntity = EntityKind(HcGlobalTools.GetEntityTypeFromName(_Entity ?? m_EntityType));
            var entityHasBarcode = HcGlobalTools.EntityHasBarcode(oEntity);
            if (!entityHasBarcode) return false;

            if (string.IsNullOrEmpty(_FieldId) || string.IsNullOrEmpty(_Value)) return false;

            return _FieldId.ToLower().Equals("barcode");
        }

        /// <summary>
        /// Returns an asset with a matching barcode only if the current work group lists an asset
        /// with the same code, otherwise null.
        /// </summary>
        private Asset FindAssetByBarcode(string _Barcode)
        {
            Log.Debug("EditPresenter FindAssetByBarcode _Barcode: " + _Barcode);

            // The comparison mode comes from AppSettings, so case sensitivity of barcode matching
            // is set there.
            var oAsset = m_Realm.All<Asset>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));              
            if (oAsset == null)
            {
                return null;
            }

            //Check is Asset can be used in this WorkgGroup.
            var oWorkGroup = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            var oWorkGroupAsset = oWorkGroup.WorkGroupAssets.FirstOrDefault(q => q.Code == oAsset.Code);
            // The returned object is the one linked from the work group entry, found by matching
            // asset code.
            return oWorkGroupAsset?.Asset;
        }

        /// <summary>
        /// Looks up a barcode item for the current entity kind only, returning null when that kind
        /// has no barcodes or no item matches.
        /// </summary>
        private HcBarcodeItem FindEntityByBarcodeListLookup(string _Barcode)
        {
            Log.Debug("EditPresenter FindEntityByBarcodeListLookup _Barcode: " + _Barcode);

            HcBarcodeItem oFirst = null;

            var oEntity = m_TypeEntities;
            var entityHasBarcode = HcGlobalTools.EntityHasBarcode(oEntity);
            if (!entityHasBarcode) return oFirst;

            var twoLetterCode = EnumHelper.GetEntityDataMapping(oEntity);
            // Data must match the scanned value exactly, and HcType must equal the code
            // EnumHelper.GetEntityDataMapping returns for the entity kind.
            oFirst = m_Realm.All<HcBarcodeItem>().FirstOrDefault(q => q.Data == _Barcode && q.HcType == twoLetterCode);
            return oFirst;            
        }

    }//End Class
}//End Namespace
