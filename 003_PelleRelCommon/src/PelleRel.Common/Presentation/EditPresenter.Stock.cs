/*
 * Builds and updates the presentation fields of the edit presenter for stock capture, the action
 * list and presets. InitialiseStockFields looks up a Stock by code or barcode and turns each
 * StockCaptureFieldConfig row, in Order sequence, into one configured field in DetailSet.
 * AddActionField inserts or updates one action entry per action code in ActionsSet, and a separate
 * placeholder entry with FieldId "NAF" marks an empty list. The value-changed handlers react to
 * picker selections. They rebuild PresetSet from the global preset class and the selected preset
 * class, or they copy defaults from a chosen problem type into the description and engineer fields
 * of DetailSet.
 */
using BRARENEX.MobileBase.PresentationFields;
using static GalmeVio.G;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Views;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using static PelleRel.Common.LocalModel.StockCaptureFieldConfig;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        protected void InitialiseStockFields()
        {
            Log.Debug("EditPresenter InitialiseStockFields");

            Stock l_Entity = null;

            // The lookup runs only when a code or a barcode is present; otherwise the entity stays
            // null and is replaced below.
            if (!string.IsNullOrEmpty(this.m_EntityCode) || !string.IsNullOrEmpty(this.m_EntityBarcode))
            {
                var stock = this.m_Realm.Find<Stock>(this.m_EntityCode);

                // The primary-key lookup by code comes first, and the barcode match is the
                // fallback, using the comparison rule set in AppSettings.
                if (stock == null)
                {
                    stock = this.m_Realm.All<Stock>()
                    .FirstOrDefault(s => s.Barcode.Equals(this.m_EntityBarcode, AppSettings.BarcodeStringComparison));
                }

                l_Entity = stock;
            }

            // When nothing matched, or no identifier was given, a fresh Stock instance supplies
            // the starting values, so the fields below start from that instance's values.
            if (l_Entity == null)
            {
                l_Entity = new Stock();
            }

            if (l_Entity != null)
            {
                // Stored on the presenter because the description field below reads it from here
                // rather than from the entity.
                this.m_EntityDescription = l_Entity.Description;

                // Ordering by Order sets the sequence in which fields are appended to DetailSet;
                // each config row yields at most one field.
                var fields = this.m_Realm.All<StockCaptureFieldConfig>()
                .OrderBy(f => f.Order);

                foreach (StockCaptureFieldConfig l_Field in fields)
                {
                    BasePresentationField l_Prefield = null;

                    // Rows not flagged DisplayOnNew are skipped entirely, whether or not an
                    // existing stock was found.
                    if (l_Field.DisplayOnNew)
                    {
                        switch (l_Field.Id)
                        {
                            case Ids.stockareatype:

                                // A mandatory list of transfer entity types, filtered so that only
                                // the type whose Code is "Location" can be offered.
                                l_Prefield = new ListableEntityPresentationField<StockTransferEntityType>(Configuration.GetRealmConfiguration(), string.Empty)
                                {
                                    IsMandatory = true,
                                    Filter = _Type => _Type.Code == "Location"
                                };

                                break;

                            case Ids.stockareacode:

                                // Unlike the product and stock type pickers, the stock area picker
                                // is created with a null initial value, so no location is
                                // preselected from the entity.
                                var l_StockAreaField = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), null, false)
                                {
                                    EntityType = Entities.Locations.ToString()
                                };

                                l_StockAreaField.PickerSelected += this.PickerSelected;
                                // Typed text is passed to SyncManager, and its filtered Locations
                                // list becomes the suggestion items.
                                l_StockAreaField.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Locations);

                                l_Prefield = l_StockAreaField;

                                break;

                            case Ids.product:

                                // The picker is seeded with the entity's ProductCode, so an
                                // existing stock shows its product.
                                var l_ProductField = new SelectableEntityPresentationField<Products>(Configuration.GetRealmConfiguration(), l_Entity.ProductCode, false)
                                {
                                    EntityType = Entities.Products.ToString()
                                };

                                l_ProductField.PickerSelected += this.PickerSelected;
                                // Only the product field subscribes to ValueChanged, so a product
                                // change can drive further updates through
                                // ProductField_ValueChanged.
                                l_ProductField.ValueChanged += this.ProductField_ValueChanged;

                                l_ProductField.GetCustomSuggestItems += (_Value, _Field) => SyncManager.Instance.GetFilteredSelectableEntityList<Products>(_Value, Entities.Products);
                                l_Prefield = l_ProductField;
                                break;

                            case Ids.stocktype:

                                // The picker is seeded with the entity's StockTypeCode.
                                var l_StockTypeField = new SelectableEntityPresentationField<StockTypes>(Configuration.GetRealmConfiguration(), l_Entity.StockTypeCode, false)
                                {
                                    EntityType = Entities.StockTypes.ToString()
                                };

                                l_StockTypeField.PickerSelected += this.PickerSelected;

                                l_Prefield = l_StockTypeField;

                                break;

                            case Ids.description:

                                SimplePresentationField l_SimplePresentationField = new SimplePresentationField();
                                // The description is pre-filled only when the entity had a
                                // non-empty description; otherwise the field stays blank.
                                if (!string.IsNullOrEmpty(this.m_EntityDescription))
                                {
                                    l_SimplePresentationField.UpdateDisplayValue(this.m_EntityDescription);
                                }

                                l_Prefield = l_SimplePresentationField;

                                break;

                            case Ids.barcode:

                                l_Prefield = new SimplePresentationField();

                                break;

                            case Ids.supplier:
                                // This constructor call passes only the realm configuration and
                                // the SupplierCode, unlike the other pickers, which also pass
                                // false.
                                var l_SupplierField = new SelectableEntityPresentationField<Suppliers>(Configuration.GetRealmConfiguration(), l_Entity.SupplierCode)
                                {
                                    EntityType = Entities.Suppliers.ToString(),
                                };
                                l_SupplierField.PickerSelected += this.PickerSelected;

                                l_Prefield = l_SupplierField;
                                break;

                            case Ids.quantity:
                                l_Prefield = new SimplePresentationField();
                                break;
                        }
                    }

                    // Config IDs that no case handles leave the field null, so those rows add
                    // nothing.
                    if (l_Prefield != null)
                    {
                        // Common properties are applied from the config row first; then the label
                        // is looked up by the numeric value of the row's Id.
                        this.SetFieldProperties(l_Prefield, l_Field);
                        l_Prefield.Label = Labeller.Get<StockCaptureFieldConfig>((int)l_Field.Id);
                        this.DetailSet.PresentationFields.Add(l_Prefield);
                    }
                }
            }
        }

        public void AddActionField(string _EngineerCode, DateTimeOffset _ActionDateTime, string _ActionCode, string _ActionDescription)
        {
            Log.Debug("EditPresenter AddActionField  ");

            // Action fields are keyed by action code: an existing field with the same FieldId is
            // updated in place, so repeated calls never duplicate an action.
            ActionPresentationField l_ActionField = this.ActionsSet.PresentationFields.Find(a => a.FieldId.Equals(_ActionCode))
                as ActionPresentationField;

            // The engineer name comes from the first People record with that code that is not a
            // folder; with no match the name is null.
            var l_EngineerName = this.m_Realm.All<People>()
                                 .FirstOrDefault(x => x.Code == _EngineerCode && x.IsFolder == false)?.Description;
            // The timestamp is converted to local time and formatted as an unpadded day, an
            // abbreviated month, a four-digit year and a 12-hour clock with an AM/PM designator.
            string l_Date = _ActionDateTime.ToLocalTime().ToString("d MMM yyyy hh:mm tt");

            if (l_ActionField == null)
            {
                l_ActionField = new ActionPresentationField(_ActionCode, _ActionDescription, l_EngineerName, l_Date)
                {
                    FieldType = nameof(FieldTypes.FieldType_Actions)
                };
                // The selection handler is attached only at creation, so updating an existing
                // field does not subscribe it again.
                l_ActionField.ActionListItemSelected += this.ActionField_ActionListItemSelected;
                this.ActionsSet.PresentationFields.Add(l_ActionField);
            }
            else
            {
                l_ActionField.Engineer = l_EngineerName;
                l_ActionField.Description = _ActionDescription;
                l_ActionField.DateTime = l_Date;
            }
        }

        public void AddNoActionField()
        {
            Log.Debug("EditPresenter AddNoActionField  ");

            // The placeholder's FieldId "NAF" is the key RemoveNoActionField searches for; each
            // call adds another placeholder without checking for an existing one.
            var l_Field = new ActionPresentationField(string.Empty, "No Actions Found!", string.Empty, string.Empty)
            {
                FieldType = nameof(FieldTypes.FieldType_Actions),
                FieldId = "NAF"
            };

            this.ActionsSet.PresentationFields.Add(l_Field);
        }

        public void RemoveNoActionField()
        {
            Log.Debug("EditPresenter RemoveNoActionField  ");

            // Only the first entry with FieldId "NAF" is removed, and nothing happens when none
            // exists.
            var l_Field = this.ActionsSet.PresentationFields.FirstOrDefault(a => a.FieldId.Equals("NAF"));
            if (l_Field != null)
            {
                this.ActionsSet.PresentationFields.Remove(l_Field);
            }
        }

        private void ProblemPresetClass_ValueChanged(object sender, EventArgs e)
        {
            Log.Debug("EditPresenter ProblemPresetClass_ValueChanged");

            // The sender's Value is cast to a preset class; with no selection an empty code is
            // passed on instead of null.
            var l_PresetClass = (ProblemPresetClasses)((BasePresentationField)sender).Value;
            string l_PresetClassCode = string.Empty;
            if (l_PresetClass != null)
                l_PresetClassCode = l_PresetClass.Code;

            CreateDefaultProblemTypePresetsForClass(l_PresetClassCode);
        }

        private void ProblemTypePresetClass_ValueChanged(object sender, EventArgs e)
        {
            Log.Debug("EditPresenter ProblemTypePresetClass_ValueChanged");
        }

        private void WorkOrderPresetClass_ValueChanged(object sender, EventArgs e)
        {
            Log.Debug("EditPresenter WorkOrderPresetClass_ValueChanged  ");

            var l_WorkOrderPresetClass = (WorkOrderPresetClasses)((BasePresentationField)sender).Value;
            var l_PresetClassCode = l_WorkOrderPresetClass?.Code;

            // PresetSet is rebuilt from scratch on each selection, so fields from a previously
            // selected class do not remain.
            this.PresetSet.PresentationFields.Clear();

            // The first class flagged IsGlobal contributes its questions before the selected
            // class's questions, so global fields come first.
            var global = this.m_Realm.All<WorkOrderPresetClasses>().FirstOrDefault(q => q.IsGlobal);
            if (global != null)
            {
                IList<PresetAnswer> l_PresetAnswers = new List<PresetAnswer>();

                foreach (PresetQuestion question in global.PresetQuestions)
                {
                    // Each answer is seeded with the question's default text and tied to the
                    // current entity code, marked as global.
                    l_PresetAnswers.Add(new PresetAnswer
                    {
                        Code = question.Code,
                        Data = question.DefaultText,
                        EntityCode = this.m_EntityCode,
                        IsGlobal = true
                    });
                }

                this.PresetSet.PresentationFields.AddRange(this.CreatePresetFields(global, l_PresetAnswers));
            }

            var selected = this.m_Realm.Find<WorkOrderPresetClasses>(l_PresetClassCode);
            if (selected != null)
            {
                IList<PresetAnswer> l_PresetAnswers = new List<PresetAnswer>();

                foreach (PresetQuestion question in selected.PresetQuestions)
                {
                    // The answers for the selected class are built the same way but marked
                    // non-global, which keeps them apart from the global answers.
                    l_PresetAnswers.Add(new PresetAnswer
                    {
                        Code = question.Code,
                        Data = question.DefaultText,
                        EntityCode = this.m_EntityCode,
                        IsGlobal = false
                    });
                }

                this.PresetSet.PresentationFields.AddRange(this.CreatePresetFields(selected, l_PresetAnswers));
            }

            // Every rebuilt field that is a BasePresentationField is enabled; other foundation
            // fields are left as they are.
            foreach (FoundationPresentationField foundationPresentationField in this.PresetSet.PresentationFields)
            {
                if (foundationPresentationField is BasePresentationField basePresentationField)
                {
                    basePresentationField.Enabled = true;
                }
            }

            // The tabs menu is refreshed because the preset content has changed.
            this.m_View.ActionRefreshTabsMenu();
        }

        private void ProblemTypeField_ValueChanged(object _Sender, EventArgs _E)
        {
            Log.Debug("EditPresenter ProblemTypeField_ValueChanged  ");

            var sender = (BasePresentationField)_Sender;
            var id = (ProblemTypes)sender.Value;

            // The description and engineer fields are found in DetailSet by FieldIds named after
            // Problem properties.
            var description = this.DetailSet.PresentationFields.Find(q => q.FieldId == nameof(Problem.Description)) as SimplePresentationField;
            var engineer = this.DetailSet.PresentationFields.Find(q => q.FieldId == nameof(Problem.EngineerCode)) as SelectableEntityPresentationField;

            // Clearing the problem type changes nothing else: the handler returns before touching
            // any field.
            if (id == null)
            {
                return;
            }

            // The type's description is copied only into an empty description field, so text
            // already entered is kept.
            if (!string.IsNullOrEmpty(id.Description) && string.IsNullOrEmpty(description.DisplayValue))
            {
                description.UpdateDisplayValue(id.Description);
            }

            // The engineer is selected only when the problem type carries an engineer code, and an
            // existing choice is otherwise kept.
            if (!string.IsNullOrEmpty(id.EngineerCode))
            {
                engineer.SelectItem(id.EngineerCode, true);
            }

            // The preset class selection is updated first, and then the default presets for that
            // class are created.
            this.ChangeProblemClassSelection(id?.PresetClassCode, id?.DisplayName);

            this.CreateDefaultProblemTypePresetsForClass(id.PresetClassCode);
        }
    }
}
