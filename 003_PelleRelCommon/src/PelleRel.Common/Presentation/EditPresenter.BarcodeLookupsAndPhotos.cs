/*
 * Resolves scanned barcodes to local Realm records, attaches photos picked from or captured on the
 * device, and adds or unlocks fields in the presenter's field sets. Each barcode lookup compares
 * with AppSettings.BarcodeStringComparison and yields null when no record matches. Both photo
 * actions build a file name from m_EntityCode and the current tick count in hex, set the photo
 * size from the camera quality setting, and pass the file path to ActionUploadImage. Errors raised
 * there are shown in a snackbar and logged, not rethrown.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Graphics;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.Media;
using BRARENEX.MobileBase.PresentationFields;
using GalmeVio;
using Java.IO;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Realms;
using ZXing.Mobile;
using static PelleRel.Common.Utils.Constants;
using ImageDecoder = Android.Graphics.ImageDecoder;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        private ProblemTypes FetchProblemTypeByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchProblemTypeByBarcode _Barcode: { _Barcode }");

            // The barcode is matched against all problem types, not only those of the current work
            // group.
            ProblemTypes oEntity = m_Realm.All<ProblemTypes>().FirstOrDefault(q => q.Barcode.Equals( _Barcode, AppSettings.BarcodeStringComparison));

            if (oEntity is null)
                return null;

            #region Return corresponding WorkGroup-ProblemType

            // A matched problem type is returned only when the current work group lists one with
            // the same Code, and what is returned is that work group entry's ProblemTypes rather
            // than oEntity.
            var CurrentWorkGroup = m_Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
            WorkGroupProblemType oWGPType = CurrentWorkGroup.WorkGroupProblemTypes.FirstOrDefault(q => q.Code == oEntity.Code);
            return oWGPType?.ProblemTypes;
            #endregion
        }

        private Suppliers FetchSuppliersByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchSuppliersByBarcode _Barcode: { _Barcode }");

            Suppliers oEntity = m_Realm.All<Suppliers>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));


            return oEntity;
        }

        private Stock FetchStockByBarcode(string _Barcode)
        {
            Log.Debug($"EditPresenter FetchStockByBarcode _Barcode: { _Barcode }");

            Stock oEntity = m_Realm.All<Stock>().FirstOrDefault(q => q.Barcode.Equals(_Barcode, AppSettings.BarcodeStringComparison));
            return oEntity;
        }

        public async Task ActionPickPhoto()
        {
            Log.Debug("EditPresenter ActionPickPhoto");

            // Ticks in hex keep names distinct between captures, so entity code A1 gives a name of
            // the form A1_ followed by hex digits and .jpg.
            string fileName = string.Format("{0}_{1}.jpg", m_EntityCode, DateTime.Now.Ticks.ToString("x"));

            MediaHelper.SetPhotoSize(AppSettings.Instance.CameraQuality);
            try
            {
                MediaFile file = await MediaHelper.PickPhoto();
                // A null result skips the upload, but the name is still logged below.
                if (file != null)
                {
                    ActionUploadImage(file.Path, fileName);
                }
                Log.Debug("EditPresenter ActionPickPhoto FileName - " + fileName);
            }
            catch (Exception exc)
            {
                m_View.ShowSnackBar(exc.Message);
                Log.Exception(exc);
            }

        }

        public async Task ActionClickPhoto()
        {
            Log.Debug("EditPresenter ActionClickPhoto");

            string fileName = string.Format("{0}_{1}.jpg", m_EntityCode, DateTime.Now.Ticks.ToString("x"));

            MediaHelper.SetPhotoSize(AppSettings.Instance.CameraQuality);
            try
            {
                // Unlike PickPhoto, capture receives the file name, so the stored photo takes the
                // same name that is passed on for upload.
                MediaFile file = await MediaHelper.CapturePhoto(fileName);
                if (file != null)
                {
                    ActionUploadImage(file.Path, fileName);
                }
                Log.Debug("EditPresenter ActionClickPhoto FileName - " + fileName);
            }
            catch (Exception exc)
            {
                m_View.ShowSnackBar(exc.Message);
                Log.Exception(exc);
            }

        }

        public void AddMoreTextField(string _MoreText)
        {
            Log.Debug("EditPresenter AddMoreTextField MoreText = " + _MoreText);

            var oField = new SimplePresentationField(_MoreText)
            {
                FieldId = "MoreText",
                FieldType = "FieldType_Text",
                Label = "More Text",
                Lines = 20,
                LineScaleHeight = 100
            };

            // The extra text field joins the same value-change and barcode-scan handling as the
            // other fields.
            oField.ValueChanged += Field_ValueChanged;
            oField.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
            oField.BarcodeCaptured += Field_BarcodeCaptured;

            // The field is editable only in create mode and read-only otherwise.
            oField.Enabled = OperationMode == OperationMode.Create;
            NotesSet.PresentationFields.Add(oField);
        }

        private void Field_BarcodeCaptureSelected(object _Sender, PresentationFieldEventArgs _E)
        {
            Log.Debug("EditPresenter Field_BarcodeCaptureSelected Field = " + _E.Field.Label);
            // The position travels with the field so the view can place the scanned result in the
            // right row.
            m_View.ActionBarcodeCapture(_E.Field, _E.Position);
        }

        public void ActionReplaceBarcode()
        {
            Log.Debug("EditPresenter ActionReplaceBarcode");
            var BarcodeField = DetailSet.PresentationFields.Find(q => q.FieldId == "Barcode") as SimplePresentationField;
            // Both flags are changed because a field that is enabled but still read-only would
            // stay uneditable.
            BarcodeField.Enabled = true;
            BarcodeField.ReadOnly = false;
            // Only the barcode row's index is reported, so just that row is redrawn.
            m_View.NotifyIndexOfDataSetChanged(DetailSet.SetType, DetailSet.PresentationFields.IndexOf(BarcodeField));
        }
    }
}
