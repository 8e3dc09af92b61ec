/*
 * Builds the presentation fields the edit screen shows for people, cost centre, supplier and
 * location records, and also handles opening a selected attachment and composing the toolbar
 * subtitle. Each Initialise method first stores the folder code in m_UpdatedItems. It then reads
 * that entity's field-config rows from the Realm, sorted by Order, and keeps only rows with
 * DisplayOnNew set whose Id the switch maps. For each kept row it creates a
 * SimplePresentationField, applies SetFieldProperties and a Labeller label, and appends the field
 * to DetailSet.PresentationFields. Attachment selection opens a file by its URI, or downloads it
 * and opens it only when the download reports success.
 */
using System;
using BRARENEX.AndroidBase;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using Realms;
using static GalmeVio.G;
using System.Linq;
using PelleRel.Common.LocalModel;

using Xamarin.Essentials;
using PelleRel.Common.Diagnostics;

namespace PelleRel.Common.Presentation
{
    //Presentation part of the Edit Dialog
    //These are all the Presention fields that can be used in the edit screen and subsequently saved
    //The TypeEntity is used to distinguish the Entity
    public partial class EditPresenter
    {
        /// <summary>
        /// Runs when an attachment list item is chosen; the sender must be the
        /// AttachmentPresentationField itself, since its FileUri, FileName and FileCode decide
        /// which file is opened.
        /// </summary>
        async void AttachmentField_AttachmentListItemSelected(object sender, EventArgs e)
        {
            Log.Debug("EditPresenter AttachmentField_AttachmentListItemSelected");

            AttachmentPresentationField field = sender as AttachmentPresentationField;

            // A sender of any other type makes the as-cast yield null, and the handler then
            // returns without doing anything.
            if (field == null)
            {
                return;
            }

            // A non-empty FileUri means the file is already reachable, so it is opened directly
            // without any download; null and empty strings both take the download path.
            if (!string.IsNullOrEmpty(field.FileUri))
            {
                m_View.OpenFile(field.FileUri);
            }
            else
            {
                // The local target path is a plain string concatenation of the app data path and
                // the field's file name, with no separator inserted between them.
                string filePath = BRARENEX.MobileBase.Media.MediaHelper.GetAppDataPath() + field.FileName;
                // ActionDownloadImage is awaited with the field's FileCode and that path, and its
                // bool result gates the open, so a failed download opens nothing.
                var res = await ActionDownloadImage(field.FileCode, filePath);

                if (res)
                {
                    m_View.OpenFile(filePath);
                }
            }
        }

        /// <summary>
        /// Returns the toolbar subtitle. For document and booking detail entities the action code
        /// is prefixed with an arrow, e.g. action "A1" and entity "E9" give "A1 -&gt; E9". Every
        /// other entity type gets the entity code alone.
        /// </summary>
        public string GetToolbarSubTitle()
        {
            if (m_TypeEntities == Entities.DocumentDetail || m_TypeEntities == Entities.BookingDetail)
            {
                return m_ActionCode + " -> " + m_EntityCode;
            }
            else
                return m_EntityCode;
        }

        /// <summary>
        /// These are all the people fields shown in the edit screen.
        /// </summary>
        protected void InitialisePeopleFields()
        {
            Log.Debug("EditPresenter InitialisePeopleFields  ");

            // fieldDefaults is a new People instance in either operation mode, and in this method
            // it is read only by the null check that guards the loop.
            People fieldDefaults = null;
            if (OperationMode != Constants.OperationMode.Create)
            {
                fieldDefaults = new People();
            }
            else
            {
                fieldDefaults = new People();
            }
            // The current folder code is recorded in m_UpdatedItems under the key FolderCode
            // before any field is built. It is therefore held alongside the values collected from
            // this screen whatever fields the configuration enables.
            m_UpdatedItems.Add("FolderCode", m_FolderCode);

            if (fieldDefaults != null)
            {
                // Config rows come from the Realm sorted ascending by Order, and fields are
                // appended in that sequence, so Order sets each field's position on screen.
                foreach (var item in m_Realm.All<PeopleFieldConfig>().OrderBy(f => f.Order))
                {
                    BasePresentationField newField = null;
                    // Rows with DisplayOnNew false get no field at all, in every operation mode,
                    // not only when creating.
                    if (item.DisplayOnNew)
                    {
                        // Ids not listed in this switch leave newField null and are skipped by the
                        // check below, so a config row whose Id has no case here never shows.
                        switch (item.Id)
                        {
                            // Description is the only people field flagged mandatory.
                            case PeopleFieldConfig.Ids.description:
                                newField = new SimplePresentationField { IsMandatory = true };
                                break;
                            case PeopleFieldConfig.Ids.barcode:
                                newField = new SimplePresentationField();
                                break;
                            // The RFID field is tagged with the FieldType_Rfid type string; no
                            // RfidCaptureSelected handler is attached for people, unlike suppliers
                            // and locations.
                            case PeopleFieldConfig.Ids.rfid:
                                newField = new SimplePresentationField { FieldType = "FieldType_Rfid" };
                                break;
                            case PeopleFieldConfig.Ids.addressline1:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.addressline2:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.addressline3:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.city:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.state:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.country:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.postcode:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.contactname:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.contactposition:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.contactphone:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.contactfax:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.contactdepartment:
                                newField = new SimplePresentationField();
                                break;
                            case PeopleFieldConfig.Ids.url:
                                newField = new SimplePresentationField();
                                break;                            
                            case PeopleFieldConfig.Ids.gps:
                                newField = new SimplePresentationField();                                
                                break;
                      
                        }
                    }

                    // SetFieldProperties receives the config row first and the label is set
                    // afterwards, so the Labeller text replaces any label that call may set; the
                    // enum Id is cast to int as the Labeller lookup key.
                    if (newField != null)
                    {
                        SetFieldProperties(newField, item);
                        newField.Label = Labeller.Get<PeopleFieldConfig>((int)item.Id);
                        DetailSet.PresentationFields.Add(newField);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the cost centre edit fields by the same steps as the people fields, reading
        /// CostCentreFieldConfig rows instead; description is again mandatory and the RFID field
        /// again has no capture handler.
        /// </summary>
        protected void InitialiseCostCentreFields()
        {
            Log.Debug("EditPresenter InitialiseCostCentreFields  ");

            CostCentres fieldDefaults = null;
            if (OperationMode != Constants.OperationMode.Create)
            {
                fieldDefaults = new CostCentres();
            }
            else
            {
                fieldDefaults = new CostCentres();
            }
            // As for people, the folder code is stored in m_UpdatedItems before any field is
            // created.
            m_UpdatedItems.Add("FolderCode", m_FolderCode);

            if (fieldDefaults != null)
            {
                // Ordering and the DisplayOnNew filter work as in the people loop, and unmapped
                // Ids produce no field.
                foreach (var item in m_Realm.All<CostCentreFieldConfig>().OrderBy(f => f.Order))
                {
                    BasePresentationField newField = null;
                    if (item.DisplayOnNew)
                    {
                        switch (item.Id)
                        {
                            case CostCentreFieldConfig.Ids.description:
                                newField = new SimplePresentationField { IsMandatory = true };
                                break;
                            case CostCentreFieldConfig.Ids.barcode:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.rfid:
                                newField = new SimplePresentationField { FieldType = "FieldType_Rfid" };
                                break;
                            case CostCentreFieldConfig.Ids.addressline1:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.addressline2:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.addressline3:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.city:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.state:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.country:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.postcode:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.contactname:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.contactposition:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.contactphone:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.contactfax:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.contactdepartment:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.url:
                                newField = new SimplePresentationField();
                                break;
                            case CostCentreFieldConfig.Ids.gps:
                                newField = new SimplePresentationField();
                                break;

                        }
                    }

                    if (newField != null)
                    {
                        SetFieldProperties(newField, item);
                        // Labels come from the CostCentreFieldConfig label set, keyed by the same
                        // int cast of the Id.
                        newField.Label = Labeller.Get<CostCentreFieldConfig>((int)item.Id);
                        DetailSet.PresentationFields.Add(newField);
                    }
                }
            }
        }


        /// <summary>
        /// Builds supplier edit fields. Description is not mandatory here, the RFID field wires a
        /// capture handler, and latitude and longitude fields appear instead of a gps field and can
        /// be prefilled from the device location.
        /// </summary>
        protected void InitialiseSupplierFields()
        {
            Log.Debug("EditPresenter InitialiseSupplierFields  ");

            Suppliers fieldDefaults = null;
            // Outside Create mode the defaults object also carries the current folder code, while
            // in Create mode it has none; in this method it is not read again after the null check
            // below.
            if (OperationMode != Constants.OperationMode.Create)
            {
                fieldDefaults = new Suppliers();
                fieldDefaults.FolderCode = m_FolderCode;
            }
            else
            {
                fieldDefaults = new Suppliers();
            }
            m_UpdatedItems.Add("FolderCode", m_FolderCode);

            if (fieldDefaults != null)
            {
                foreach (var item in m_Realm.All<SupplierFieldConfig>().OrderBy(f => f.Order))
                {
                    BasePresentationField newField = null;
                    if (item.DisplayOnNew)
                    {
                        switch (item.Id)
                        {
                            // Unlike the people, cost centre and location descriptions, the
                            // supplier description is not marked mandatory.
                            case SupplierFieldConfig.Ids.description:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.barcode:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.rfid:
                                newField = new SimplePresentationField { FieldType = "FieldType_Rfid" };
                                // Field_RfidCaptureSelected is subscribed to this field's
                                // RfidCaptureSelected event, so a capture request raised by the
                                // field reaches this presenter.
                                newField.RfidCaptureSelected += Field_RfidCaptureSelected;
                                break;
                            case SupplierFieldConfig.Ids.addressline1:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.addressline2:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.addressline3:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.city:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.state:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.country:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.postcode:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.contactname:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.contactposition:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.contactphone:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.contactfax:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.contactdepartment:
                                newField = new SimplePresentationField();
                                break;
                            case SupplierFieldConfig.Ids.url:
                                newField = new SimplePresentationField();
                                break;                            
                            // Latitude is prefilled from m_Location only when creating a supplier;
                            // if m_Location is null, the null-conditional access and ?? give 0.0,
                            // and in other modes the value stays 0.
                            case SupplierFieldConfig.Ids.latitude:
                                double latitudeInit = 0;
                                if (OperationMode == Constants.OperationMode.Create)
                                {
                                    latitudeInit = m_Location?.Latitude ?? 0.0;
                                }
                                // The double is formatted with ToString under the current culture,
                                // so 51.5 becomes "51.5", or "51,5" where a comma is the decimal
                                // separator; a missing location gives "0".
                                newField = new SimplePresentationField(latitudeInit.ToString(), null);
                                break;
                            // Longitude follows the same rule as latitude: m_Location's Longitude
                            // in Create mode, otherwise 0, formatted the same culture-dependent
                            // way.
                            case SupplierFieldConfig.Ids.longitute:
                                double longitudeInit = 0;
                                if (OperationMode == Constants.OperationMode.Create)
                                {
                                    longitudeInit = m_Location?.Longitude ?? 0.0;
                                }
                                newField = new SimplePresentationField(longitudeInit.ToString(), null);
                                break;
                        }
                    }

                    if (newField != null)
                    {
                        // Supplier fields get their properties and labels in the same order as the
                        // others, with labels taken from the SupplierFieldConfig set.
                        SetFieldProperties(newField, item);
                        newField.Label = Labeller.Get<SupplierFieldConfig>((int)item.Id);
                        DetailSet.PresentationFields.Add(newField);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the location edit fields with the same loop as the people fields, but this method
        /// is public rather than protected, and its RFID field subscribes to
        /// Field_RfidCaptureSelected like the supplier one.
        /// </summary>
        public void InitialiseLocationFields()
        {
            Log.Debug("EditPresenter InitialiseLocationFields  ");

            Locations fieldDefaults = null;
            if (OperationMode != Constants.OperationMode.Create)
            {
                fieldDefaults = new Locations();
            }
            else
            {
                fieldDefaults = new Locations();
            }
            // The folder code is again recorded in m_UpdatedItems ahead of the field loop.
            m_UpdatedItems.Add("FolderCode", m_FolderCode);

            if (fieldDefaults != null)
            {
                foreach (var item in m_Realm.All<LocationsFieldConfig>().OrderBy(f => f.Order))
                {
                    BasePresentationField newField = null;
                    if (item.DisplayOnNew)
                    {
                        switch (item.Id)
                        {
                            case LocationsFieldConfig.Ids.description:
                                // Description is mandatory for locations, as it is for people and
                                // cost centres.
                                newField = new SimplePresentationField { IsMandatory = true };
                                break;
                            case LocationsFieldConfig.Ids.barcode:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.rfid:
                                newField = new SimplePresentationField { FieldType = "FieldType_Rfid" };
                                // This subscription lets a capture request on the location RFID
                                // field reach Field_RfidCaptureSelected.
                                newField.RfidCaptureSelected += Field_RfidCaptureSelected;
                                break;
                            case LocationsFieldConfig.Ids.addressline1:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.addressline2:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.addressline3:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.city:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.state:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.country:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.postcode:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.contactname:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.contactposition:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.contactphone:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.contactfax:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.contactdepartment:
                                newField = new SimplePresentationField();
                                break;
                            case LocationsFieldConfig.Ids.url:
                                newField = new SimplePresentationField();
                                break;
                            // Locations keep a single gps field, and this switch does not prefill
                            // it from m_Location the way the supplier coordinates are prefilled.
                            case LocationsFieldConfig.Ids.gps:
                                newField = new SimplePresentationField();
                                break;
                         
                        }
                    }

                    if (newField != null)
                    {
                        SetFieldProperties(newField, item);
                        newField.Label = Labeller.Get<LocationsFieldConfig>((int)item.Id);
                        // Each field is appended only after its properties and label are set, so
                        // DetailSet receives configured fields in config order.
                        DetailSet.PresentationFields.Add(newField);
                    }
                }
            }
        }
    }


}
