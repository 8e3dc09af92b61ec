/*
 * Builds the presentation fields for the work order edit screen and for the work order action
 * screen from the configured field list. Each method loads its record from m_Realm by the
 * presenter's code, or uses a blank object when none is found. It then walks the
 * WorkOrderFieldConfig rows in Order and turns each row shown in the current mode into a field,
 * filled from the record and gated by the user's permissions. Finished fields go into DetailSet.
 * The work order builder also fills the action, attachment, preset, safety and service sets, and
 * both methods append a more-text field at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using static GalmeVio.G;
using BRARENEX.MobileBase.PresentationFields;
using Java.Util;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using Realms;
using Debug = System.Diagnostics.Debug;
using static PelleRel.Common.Utils.Constants;
using Xamarin.Essentials;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        /// <summary>
        /// Fills m_EntityDescription and the field sets for the work order named by m_EntityCode.
        /// When no work order matches, a new WorkOrder supplies empty values, which is how create
        /// mode starts.
        /// </summary>
        public void InitialiseWorkOrderFields()
        {
            Log.Debug("EditPresenter InitialiseWorkOrderFields  ");
            var workOrder = m_Realm.Find<WorkOrder>(m_EntityCode) ?? new WorkOrder();
            m_EntityDescription = workOrder.Description;

            var workOrderFieldConfigs = m_Realm.All<WorkOrderFieldConfig>();

            // Config rows are processed in ascending Order, so that column sets the on-screen
            // order of the DetailSet fields.
            foreach (var fc in workOrderFieldConfigs.OrderBy(f => f.Order))
            {
                BasePresentationField field = null;

                // A row is shown on create only if DisplayOnNew is set, and on any other mode only
                // if DisplayOnEdit is set. Hidden rows leave field null and are skipped below.
                if ((OperationMode == OperationMode.Create && fc.DisplayOnNew) ||
                    (OperationMode != OperationMode.Create && fc.DisplayOnEdit))
                {
                    // Ids with an empty case, such as taskcode or engineercode, and ids not listed
                    // here produce no field even when their row is visible.
                    switch ((WorkOrderFieldConfig.Ids)fc.Id)
                    {
                        case WorkOrderFieldConfig.Ids.code:
                            {
                                field = new SimplePresentationField(workOrder.Code);
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.description:
                            {
                                field = new SimplePresentationField(workOrder.Description);
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.servicedate:
                            {
                                // Only the local date part is shown here; the time comes from the
                                // same value in the separate servicetime field.
                                SimplePresentationField psf = new SimplePresentationField()
                                {
                                    DisplayValue = workOrder.ServiceDateTime != null ? workOrder.ServiceDateTime.ToLocalTime().ToString("d MMM yyyy") : String.Empty     // 27 Feb 2019
                                };
                                field = psf;
                                break;
                            }
                        case WorkOrderFieldConfig.Ids.servicetime:
                            {
                                // hh:mm tt is a zero-padded twelve-hour clock, so a local time of
                                // 14:05 shows as 02:05 followed by the current culture's afternoon
                                // designator.
                                SimplePresentationField psf = new SimplePresentationField()
                                {
                                    DisplayValue = workOrder.ServiceDateTime != null ? workOrder.ServiceDateTime.ToLocalTime().ToString("hh:mm tt") : String.Empty        // 11:15 AM
                                };
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.raiseddate:
                            {
                                SimplePresentationField psf = new SimplePresentationField()
                                {
                                    DisplayValue = workOrder.DateRaised != null ? workOrder.DateRaised.ToLocalTime().ToString("d MMM yyyy") : String.Empty     // 27 Feb 2019
                                };
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.taskcode:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.taskname:
                            {
                                // The task name comes from the Tasks record's Data; a missing task
                                // gives the field a null value.
                                var task = m_Realm.Find<Tasks>(workOrder.TaskCode);
                                string val = task?.Data;
                                field = new SimplePresentationField(val);
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.assetbarcode:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.assetdescription:
                            {
                                if (ApplicationState.UserSecurity.IsAllowedAssets)
                                {
                                    // Prefers the description on the work order's AssetSummary,
                                    // and reads the Asset record only when there is no summary but
                                    // there is an asset code. With neither, the value stays empty.
                                    string val = workOrder.AssetSummary?.Description ?? string.Empty;
                                    if (workOrder.AssetSummary == null && !String.IsNullOrEmpty(workOrder.AssetCode))
                                    {
                                        var asset = m_Realm.Find<Asset>(workOrder.AssetCode);
                                        if (asset != null)
                                        {
                                            val = asset.Description;
                                        }
                                    }
                                    SimplePresentationField psf = new SimplePresentationField(val);
                                    // PreviousDisplayValue starts equal to the shown value.
                                    psf.PreviousDisplayValue = psf.DisplayValue;
                                    field = psf;
                                }
                                else
                                {
                                    // Users without asset access still see this row as a read-only
                                    // placeholder, whereas assetcondition below is left out
                                    // entirely for them.
                                    field = new SimplePresentationField("Access Denied");
                                    field.ReadOnly = true;
                                }
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.assetcondition:
                            {
                                if (ApplicationState.UserSecurity.IsAllowedAssets)
                                {
                                    // The condition code falls back to an empty string when the
                                    // work order has no AssetSummary.
                                    field = new ListableEntityPresentationField<Conditions>(Configuration.GetRealmConfiguration(), workOrder.AssetSummary?.ConditionCode ?? string.Empty);
                                }

                                break;
                            }

                        case WorkOrderFieldConfig.Ids.location:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.locationcode:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.locationdescription:
                            {
                                if (ApplicationState.UserSecurity.IsAllowedLocations)
                                {
                                    // Location and engineer pickers share the PickerSelected
                                    // handler and take suggestions from SyncManager filtered by
                                    // the value passed in. They become read-only when the user may
                                    // see the value but not change it.
                                    SelectableEntityPresentationField<Locations> pickerField2 = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), workOrder.LocationCode) { EntityType = Entities.Location.ToString() };
                                    pickerField2.PickerSelected += PickerSelected;
                                    pickerField2.GetCustomSuggestItems += (_Value, _Field) =>
                                    {
                                        return SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(_Value, Entities.Location);
                                    };
                                    field = pickerField2;
                                    if (!ApplicationState.UserSecurity.IsAllowChangeLocation)
                                    {
                                        field.ReadOnly = true;
                                    }
                                }

                                break;
                            }

                        case WorkOrderFieldConfig.Ids.assetlocation:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.assetlocationcode:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.engineer:
                            {
                                if (ApplicationState.UserSecurity.IsAllowedPeople)
                                {
                                    SelectableEntityPresentationField<People> pickerField2 = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), workOrder.EngineerCode) { EntityType = Entities.Person.ToString() };

                                    pickerField2.PickerSelected += PickerSelected;
                                    pickerField2.GetCustomSuggestItems += (_Value, _Field) =>
                                    {
                                        return SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.Person);
                                    };
                                    field = pickerField2;
                                    if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                                    {
                                        field.ReadOnly = true;
                                    }
                                }

                                break;
                            }

                        case WorkOrderFieldConfig.Ids.engineercode:
                            {
                                break;
                            }
                        case WorkOrderFieldConfig.Ids.caller:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.callerdescription:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.status:
                            {
                                // On create, an empty status is set to "O" on the work order
                                // object itself before the list field is built, so the field
                                // receives that code.
                                string status = workOrder.StatusCode ?? string.Empty;
                                if (string.IsNullOrEmpty(status) && OperationMode == OperationMode.Create)
                                {
                                    workOrder.StatusCode = "O";
                                }
                                ListableEntityPresentationField<WorkOrderStatuses> workOrderStatusList = new ListableEntityPresentationField<WorkOrderStatuses>(Configuration.GetRealmConfiguration(), workOrder.StatusCode) { IsMandatory = true };
                                // The list is read-only when the status code is "C".
                                workOrderStatusList.ReadOnly = string.Equals(workOrder.StatusCode, "C");
                                if (!ApplicationState.UserSecurity.IsAllowCloseWorkOrder)
                                {
                                    // Users without the close-work-order permission get "C"
                                    // filtered out of the choices.
                                    workOrderStatusList.Filter = f => f.Code != "C";
                                }
                                field = workOrderStatusList;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.priority:
                            {
                                string priority = workOrder.PriorityCode ?? string.Empty;
                                if (string.IsNullOrEmpty(priority) && OperationMode == OperationMode.Create)
                                {
                                    // Same default pattern as status: an empty priority on create
                                    // becomes "00".
                                    workOrder.PriorityCode = "00";
                                }
                                field = new ListableEntityPresentationField<Priorities>(Configuration.GetRealmConfiguration(), workOrder.PriorityCode);
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.priorityname:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.presetclass:
                            {
                                var presetClass = new ListableEntityPresentationField<WorkOrderPresetClasses>(Configuration.GetRealmConfiguration(), workOrder.PresetClassCode);
                                // WorkOrderPresetClass_ValueChanged is attached so that picking
                                // another class reaches the presenter.
                                presetClass.ValueChanged += WorkOrderPresetClass_ValueChanged;
                                // The global preset class is kept out of this list; its questions
                                // are added to PresetSet separately further down for existing work
                                // orders.
                                var globalPresetClass = m_Realm.All<WorkOrderPresetClasses>().FirstOrDefault(q => q.IsGlobal);
                                if (globalPresetClass != null && !string.IsNullOrEmpty(globalPresetClass.Code))
                                {
                                    presetClass.Filter = f => f.Code != globalPresetClass.Code;
                                }
                                field = presetClass;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.latitude:
                            {
                                double latitude = workOrder.Latitude;
                                // On create the coordinates come from m_Location, or 0.0 when no
                                // location is known; existing work orders keep their stored
                                // values. ToString uses the current culture's decimal separator.
                                if (OperationMode == OperationMode.Create)
                                {
                                    latitude = m_Location?.Latitude ?? 0.0;
                                }
                                field = new SimplePresentationField(latitude.ToString());
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.longitute:
                            {
                                double longitude = workOrder.Longitude;
                                if (OperationMode == OperationMode.Create)
                                {
                                    longitude = m_Location?.Longitude ?? 0.0;
                                }
                                field = new SimplePresentationField(longitude.ToString());
                                break;
                            }
                        case WorkOrderFieldConfig.Ids.userkey1:
                            {
                                field = new SimplePresentationField(workOrder.UserKey1);
                                break;
                            }
                        case WorkOrderFieldConfig.Ids.userkey2:
                            {
                                field = new SimplePresentationField(workOrder.UserKey2);
                                break;
                            }
                    }
                }

                if (field != null)
                {
                    // SetFieldProperties applies the config row's settings first, then the label
                    // is looked up by the row's Id.
                    SetFieldProperties(field, fc);
                    field.Label = Labeller.Get<WorkOrderFieldConfig>((int)fc.Id);
                    // A user-defined field whose label still equals the config's DefaultLabel is
                    // only logged and never added, so such fields appear only once their label
                    // differs from the default.
                    if (IsUserDefinedField(field.FieldId) && !String.IsNullOrEmpty(field.Label) && field.Label.Equals(fc.DefaultLabel))
                    {
                        Log.Debug($"EditPresenter InitialiseWorkOrderFields *** Blocking*** FieldId={field.FieldId} Label={field.Label} ");
                    }
                    else
                    {
                        DetailSet.PresentationFields.Add(field);
                    }
                }
            }

            // Each stored action becomes an action field carrying its engineer, time, code and
            // description.
            foreach (WorkOrderActions workOrderAction in workOrder.Actions)
            {
                AddActionField(workOrderAction.EngineerCode, workOrderAction.ActionDateTime, workOrderAction.Code, workOrderAction.Description);
            }

            // Existing work orders with no actions get a no-action placeholder. A create, or any
            // work order that has actions, removes that placeholder instead.
            if (!workOrder.Actions.Any() && OperationMode != OperationMode.Create)
            {
                AddNoActionField();
            }
            else
            {
                RemoveNoActionField();
            }

            foreach (FileDetails file in workOrder.Files)
            {
                AddAttachmentField(file.FileName, file.FileSize, file.FileUri, file.FileCode);
            }

            // Same placeholder rule for attachments: shown only for an existing work order without
            // files.
            if (!workOrder.Files.Any() && OperationMode != OperationMode.Create)
            {
                AddNoAttachmentField();
            }
            else
            {
                RemoveNoAttachmentField();
            }

            if (OperationMode != OperationMode.Create)
            {
                var globalPresetClass = m_Realm.All<WorkOrderPresetClasses>().FirstOrDefault(q => q.IsGlobal);
                // Presets are shown only for existing work orders: first the global class with
                // GlobalPresetAnswers, then the work order's own class with PresetAnswers, in that
                // order in PresetSet.
                PresetSet.PresentationFields.AddRange(CreatePresetFields(globalPresetClass, workOrder.GlobalPresetAnswers));
                var presetClass = m_Realm.Find<WorkOrderPresetClasses>(workOrder.PresetClassCode);
                PresetSet.PresentationFields.AddRange(CreatePresetFields(presetClass, workOrder.PresetAnswers));
            }
            // The more-text field is added in every mode, after the preset fields.
            AddMoreTextField(workOrder.MoreText);

            // Safety notes appear only when non-empty, as a read-only twenty-line field in their
            // own set.
            if (!String.IsNullOrEmpty(workOrder.SafetyNotes))
            {
                SafetySet.PresentationFields.Add(new SimplePresentationField(workOrder.SafetyNotes)
                { FieldId = "SafetyNotes", Label = "Safety Notes", Lines = 20, LineScaleHeight = 100, ReadOnly = true });
            }

            // Service notes follow the same rule in ServiceSet.
            if (!String.IsNullOrEmpty(workOrder.ServiceNotes))
            {
                ServiceSet.PresentationFields.Add(new SimplePresentationField(workOrder.ServiceNotes)
                { FieldId = "ServiceNotes", Label = "Service Notes", Lines = 20, LineScaleHeight = 100, ReadOnly = true });
            }
        }



        /// <summary>
        /// Fills m_EntityDescription and DetailSet for the action named by m_ActionCode. It reads
        /// the same WorkOrderFieldConfig rows and display flags as the work order screen but
        /// handles the action ids. When no action matches, a blank one is used, as in create mode.
        /// </summary>
        private void InitialiseWorkOrderActionFields()
        {
            Log.Debug("EditPresenter InitialiseWorkOrderActionFields  ");
            var workOrderActions = m_Realm.Find<WorkOrderActions>(m_ActionCode) ?? new WorkOrderActions();
            m_EntityDescription = workOrderActions.Description;

            var workOrderFieldConfigs = m_Realm.All<WorkOrderFieldConfig>();

            foreach (var fc in workOrderFieldConfigs.OrderBy(f => f.Order))
            {
                BasePresentationField field = null;
                
                if ((OperationMode == OperationMode.Create && fc.DisplayOnNew) ||
                    (OperationMode != OperationMode.Create && fc.DisplayOnEdit))
                {
                    // Ids shared with the work order screen, such as description and engineer, are
                    // read here from the action, not from the work order.
                    switch ((WorkOrderFieldConfig.Ids)fc.Id)
                    {
                        case WorkOrderFieldConfig.Ids.standardactions:
                            {
                                ListableEntityPresentationField<WorkOrderStandardActions> standardActionsField = new ListableEntityPresentationField<WorkOrderStandardActions>(Configuration.GetRealmConfiguration(), workOrderActions.StandardActionCode);
                                field = standardActionsField;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.description:
                            {
                                field = new SimplePresentationField(workOrderActions.Description);
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actiondate:
                            {
                                SimplePresentationField psf = new SimplePresentationField();
                                // A default DateTimeOffset means no time was recorded, so a new
                                // action leaves the date and time fields empty rather than showing
                                // year one.
                                if (workOrderActions.ActionDateTime != default(DateTimeOffset))
                                {
                                    psf.SetDateValue(workOrderActions.ActionDateTime.ToLocalTime().Date);
                                }
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actiontime:
                            {
                                SimplePresentationField psf = new SimplePresentationField();
                                if (workOrderActions.ActionDateTime != default(DateTimeOffset))
                                {
                                    // Only the local hour and minute are passed, so seconds are
                                    // not shown.
                                    psf.SetTimeValue(workOrderActions.ActionDateTime.ToLocalTime().Hour, workOrderActions.ActionDateTime.ToLocalTime().Minute);
                                }
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.engineer:
                            {
                                if (ApplicationState.UserSecurity.IsAllowedPeople)
                                {
                                    SelectableEntityPresentationField<People> pickerField1 = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), workOrderActions.EngineerCode) { EntityType = Entities.Person.ToString() };

                                    pickerField1.PickerSelected += PickerSelected;
                                    pickerField1.GetCustomSuggestItems += (_Value, _Field) =>
                                    {
                                        return SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, Entities.Person);
                                    };
                                    
                                    field = pickerField1;
                                    // Unlike the work order picker, ReadOnly is set here in both
                                    // directions from the change-person permission.
                                    field.ReadOnly = !ApplicationState.UserSecurity.IsAllowChangePerson;
                                }

                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actioncost:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actionpartscost:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actionadditionalpartscost:
                            {
                                // Only additional parts and labour costs get fields; actioncost,
                                // actionpartscost and actionduration produce none.
                                field = new SimplePresentationField(workOrderActions.AdditionalPartsCost.ToString());
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actionlabourcost:
                            {
                                field = new SimplePresentationField(workOrderActions.LabourCost.ToString());
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.actionduration:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.timespenthours:
                            {
                                // Hours and minutes are separate fields, each set to zero decimal
                                // places.
                                SimplePresentationField psf = new SimplePresentationField(workOrderActions.TimeSpentHours.ToString()) { DecimalPrecision = 0 };
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.timespentminutes:
                            {
                                SimplePresentationField psf = new SimplePresentationField(workOrderActions.TimeSpentMinutes.ToString()) { DecimalPrecision = 0 };
                                field = psf;
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.userkey1:
                            {
                                break;
                            }

                        case WorkOrderFieldConfig.Ids.userkey2:
                            {
                                break;
                            }
                    }
                }

                // There is no user-defined label check here, so every visible row that produced a
                // field is added.
                if (field != null)
                {
                    SetFieldProperties(field, fc);
                    field.Label = Labeller.Get<WorkOrderFieldConfig>((int)fc.Id);
                    DetailSet.PresentationFields.Add(field);
                }
            }
            // More text is appended after all configured fields.
            AddMoreTextField(workOrderActions.MoreText);
        }

    }
}
