/*
 * Builds the edit screen's fields for a problem action. It loads the action by m_ActionCode, or
 * uses a blank one if none is found, and walks the ProblemFieldConfig records in ascending Order.
 * For each config shown in the current mode it creates a presentation field seeded from the
 * action. Each created field gets the shared settings and a label, then is appended to
 * DetailSet.PresentationFields, so on-screen order follows config Order. The more-text field is
 * appended after the loop.
 */
using System;
using System.Linq;
using Android.Views;
using BRARENEX.MobileBase.PresentationFields;
using GalmeVio;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;

namespace PelleRel.Common.Presentation
{
    public partial class EditPresenter
    {
        public void InitialiseProblemActionFields()
        {
            Log.Debug("EditPresenter InitialiseProblemActionFields  ");

            // A missing action becomes an empty ProblemActions, so every field below starts from
            // default values instead of failing.
            var _ProblemAction = m_Realm.Find<LocalModel.ProblemActions>(m_ActionCode) ?? new LocalModel.ProblemActions();

            m_EntityDescription = _ProblemAction.Description;

            var _ProblemFieldConfigs = m_Realm.All<ProblemFieldConfig>();

            foreach (var _ProblemFieldConfig in _ProblemFieldConfigs.OrderBy(f => f.Order))
            {
                BasePresentationField _Field = null;

                // Create mode checks DisplayOnNew and every other mode checks DisplayOnEdit. A
                // config with only DisplayOnNew set therefore gets no field when editing; _Field
                // stays null and the check after the switch skips it.
                if ((OperationMode == Constants.OperationMode.Create && _ProblemFieldConfig.DisplayOnNew) ||
                    (OperationMode != Constants.OperationMode.Create && _ProblemFieldConfig.DisplayOnEdit))
                {
                    switch (_ProblemFieldConfig.Id)
                    {
                        case ProblemFieldConfig.Ids.actiontype:

                            var _StandardActionCode = string.Empty;
                            var _ProblemActionTypeAll = m_Realm.All<ProblemActionTypes>();

                            // A new action has no EntityCode yet, so the presenter's own entity
                            // code is used to find the parent problem.
                            var _Problem = m_Realm.Find<LocalModel.Problem>(_ProblemAction.EntityCode ?? m_EntityCode);
                            var _ProblemType = m_Realm.All<ProblemTypes>().FirstOrDefault(x => x.Code == _Problem.ProblemTypeCode);
                            var _ActionTypeGroupCode = _ProblemType?.ActionTypeGroupCode;

                            // The action's standard code is kept only if a matching type
                            // (case-insensitive) belongs to the problem type's action group. For
                            // example, code "X" in group "A" under a problem type with group "B"
                            // leaves the field empty, with nothing preselected.
                            foreach (var _ProblemActionType in _ProblemActionTypeAll)
                            {
                                if (_ProblemActionType.Code.Equals(_ProblemAction.StandardActionCode, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (_ProblemActionType.ActionTypeGroupCode.Equals(_ProblemType?.ActionTypeGroupCode))
                                        _StandardActionCode = _ProblemAction.StandardActionCode;
                                }
                            }


                            _Field = new ListableEntityPresentationField<ProblemActionTypes>(Configuration.GetRealmConfiguration(), _StandardActionCode);

                            // The picker lists only action types in the problem type's group,
                            // which matches the check above on the preselected value.
                            if (_Field is ListableEntityPresentationField<ProblemActionTypes>)
                                (_Field as ListableEntityPresentationField<ProblemActionTypes>).Filter = _ProblemActionType => 
                                      _ProblemActionType.ActionTypeGroupCode.Equals(_ActionTypeGroupCode);
                            

                            break;
                        case ProblemFieldConfig.Ids.actiondescription:
                            _Field = new SimplePresentationField(_ProblemAction.Description);
                            break;
                        case ProblemFieldConfig.Ids.actiondate:
                            _Field = new SimplePresentationField();
                            // A default DateTimeOffset means the time was never set, so the field
                            // stays blank instead of showing the minimum date. The date and time
                            // fields both use the value converted to local time.
                            if (_ProblemAction.ActionDateTime != default(DateTimeOffset))
                                ((SimplePresentationField) _Field).SetDateValue(_ProblemAction.ActionDateTime.ToLocalTime().Date);
                            break;
                        case ProblemFieldConfig.Ids.actiontime:
                            _Field = new SimplePresentationField();
                            if (_ProblemAction.ActionDateTime != default(DateTimeOffset))
                                ((SimplePresentationField) _Field).SetTimeValue(_ProblemAction.ActionDateTime.ToLocalTime().Hour,
                                    _ProblemAction.ActionDateTime.ToLocalTime().Minute);
                            break;
                        case ProblemFieldConfig.Ids.engineer:
                            // Without people permission no engineer field is built; _Field stays
                            // null and the config is skipped.
                            if (!ApplicationState.UserSecurity.IsAllowedPeople)
                                break;
                            var _PeopleField = new SelectableEntityPresentationField<People>(Configuration.GetRealmConfiguration(), _ProblemAction.EngineerCode, false);
                            _PeopleField.EntityType = G.Entities.Peoples.ToString();
                            _PeopleField.PickerSelected += PickerSelected;
                            // Typed text is matched against the synced People list through
                            // SyncManager for suggestions.
                            _PeopleField.GetCustomSuggestItems += (_Value, _Field) =>
                            {
                                return SyncManager.Instance.GetFilteredSelectableEntityList<People>(_Value, G.Entities.Peoples);
                            };
                            _Field = _PeopleField;
                            // Users who may see people but not change them get the field locked to
                            // the stored engineer.
                            if (!ApplicationState.UserSecurity.IsAllowChangePerson)
                                _Field.ReadOnly = true;
                            break;
                        case ProblemFieldConfig.Ids.actionadditionalpartscost:
                            _Field = new SimplePresentationField(_ProblemAction.AdditionalPartsCost.ToString());
                            break;
                        case ProblemFieldConfig.Ids.actionlabourcost:
                            _Field = new SimplePresentationField(_ProblemAction.LabourCost.ToString());
                            break;
                        case ProblemFieldConfig.Ids.timespenthours:
                            // Hours and minutes are whole numbers, so no decimal places are shown.
                            _Field = new SimplePresentationField(_ProblemAction.TimeSpentHours.ToString()) { DecimalPrecision = 0 };
                            break;
                        case ProblemFieldConfig.Ids.timespentminutes:
                            _Field = new SimplePresentationField(_ProblemAction.TimeSpentMinutes.ToString()) { DecimalPrecision = 0 };
                            break;
                    }
                }


                if (_Field == null) continue;
                // Config-driven settings are applied before the label and before the field is
                // added to the detail set.
                SetFieldProperties(_Field, _ProblemFieldConfig);
                _Field.Label = LocalModel.Labeller.Get<ProblemFieldConfig>((int)_ProblemFieldConfig.Id);
                DetailSet.PresentationFields.Add(_Field);
            }




            // Runs after the loop, so the more-text field always comes after all configured
            // fields.
            AddMoreTextField(_ProblemAction.MoreText);
        }
    }
}
