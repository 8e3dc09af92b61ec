/*
 * Builds the problem edit form. It loads the problem with code m_EntityCode from the Realm, or
 * uses a blank Problem when none is found. It then walks every ProblemFieldConfig in ascending
 * Order and creates a presentation field for each config id shown in the current OperationMode,
 * subject to the user's security flags. Each field gets config-driven properties and a label, and
 * goes into DetailSet unless it is a user-defined field still carrying its default label. Then
 * come action rows, attachment rows, placeholder rows when either list is empty outside Create
 * mode, preset fields when not creating, and the more-text field.
 */
using System.Linq;
using BRARENEX.MobileBase.PresentationFields;
using GalmeVio;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using Realms;
using Xamarin.Essentials;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        /**********************************************************
         * Method: InitialiseProblemFields
         * Description: This will update a problem and all the problem reference
         *              data fields that are shown on the form. It is used for all
         *              the problem form types and will automatically create the
         *              fields based on the specification
         ***********************************************************/
        public void InitialiseProblemFields()
        {
            Log.Debug("EditPresenter InitialiseProblemFields  ");

            // Find returns null when no problem has this code, as when a new problem is being
            // created, so a blank Problem is used and the code below reads its default values
            // instead of dereferencing null.
            Problem problem = m_Realm.Find<Problem>(m_EntityCode) ?? new Problem();

            // m_EntityDescription is presenter state shared with the other partial files; it is
            // taken from the loaded problem, or from the blank one's default.
            m_EntityDescription = problem.Description;

            // create each of the fields
            foreach (ProblemFieldConfig config in m_Realm.All<ProblemFieldConfig>().OrderBy(f => f.Order))
            {
                // field stays null for configs hidden in this mode, for the list-only ids, for
                // unmatched ids and for ids blocked by security; the null check after the switch
                // skips all of these.
                BasePresentationField field = null;

                // In Create mode only DisplayOnNew counts and in every other mode only
                // DisplayOnEdit, so a config with DisplayOnNew false and DisplayOnEdit true is
                // shown when editing an existing problem but not when creating one.
                if ((OperationMode == Constants.OperationMode.Create && config.DisplayOnNew) || (OperationMode != Constants.OperationMode.Create && config.DisplayOnEdit))
                {
                    switch (config.Id)
                    {
                        case ProblemFieldConfig.Ids.code:
                            field = new SimplePresentationField(problem.Code);
                            break;

                        case ProblemFieldConfig.Ids.description:
                            field = new SimplePresentationField(problem.Description);
                            break;

                        case ProblemFieldConfig.Ids.type:
                            // The type picker is bound to the problem's ProblemTypeCode;
                            // EntityType is the integer value of G.Entities.ProblemTypes written
                            // as a string.
                            var problemTypeField = new SelectableEntityPresentationField<ProblemTypes>(Configuration.GetRealmConfiguration(), problem.ProblemTypeCode)
                            {
                                EntityType = ((int)G.Entities.ProblemTypes).ToString()
                            };

                            problemTypeField.PickerSelected += PickerSelected;
                            // Of the people, location and type pickers, only the type picker also
                            // subscribes to ValueChanged, so changing the type runs
                            // ProblemTypeField_ValueChanged.
                            problemTypeField.ValueChanged += ProblemTypeField_ValueChanged;

                            // The field calls this delegate to get suggestions for a typed value;
                            // the value is passed to SyncManager for filtering and the field
                            // argument is ignored.
                            problemTypeField.GetCustomSuggestItems += delegate (string _Value, SelectableEntityPresentationField _Field)
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<ProblemTypes>(_Value, G.Entities.ProblemTypes);
                            };

                            field = problemTypeField;
                            break;

                        // These ids reach break with field still null, so nothing is ever added to
                        // the form for them, whatever the config's display flags say.
                        case ProblemFieldConfig.Ids.typedescription:
                        case ProblemFieldConfig.Ids.assetbarcode://Used to use assetcode
                        case ProblemFieldConfig.Ids.location://Faking for list view
                        case ProblemFieldConfig.Ids.locationcode://Faking for list view
                        case ProblemFieldConfig.Ids.assetlocationcode://Faking for list view
                        case ProblemFieldConfig.Ids.assetlocationdescription://Faking for list view
                        case ProblemFieldConfig.Ids.assetpersoncode:
                        case ProblemFieldConfig.Ids.assetpersondescription:
                        case ProblemFieldConfig.Ids.assetserialnumber:
                        case ProblemFieldConfig.Ids.assetsupplierdescription:
                        case ProblemFieldConfig.Ids.engineerdescription://Faking for list view
                        case ProblemFieldConfig.Ids.callerdescription://Faking for list view
                        case ProblemFieldConfig.Ids.priorityname://Faking for list view
                        case ProblemFieldConfig.Ids.timespenthours://Faking for list view
                        case ProblemFieldConfig.Ids.timespentminutes://Faking for list view
                                                                     // N/A
                            break;

                        case ProblemFieldConfig.Ids.caller:
                            // Without people access the case breaks before anything is built, so
                            // the caller field is left off the form entirely rather than shown
                            // read-only.
                            if (!ApplicationState.UserSecurity.IsAllowedPeople)
                            {
                                break;
                            }

                            var callerField = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), problem.CallerCode)
                            {
                                EntityType = ((int)G.Entities.People).ToString()
                            };

                            callerField.PickerSelected += PickerSelected;

                            callerField.GetCustomSuggestItems += delegate (string InValue, SelectableEntityPresentationField Field)
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<People>(InValue, G.Entities.People);
                            };

                            field = callerField;

                            // A user who may see people but not change them still sees the caller,
                            // but cannot edit it.
                            if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                            {
                                field.ReadOnly = true;
                            }
                            break;

                        // The owner field follows the same pattern as the caller, bound to
                        // OwnerCode: left out without people access, read-only without
                        // change-person rights.
                        case ProblemFieldConfig.Ids.owner:
                            if (!ApplicationState.UserSecurity.IsAllowedPeople)
                            {
                                break;
                            }

                            var ownerField = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), problem.OwnerCode)
                            {
                                EntityType = ((int)G.Entities.People).ToString()
                            };

                            ownerField.PickerSelected += PickerSelected;

                            ownerField.GetCustomSuggestItems += delegate (string InValue, SelectableEntityPresentationField Field)
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<People>(InValue, G.Entities.People);
                            };

                            field = ownerField;

                            if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                            {
                                field.ReadOnly = true;
                            }
                            break;

                        // The engineer field repeats the caller pattern for EngineerCode.
                        case ProblemFieldConfig.Ids.engineer:
                            if (!ApplicationState.UserSecurity.IsAllowedPeople)
                            {
                                break;
                            }

                            var engineerField = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), problem.EngineerCode)
                            {
                                EntityType = ((int)G.Entities.People).ToString()
                            };

                            engineerField.PickerSelected += PickerSelected;

                            engineerField.GetCustomSuggestItems += delegate (string InValue, SelectableEntityPresentationField Field)
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<People>(InValue, G.Entities.People);
                            };

                            field = engineerField;

                            if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                            {
                                field.ReadOnly = true;
                            }
                            break;

                        // Required date and required time are two separate display-only fields
                        // built from the one RequiredDateTime, each converted to local time first;
                        // "d MMM yyyy" gives the day without a leading zero, the short month name
                        // and a four-digit year.
                        case ProblemFieldConfig.Ids.requireddate:
                            field = new SimplePresentationField();

                            // When there is no value, DisplayValue is left unset and the field
                            // shows empty.
                            if (problem.RequiredDateTime != null)
                            {
                                field.DisplayValue = problem.RequiredDateTime.ToLocalTime().ToString("d MMM yyyy");
                            }
                            break;

                        case ProblemFieldConfig.Ids.requiredtime:
                            field = new SimplePresentationField();

                            if (problem.RequiredDateTime != null)
                            {
                                // "hh:mm tt" is a 12-hour clock with a two-digit hour and a
                                // culture-dependent AM/PM designator.
                                field.DisplayValue = problem.RequiredDateTime.ToLocalTime().ToString("hh:mm tt");
                            }
                            break;

                        // Raised date and raised time split RaisedDateTime the same way as the
                        // required pair.
                        case ProblemFieldConfig.Ids.raiseddate:
                            field = new SimplePresentationField();

                            if (problem.RaisedDateTime != null)
                            {
                                field.DisplayValue = problem.RaisedDateTime.ToLocalTime().ToString("d MMM yyyy");
                            }
                            break;

                        case ProblemFieldConfig.Ids.raisedtime:
                            field = new SimplePresentationField();

                            if (problem.RaisedDateTime != null)
                            {
                                field.DisplayValue = problem.RaisedDateTime.ToLocalTime().ToString("hh:mm tt");
                            }
                            break;

                        case ProblemFieldConfig.Ids.assetdescription:
                            // Unlike the people and location pickers, the asset field is still
                            // added without asset access, showing the fixed text "Access Denied"
                            // as read-only.
                            if (ApplicationState.UserSecurity.IsAllowedAssets)
                            {
                                // The description comes from AssetSummary when it exists,
                                // otherwise empty.
                                var assetDesc = problem.AssetSummary?.Description ?? string.Empty;

                                // With no summary but an AssetCode present, the Asset is looked up
                                // by that code; if it is not found, the description stays empty.
                                if (problem.AssetSummary == null && !string.IsNullOrEmpty(problem.AssetCode))
                                {
                                    var originalAsset = m_Realm.Find<Asset>(problem.AssetCode);

                                    if (originalAsset != null)
                                    {
                                        assetDesc = originalAsset.Description;
                                    }
                                }

                                var assetField = new SimplePresentationField(assetDesc);
                                // Setting PreviousDisplayValue to the initial DisplayValue makes
                                // the field start with its previous and current values equal.
                                assetField.PreviousDisplayValue = assetField.DisplayValue;
                                field = assetField;
                            }
                            else
                            {
                                field = new SimplePresentationField("Access Denied")
                                {
                                    ReadOnly = true
                                };
                            }
                            break;

                        case ProblemFieldConfig.Ids.locationdescription:
                            // Without location access the field is omitted; with access but
                            // without change-location rights it is shown read-only.
                            if (!ApplicationState.UserSecurity.IsAllowedLocations)
                            {
                                break;
                            }

                            var locationField = new SelectableEntityPresentationField<Locations>(Configuration.GetRealmConfiguration(), problem.LocationCode)
                            {
                                EntityType = ((int)G.Entities.Locations).ToString()
                            };

                            locationField.PickerSelected += PickerSelected;
                            locationField.GetCustomSuggestItems += delegate (string InValue, SelectableEntityPresentationField Field)
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<Locations>(InValue, G.Entities.Locations);
                            };

                            field = locationField;

                            if (!ApplicationState.UserSecurity.IsAllowChangeLocation)
                            {
                                field.ReadOnly = true;
                            }
                            break;

                        case ProblemFieldConfig.Ids.status:
                            // Status is the one field marked mandatory here; it is a list field,
                            // and the cast below is needed because field is typed as the base
                            // class.
                            field = new ListableEntityPresentationField<ProblemStatuses>(Configuration.GetRealmConfiguration(), problem.StatusCode)
                            {
                                IsMandatory = true
                            };

                            // If cannot close - don't give as option!
                            if (!ApplicationState.UserSecurity.IsAllowCloseProblems)
                            {
                                ((ListableEntityPresentationField<ProblemStatuses>)field).Filter = f => f.Code != "C";
                            }
                            break;

                        case ProblemFieldConfig.Ids.escalation:
                            // Escalation and priority are plain list fields bound to the problem's
                            // codes, with no security checks or filters.
                            field = new ListableEntityPresentationField<ProblemEscalation>(Configuration.GetRealmConfiguration(), problem.EscalationCode);
                            break;

                        case ProblemFieldConfig.Ids.priority:
                            field = new ListableEntityPresentationField<Priorities>(Configuration.GetRealmConfiguration(), problem.PriorityCode);
                            break;

                        case ProblemFieldConfig.Ids.presetclass:
                            // Changing the preset class runs ProblemPresetClass_ValueChanged.
                            field = new ListableEntityPresentationField<ProblemPresetClasses>(Configuration.GetRealmConfiguration(), problem.ProblemClassCode);

                            field.ValueChanged += ProblemPresetClass_ValueChanged;

                            // This looks for and sets the Global Preset as a filter so it is not a choice in the presets
                            var oGlobalPresetClass = m_Realm.All<ProblemPresetClasses>().FirstOrDefault(q => q.IsGlobal);
                            // If there is no global class, or its code is empty, no filter is set
                            // and every class is offered; if several are global, FirstOrDefault
                            // takes only the first one returned.
                            if (oGlobalPresetClass != null && !string.IsNullOrEmpty(oGlobalPresetClass.Code))
                            {
                                ((ListableEntityPresentationField<ProblemPresetClasses>)field).Filter = f => f.Code != oGlobalPresetClass.Code;
                            }
                            break;

                        case ProblemFieldConfig.Ids.latitude:
                            // When editing, the stored coordinate is shown; when creating, the
                            // current m_Location is used, and 0 when no location is known.
                            double latitude = problem.Latitude;

                            if (OperationMode == Constants.OperationMode.Create)
                            {
                                latitude = m_Location?.Latitude ?? 0;
                            }

                            // double.ToString() uses the current culture, so the decimal separator
                            // may be a comma.
                            field = new SimplePresentationField(latitude.ToString());
                            break;

                        case ProblemFieldConfig.Ids.longitute:
                            double longitude = problem.Longitude;

                            if (OperationMode == Constants.OperationMode.Create)
                            {
                                longitude = m_Location?.Longitude ?? 0;
                            }

                            field = new SimplePresentationField(longitude.ToString());
                            break;

                        case ProblemFieldConfig.Ids.userkey1:
                            field = new SimplePresentationField(problem.UserKey1);
                            break;

                        case ProblemFieldConfig.Ids.userkey2:
                            field = new SimplePresentationField(problem.UserKey2);
                            break;

                        case ProblemFieldConfig.Ids.userdate1:
                            // User dates pass only the date part to SetDateValue, so any time of
                            // day is dropped; a null date leaves the field empty.
                            field = new SimplePresentationField();

                            if (problem.UserDate1 != null)
                            {
                                ((SimplePresentationField)field).SetDateValue(problem.UserDate1.Value.Date);
                            }
                            break;

                        case ProblemFieldConfig.Ids.userdate2:
                            field = new SimplePresentationField();

                            if (problem.UserDate2 != null)
                            {
                                ((SimplePresentationField)field).SetDateValue(problem.UserDate2.Value.Date);
                            }
                            break;
                    }
                }

                if (field != null)
                {
                    // SetFieldProperties applies the config before the label is set, so any label
                    // it assigns is replaced on the line after the log check below.
                    SetFieldProperties(field, config);

                    // This branch only logs, for the type code field in Create mode; the field
                    // itself is unchanged.
                    if (OperationMode == Constants.OperationMode.Create && config.FieldId.Equals("ProblemTypeCode"))
                    {
                        Log.Debug("EditPresenter InitialiseProblemFields FieldId=" + field.FieldId
                            + " Label=" + field.Label
                            + " @TODO make Problem-Type a read only selector");
                    }

                    // Labels are looked up by the config id's integer value.
                    field.Label = Labeller.Get<ProblemFieldConfig>((int)config.Id);

                    // A user-defined field whose label still equals the config's DefaultLabel is
                    // only logged and never added; a field with an empty or customised label is
                    // added as usual.
                    if (IsUserDefinedField(field.FieldId) && !string.IsNullOrEmpty(field.Label) && field.Label.Equals(config.DefaultLabel))
                    {
                        Log.Debug($"EditPresenter InitialiseProblemFields *** Blocking*** FieldId=" + field.FieldId
                            + " Label=" + field.Label
                            + " ");
                        // This was added so that the user defined fields can show in the admin, and user have a custom name, but have a default label that doesn't help them but shows in their downloads causing confusion so we hide it.
                    }
                    else
                    {
                        DetailSet.PresentationFields.Add(field);
                    }
                }
            }

            // Each action on the problem becomes one row, in the order of the Actions collection,
            // in every mode.
            foreach (ProblemActions action in problem.Actions)
            {
                AddActionField(action.EngineerCode, action.ActionDateTime, action.Code, action.Description);
            }

            // The "no action" placeholder appears only when editing a problem with zero actions;
            // in every other case the placeholder row is removed, including Create mode with no
            // actions.
            if (!problem.Actions.Any() && OperationMode != Constants.OperationMode.Create)
            {
                AddNoActionField();
            }
            else
            {
                RemoveNoActionField();
            }

            // Attachments follow the same pattern as actions: one row per file, then a placeholder
            // only when editing with no files.
            foreach (FileDetails attachment in problem.Files)
            {
                AddAttachmentField(attachment.FileName, attachment.FileSize, attachment.FileUri, attachment.FileCode);
            }

            if (!problem.Files.Any() && OperationMode != Constants.OperationMode.Create)
            {
                AddNoAttachmentField();
            }
            else
            {
                RemoveNoAttachmentField();
            }

            // Preset fields are built only outside Create mode: global class answers first, then
            // the answers for the problem's own class.
            if (OperationMode != Constants.OperationMode.Create)
            {
                // The global class is queried again here because the earlier lookup runs only when
                // the presetclass field is configured and shown.
                var oGlobalPresetClass = m_Realm.All<ProblemPresetClasses>().FirstOrDefault(q => q.IsGlobal);
                PresetSet.PresentationFields.AddRange(CreatePresetFields(oGlobalPresetClass, problem.GlobalPresetAnswers));

                // Find returns null when the problem has no class code or the class does not
                // exist, and that null is passed on to CreatePresetFields.
                var problemPresets = m_Realm.Find<ProblemPresetClasses>(problem.ProblemClassCode);
                PresetSet.PresentationFields.AddRange(CreatePresetFields(problemPresets, problem.PresetAnswers));
            }

            // The more-text field is added last, in every mode, from the problem's MoreText.
            AddMoreTextField(problem.MoreText);
        }
    }
}
