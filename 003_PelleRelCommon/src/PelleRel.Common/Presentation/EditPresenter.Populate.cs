/*
 * Sets up the edit form's fields and fills default values into new records. SetFieldProperties
 * applies a field configuration to a field, and CreatePresetFields builds one field per preset
 * question; both hook each field's change and barcode events to this presenter.
 * PopulateDefaultValueForFieldsIfNeeded picks the fill method for the entity type. These methods
 * find fields in DetailSet.PresentationFields by FieldId and usually fill only empty ones, from
 * the clock, the current user, the device location, or per-user properties stored in Realm.
 * AddToUpdatedItems records edited values by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.PresentationFields;
using GalmeVio;
using static GalmeVio.G;
using Realms;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using Xamarin.Essentials;

namespace PelleRel.Common.Presentation
{
	public partial class EditPresenter
	{
		#region Private

		/// <summary>
		/// Both arguments are dereferenced in the assignments below, so neither may be null. Fields
		/// start enabled only in Create mode. ActionEdit later makes all fields editable through
		/// ChangeFieldsEditableStateTo.
		/// </summary>
		private void SetFieldProperties(BasePresentationField _Field, IFieldConfig _FieldConfig)
		{

			Log.Debug($"EditPresenter SetFieldProperties ID : {_FieldConfig?.FieldId} ");
			Log.Debug("FieldType: " + _FieldConfig?.FieldType);
			Log.Debug(string.Format("IsRequired: {0}", _FieldConfig?.IsRequired));
			Log.Debug($"Enabled: {OperationMode}");
			Log.Debug("DisplayValue: " + _Field?.DisplayValue);
			Log.Debug(string.Format("HasError: {0}", _Field?.HasError));
			Log.Debug("ErrorMessage: " + _Field?.ErrorMessage);
			
			_Field.FieldId = _FieldConfig.FieldId;
			_Field.FieldType = _FieldConfig.FieldType;
			_Field.IsMandatory = _FieldConfig.IsRequired;
			_Field.IsPinnable = IsPinnable;
			_Field.Enabled = OperationMode == Constants.OperationMode.Create;
			// A field that is already read-only stays that way. Otherwise Create mode takes
			// ReadOnlyOnNew and any other mode takes ReadOnlyOnEdit.
			if (!_Field.ReadOnly)
			{
				_Field.ReadOnly = OperationMode == Constants.OperationMode.Create ? _FieldConfig.ReadOnlyOnNew : _FieldConfig.ReadOnlyOnEdit;
			}
			Log.Debug($"...ReadOnly: {_Field.ReadOnly}");
			// Subscribed with +=, so calling this twice for the same field runs Field_ValueChanged
			// twice per change.
			_Field.ValueChanged += Field_ValueChanged;	
			
			// Only text and selectable-entity fields get the barcode capture handlers.
			if (_Field.FieldType == "FieldType_Text" || _Field.FieldType == "FieldType_SelectableEntity")
			{
				_Field.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;
				_Field.BarcodeCaptured += Field_BarcodeCaptured;							
			}
		}
		
		/// <summary>
		/// Passes the scanned barcode, together with the field that scanned it, to
		/// ActionProcessScannedBarcode.
		/// </summary>
		private void Field_BarcodeCaptured(object _Sender, BarcodeCapturedEventArgs _E)
		{
			Log.Debug($"EditPresenter Field_BarcodeCaptured Field = {_E.Field.Label}");
			ActionProcessScannedBarcode(_E.Barcode, _E.Field);
		}
		
		private void ActionField_ActionListItemSelected(object _Sender, EventArgs _E)
		{
			Log.Debug("EditPresenter ActionField_ActionListItemSelected  ");
			// The sender must be an ActionPresentationField, or the cast throws.
			ActionPresentationField l_ActionPresentationField = ( ActionPresentationField)_Sender;
			
			// Problems open their actions as problem actions. Every other entity type opens them
			// as work order actions.
			string l_ToEntityType = (m_TypeEntities == Entities.Problem) 
				? Entities.ACTION_PROBLEMS.ToString() 
				: Entities.ACTION_WORK_ORDERS.ToString();	
			
			m_View.NavigateToActionEdit(m_EntityCode, l_ActionPresentationField.Code, l_ToEntityType, l_ActionPresentationField.Description);
		}
		
		/// <summary>
		/// Returns an empty list when the class is null or has no questions. _PresetAnswers must
		/// not be null, because it is searched for each question.
		/// </summary>
		protected List<BasePresentationField> CreatePresetFields(IPresetClasses _PresetClass, IList<PresetAnswer> _PresetAnswers)
		{
			Log.Debug("EditPresenter CreatePresetFields  ");
			var l_Fields = new List<BasePresentationField>();
			
			if (_PresetClass != null && _PresetClass.PresetQuestions.Count > 0)
			{
				foreach (var presetQuestion in _PresetClass.PresetQuestions.OrderBy(q=>q.DisplaySequence))
				{
					// Matches the answer by question code. The result is null when the question
					// has not been answered.
					var answer = _PresetAnswers.FirstOrDefault(a => a.Code == presetQuestion.Code);
					
					BasePresentationField l_Field = null;
					
					// A text question with a standard list becomes a pick list when it is
					// restricted to that list. Otherwise it becomes free text that suggests the
					// list's items.
					if (presetQuestion.DataType == "eUnicodeTextField" && presetQuestion.StandardList != null)
					{
						if (presetQuestion.IsRestrictedToStdList && presetQuestion.StandardList != null)
						{
							if (presetQuestion.StandardList.StandardListItems != null)
							{
								// No answer, or an answer not in the list, leaves stdListItem
								// null, so the field starts with nothing selected.
								var stdListItem = presetQuestion.StandardList.StandardListItems.FirstOrDefault(s => s.Data == answer?.Data);
								l_Field = new ListableEntityPresentationField<StandardListItem>(Configuration.GetRealmConfiguration(), stdListItem);
							}
							l_Field.FieldType = "FieldType_List";
							((ListableEntityPresentationField) l_Field).List.Clear();
							((ListableEntityPresentationField) l_Field).List.AddRange(presetQuestion.StandardList.StandardListItems);
							((ListableEntityPresentationField) l_Field).List.Insert(0, new ListableEntityPresentationField.BlankListItem(c_None));
						}
						else
						{
							// Starts with the saved answer, or with the question's DefaultText
							// when there is no answer.
							l_Field = new SimplePresentationField(answer != null ? answer.Data : presetQuestion.DefaultText);
							l_Field.FieldType = "FieldType_Text";
							((SimplePresentationField) l_Field).SuggestedValues = new string[presetQuestion.StandardList.StandardListItems.Count];
							for (int j = 0; j < presetQuestion.StandardList.StandardListItems.Count; j++)
							{
								((SimplePresentationField) l_Field).SuggestedValues[j] = presetQuestion.StandardList.StandardListItems[j].Data;
							}
						}
					}
					else
					{
						// Every other question becomes a simple field whose type depends on
						// DataType. Unknown data types fall back to text.
						l_Field = new SimplePresentationField(answer != null ? answer.Data : presetQuestion.DefaultText);
						
						switch (presetQuestion.DataType)
						{
							case "eLongField":
							case "eDoubleField":
								l_Field.FieldType = "FieldType_Number";
								((SimplePresentationField) l_Field).DecimalPrecision = ApplicationState.UserSecurity.DecimalPrecision;
								break;
							case "eDateField":
								l_Field.FieldType = "FieldType_Date";
								break;
							case "eTimeField":
								l_Field.FieldType = "FieldType_Time";
								break;
							case "eCurrencyField":
								l_Field.FieldType = "FieldType_Currency";
								((SimplePresentationField) l_Field).CurrencyPrecision = ApplicationState.UserSecurity.CurrencyPrecision;
								break;
							case "eUnicodeTextField":
							case "ePeriodField":
							default:
								l_Field.FieldType = "FieldType_Text";
								break;
						}
					}
					// Example: question code "Q1" gives "GlobalPreset_Q1" in a global class and
					// "Preset_Q1" otherwise.
					var fieldId = _PresetClass.IsGlobal ? "GlobalPreset_" + presetQuestion.Code : "Preset_" + presetQuestion.Code;
					l_Field.FieldId = fieldId;
					l_Field.Label = presetQuestion.Data;
					// Preset fields are never mandatory or pinnable. They are enabled only in
					// Create mode, like configured fields.
					l_Field.IsMandatory = false;
					l_Field.IsPinnable = false;
					l_Field.ReadOnly = presetQuestion.IsReadOnly;
					l_Field.Enabled = (OperationMode == Constants.OperationMode.Create);
					l_Field.ValueChanged += Field_ValueChanged;
					// Every preset field gets BarcodeCaptureSelected, but none of them is
					// subscribed to BarcodeCaptured here.
					l_Field.BarcodeCaptureSelected += Field_BarcodeCaptureSelected;

					l_Fields.Add(l_Field);
				}
				
				// Only the first field carries the group label, so the heading appears once above
				// the group. Example: a class whose Data is "Pump" gives "Pump Presets". Index 0
				// exists because the class has at least one question.
				l_Fields[0].GroupLabel = _PresetClass.IsGlobal ? "Global Presets" : _PresetClass.Data + " Presets";
			}
			return l_Fields;
		}

		#endregion
		#region Actions
		
		/// <summary>
		/// Adds the key or overwrites its value, so the last value set for a key is the one kept.
		/// </summary>
		public void AddToUpdatedItems(string _Key, string Value)
		{
			if (m_UpdatedItems.ContainsKey(_Key))
			{
				m_UpdatedItems[_Key] = Value;
			}
			else
			{
				m_UpdatedItems.Add(_Key, Value);
			}
		}
		
		public string GetToolbarTitle()
		{
			Log.Debug("EditPresenter GetToolbarTitle  _EntityType: " + m_EntityType);
			// In Edit mode the title is the entity's description. In Create mode it is "New ..."
			// for the listed entity types and empty for any other type.
			if (OperationMode != Constants.OperationMode.Create)
			{
				return m_EntityDescription;
			}

			switch (m_TypeEntities)
			{
				case Entities.Asset:
					return "New Asset";
				case Entities.Problem:
					return "New Problem";
				case Entities.WorkOrder:
					return "New Work Order";
				case Entities.WorkOrderAction:
				case Entities.ProblemAction:
					return "New Action";
				case Entities.Location:
					return "New Location";
				case Entities.People:
					return "New Person";
				case Entities.AssetType:
					return "New Asset Type";
				case Entities.Product:
					return "New Product";
				case Entities.CostCentre:
					return "New Cost Centre";
				case Entities.Supplier:
					return "New Supplier";
				case Entities.ProblemType:
					return "New Problem Type";
				case Entities.StockType:
					return "New Stock Type";
				case Entities.Stock:
					return "New Stock";
				default:
					return string.Empty;
			}
				
		}
		
		// Set all fields (regardless of original editable state) to editable
		public void ActionEdit()
		{
			// Runs before the snackbar, so the message appears once the fields are already
			// editable.
			Log.Debug("EditPresenter ActionEdit  ");
			ChangeFieldsEditableStateTo(true);

			// Show "You can now edit" message
			m_View.ShowSnackBar("You can now edit!");
		}

		public void ActionPopulateDefaultActionFields()
		{
			Log.Debug("EditPresenter ActionPopulateDefaultActionFields  ");
			// Read once, so the date and the time come from the same moment even if the clock
			// passes midnight between the two calls.
			var now = DateTime.Now;

			SimplePresentationField actionDateField = DetailSet.PresentationFields.Find(q => q.FieldId == "ActionDate") as SimplePresentationField;
			SimplePresentationField actionTimeField = DetailSet.PresentationFields.Find(q => q.FieldId == "ActionTime") as SimplePresentationField;

			// Only an empty field is filled, so a value already entered is kept.
			if (actionDateField != null && actionDateField.Value == null)
			{
				actionDateField.SetDateValue(now.Year, now.Month, now.Day);
			}

			if (actionTimeField != null && actionTimeField.Value == null)
			{
				actionTimeField.SetTimeValue(now.Hour, now.Minute);
			}

			// Action forms also default the engineer to the current user.
			ActionPopulateEngineer();
		}

		
		public void PopulateDefaultValueForFieldsIfNeeded()
		{
			// Asset forms hide the third floating action button in every mode, before the mode
			// check.
			var entityType = m_TypeEntities;
			if (entityType == Entities.Asset)
			{					
				m_View.ActionSetFloatingActionButtonThreeVisibility(false);
			}

			// The steps below run only when creating. Creating also hides the main floating action
			// button.
			if (OperationMode != Constants.OperationMode.Create) return;

			m_View.ActionSetFloatingActionButtonVisibility(false);

			// Entity types not listed here get no default values.
			switch (entityType)
			{
				case Entities.WorkOrder:
					ActionPopulateDefaultWorkOrderFields();
					break;
				case Entities.Problem:
					ActionPopulateDefaultProblemFields();
					break;
				case Entities.Asset:
					ActionPopulateDefaultAssetFields();
					break;
				case Entities.Stock:
					ActionPopulateDefaultStockCaptureFields();
					break;
				case Entities.Supplier:
					ActionPopulateDefaultSupplierFields();
					break;
				case Entities.ProblemAction:
				case Entities.WorkOrderAction:
					ActionPopulateDefaultActionFields();
					break;
				case Entities.Location:
					ActionPopulateDefaultLocationFields();
					break;
			}
		}

		public void ActionPopulateEngineer()
		{
			Log.Debug("EditPresenter ActionPopulateEngineer  ");
			SelectableEntityPresentationField engineerField = DetailSet.PresentationFields.Find(q => q.FieldId == "EngineerCode") as SelectableEntityPresentationField;

			// Fills in the current user only when the form has an engineer field and it is still
			// empty.
			if (engineerField != null && engineerField.Value == null)
			{
				engineerField.SelectItem(ApplicationState.UserCode, true);
			}
		}
		
		public void ActionPopulateCaller()
		{
			Log.Debug("EditPresenter ActionPopulateCaller  ");
			SelectableEntityPresentationField callerField = DetailSet.PresentationFields.Find(q => q.FieldId == "CallerCode") as SelectableEntityPresentationField;

			// Same as the engineer rule, for the caller field.
			if (callerField != null && callerField.Value == null)
			{
				callerField.SelectItem(ApplicationState.UserCode, true);
			}
		}
		
		public async void ActionPopulateLocationUsingAuditProperties()
		{
			Log.Debug("EditPresenter ActionPopulateLocationUsingAuditProperties  ");
			// Works only for a new audit asset. It reads the current user's AuditProperties and
			// does nothing when there is no record or no location code.
			if (IsNewAuditAsset)
			{
				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				AuditProperties auditProperties = realm.Find<AuditProperties>(ApplicationState.UserID);
				if (!string.IsNullOrEmpty(auditProperties?.LocationCode))
				{
					SelectableEntityPresentationField locationField = DetailSet.PresentationFields.Find(q => q.FieldId == "LocationCode") as SelectableEntityPresentationField;
					// No null check here, so whenever a location code is stored the form must
					// contain a LocationCode field.
					locationField.SelectItem(auditProperties.LocationCode, true);		
				}
			}
		}
		
		public async void ActionPopulateLocationUsingStockManagementProperties()
		{
			Log.Debug("EditPresenter ActionPopulateLocationUsingStockManagementProperties  ");
			// Gated on IsNewAuditAsset, like the audit methods. It reads the user's
			// StockManagementProperties and does nothing when no location code is stored.
			if (IsNewAuditAsset)
			{
				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				StockManagementProperties stockManagementProperties = realm.Find<StockManagementProperties>(ApplicationState.UserID);
				if (!string.IsNullOrEmpty(stockManagementProperties?.LocationCode))
				{
					SelectableEntityPresentationField stockField = DetailSet.PresentationFields.Find(q => q.FieldId == "StockAreaCode") as SelectableEntityPresentationField;
					// The stored location fills the StockAreaCode field, which must exist on the
					// form whenever a code is stored.
					stockField.SelectItem(stockManagementProperties.LocationCode, true);				
				}
			}
		}
		
		public async void ActionPopulateGpsCoOrdinates()
		{
			try
			{
				// The method is async void, so callers cannot await it or see its errors. The
				// catch below logs any failure instead.
				m_Location = await GetCurrentLocationAsync();
				if (m_Location != null)
				{
                    SimplePresentationField latitudeField = DetailSet.PresentationFields.Find(q => q.FieldId == "Latitude") as SimplePresentationField;
                    SimplePresentationField longitudeField = DetailSet.PresentationFields.Find(q => q.FieldId == "Longitude") as SimplePresentationField;

                    // Only empty coordinate fields are filled, from the location just read.
                    if (latitudeField != null && latitudeField.Value == null)
                    {
                        latitudeField.UpdateDisplayValue(m_Location.Latitude.ToString());
                    }

                    if (longitudeField != null && longitudeField.Value == null)
                    {
                        longitudeField.UpdateDisplayValue(m_Location.Longitude.ToString());
                    }
                }
			}
			catch (Exception ex)
			{
				Log.Error("EditPresenter ActionPopulateGpsCoOrdinates  Error: " + ex.Message);
			}
		}
		
		public void ActionPopulatePerson()
		{
			Log.Debug("EditPresenter ActionPopulatePerson ");
			// Same rule as the location: only for a new audit asset, and only when the user's
			// audit properties hold a person code.
			if (IsNewAuditAsset)
			{
				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				AuditProperties auditProperties =  realm.Find<AuditProperties>(
					ApplicationState.UserID);
				if (!string.IsNullOrEmpty(auditProperties?.PersonCode))
				{
					SelectableEntityPresentationField personField = DetailSet.PresentationFields.Find(q => q.FieldId == "PersonCode") as SelectableEntityPresentationField;
					personField.SelectItem(auditProperties.PersonCode, true);
				}
			}
		}
		
		public void ActionPopulateCostCentre()
		{
			Log.Debug("EditPresenter ActionPopulateCostCentre ");
			if (IsNewAuditAsset)
			{
				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				AuditProperties auditProperties =  realm.Find<AuditProperties>(
					ApplicationState.UserID);
				// CostCentreCode is read without ?., so an AuditProperties record must exist for
				// the current user.
				if (!string.IsNullOrEmpty(auditProperties.CostCentreCode))
				{
					SelectableEntityPresentationField costCentreField = DetailSet.PresentationFields.Find(q => q.FieldId == "CostCentreCode") as SelectableEntityPresentationField;
					costCentreField.SelectItem(auditProperties.CostCentreCode, true);
				}
			}
		}
		
		public void ActionPopulateStatus()
		{
			Log.Debug("EditPresenter ActionPopulateStatus  ");
			ListableEntityPresentationField statusField = DetailSet.PresentationFields.Find(q => q.FieldId == "StatusCode") as ListableEntityPresentationField;


			// Stays empty for entity types not handled below, so the status is then set to an
			// empty string.
			var status = string.Empty ;
			switch (m_TypeEntities)
			{
				case Entities.Asset:
					// Sorts by each status type's CompareTo and takes the first status that is not
					// the disposed-asset status in the user's security settings.
					List<AssetStatus> assets = m_Realm.All<AssetStatus>().ToList();
					assets.Sort();
					AssetStatus firstAssetStatus = assets.FirstOrDefault(x => x.Code != ApplicationState.UserSecurity.DisposedAssetStatusCode);
					status = firstAssetStatus?.Code ?? string.Empty;
					break;
				case Entities.Problem:
					List<ProblemStatuses> problems = m_Realm.All<ProblemStatuses>().ToList();
					problems.Sort();
					ProblemStatuses firstProblemStatus = problems.FirstOrDefault(x =>
						x.Code != "C" && x.Code != "I");
					status = firstProblemStatus?.Code ?? string.Empty;
					break;
				case Entities.WorkOrder:
					List<WorkOrderStatuses> Work_Order = m_Realm.All<WorkOrderStatuses>().ToList();
					Work_Order.Sort();
					// Skips the codes "C" and "I". Example: orders C=1, O=2, I=3 sort to C, O, I,
					// and O is chosen.
					WorkOrderStatuses firstWorkOrderStatus = Work_Order.FirstOrDefault(x => x.Code != "C" && x.Code != "I");
					status = firstWorkOrderStatus?.Code ?? string.Empty;
					break;
			}
			statusField?.SelectItem(status);
		}
		
		public void ActionPopulateCondition()
		{
			Log.Debug("EditPresenter ActionPopulateCondition  ");
			ListableEntityPresentationField conditionField = DetailSet.PresentationFields.Find(q => q.FieldId == "ConditionCode") as ListableEntityPresentationField;

			// Picks the condition whose Order is 1. If there is none, an empty string is selected.
			var conditions = m_Realm.All<Conditions>().FirstOrDefault(s => s.Order == 1);
			conditionField?.SelectItem(conditions?.Code ?? string.Empty);
		}
		
		public void ActionPopulateServiceDateTime()
		{
			Log.Debug("EditPresenter ActionPopulateServiceDateTime  ");
			DateTime now = DateTime.Now;

			SimplePresentationField serviceDateField = DetailSet.PresentationFields.Find(q => q.FieldId == "ServiceDate") as SimplePresentationField;
			SimplePresentationField serviceTimeField = DetailSet.PresentationFields.Find(q => q.FieldId == "ServiceTime") as SimplePresentationField;

			// Same pattern as the action date and time: current date and time, only into empty
			// fields.
			if (serviceDateField != null && serviceDateField.Value == null)
			{
				serviceDateField.SetDateValue(now.Year, now.Month, now.Day);
			}

			if (serviceTimeField != null && serviceTimeField.Value == null)
			{
				serviceTimeField.SetTimeValue(now.Hour, now.Minute);
			}
		}

		public void ActionPopulateRequiredDateTime()
		{
			Log.Debug("EditPresenter ActionPopulateRequiredDateTime  ");
			DateTime now = DateTime.Now;

			SimplePresentationField requiredDateField = DetailSet.PresentationFields.Find(q => q.FieldId == "RequiredDate") as SimplePresentationField;
			// The required time field's FieldId is "TimeRequired", while the date's is
			// "RequiredDate".
			SimplePresentationField requiredTimeField = DetailSet.PresentationFields.Find(q => q.FieldId == "TimeRequired") as SimplePresentationField;

			if (requiredDateField != null && requiredDateField.Value == null)
			{
				requiredDateField.SetDateValue(now.Year, now.Month, now.Day);
			}

			if (requiredTimeField != null && requiredTimeField.Value == null)
			{
				requiredTimeField.SetTimeValue(now.Hour, now.Minute);
			}
		}
		#endregion
	}
}
