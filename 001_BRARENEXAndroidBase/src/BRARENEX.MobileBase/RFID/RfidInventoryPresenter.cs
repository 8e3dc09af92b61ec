/*
 * Keeps the live list of RFID tags seen during an inventory scan and turns reader events into view
 * updates. After SetAsRfidListener registers it with the shared RfidManager, trigger presses start
 * and stop inventory. Scan-status changes may clear the list or auto-select tags, and each
 * reported tag is added or refreshed in a dictionary keyed by tag id. The count and display-text
 * properties recompute over that dictionary on every read. Selection and long-press events raised
 * by individual tags are relayed through this presenter's own events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.MobileBase.RFID
{
    public class RfidInventoryPresenter : IRfidEventListener
    {
        public const string c_ReadyToScan = "Ready to scan.";
        public const string c_Scanning = "Scanning...";
        public const string c_Disconnected = "Disconnected";
        public const string c_TryingToConnect = "Trying to connect.";
        public const string c_Connecting = "Connecting.";
        public const string c_Disconnecting = "Disconnecting.";

        protected IRfidInventoryView View;
        protected IRfidTagConverter TagConverter;
        protected bool ClearListOnTriggerPress;
        protected bool AutoSelectUnAuditedTags;
        /// <summary>
        /// There is one view model per tag id, so repeated reads of the same tag update its entry
        /// instead of adding a new one.
        /// </summary>
        protected ConcurrentDictionary<string, RfidTagViewModel> RfidTags;
        

        public IEnumerable<RfidTagViewModel> FilteredRfidTags
        {
            get
            {
                // Tags with null Attributes are excluded, because a null Hidden never equals
                // false. The same holds for every Hidden check below.
                return RfidTags.Values.Where(t => t.Attributes?.Hidden == false);
            }
        }

        public IEnumerable<RfidTagViewModel> SelectableRfidTags
        {
            get
            {
                return RfidTags.Values.Where(t => t.Attributes?.Hidden == false && t.Attributes?.Selection != Selection.unselectable);
            }
        }
        public List<string> TagIds
        {
            get
            {
                // ToList takes a snapshot, so later scans do not change a list that has already
                // been returned.
                return RfidTags.Keys.ToList();
            }
        }

        public List<RfidTagViewModel> SelectedTags
        {
            get
            {
                return RfidTags.Values.Where(t => t.Selected == true).ToList();
            }
        }

        public List<string> SelectedTagIds
        {
            get
            {
                return RfidTags.Values.Where(t => t.Selected == true).Select(t => t.TagIdHex).ToList();
            }
        }

        public int SelectTagCount
        {
            get
            {
                return RfidTags.Values.Count(t => t.Selected == true);
            }
        }

        public int FilteredRfidTagCount
        {
            get
            {
                return RfidTags.Values.Where(t => t.Attributes?.Hidden == false).Count();
            }
        }

        public int FoundInScopeCount
        {
            get
            {
                return RfidTags.Values.Where(t => t.Attributes?.MatchType == MatchType.InScope).Count();
            }
        }

        public int SelectableRfidTagCount
        {
            get
            {
                // Unlike SelectableRfidTags, this also counts hidden tags and tags with null
                // Attributes, since a null Selection compares as not equal to unselectable.
                return RfidTags.Values.Where(t => t.Attributes?.Selection != Selection.unselectable).Count();
            }
        }

        /// <summary>
        /// Fixed at construction. Only derived classes can change it.
        /// </summary>
        public int ExpectedInScopeCount { get; protected set; }

        public string ExpectedDisplayText
        {
            get
            {
                return $"Total Expected: {this.ExpectedInScopeCount}";
            }
        }

        public string TotalDisplayText
        {
            get
            {
                return $"Total Tags: {this.FilteredRfidTagCount}";
            }
        }

        public string FoundDisplayText
        {
            get
            {
                return $"Found: {this.FoundInScopeCount}";
            }
        }

        public string RemainingDisplayText
        {
            get
            {
                // This can go negative: with 5 expected and 7 found in scope, it reads "Remaining:
                // -2".
                return $"Remaining: {this.ExpectedInScopeCount - this.FoundInScopeCount}";
            }
        }

        public event EventHandler TagSelected;

        public event EventHandler TagLongPressed;

        public RfidInventoryPresenter(IRfidInventoryView _View,
                                      IRfidTagConverter _TagConverter,
                                      bool _ClearListOnTriggerPress,
                                      bool _AutoSelectUnAuditedTags,
                                      int _ExpectedInScopeCount)
        {
            View = _View;
            this.TagConverter = _TagConverter;
            this.ClearListOnTriggerPress = _ClearListOnTriggerPress;
            this.AutoSelectUnAuditedTags = _AutoSelectUnAuditedTags;
            this.ExpectedInScopeCount = _ExpectedInScopeCount;

            RfidTags = new ConcurrentDictionary<string, RfidTagViewModel>();
        }

        public void SetAsRfidListener()
        {
            RfidManager.Instance.SetEventListener(this);
        }

        public void ActionAttemptToConnectDevice()
        {
            try
            {
                // Connection failures are reported to the view as an error message rather than
                // thrown to the caller.
                RfidManager.Instance.Connect();
            }
            catch(Exception e)
            {
                View.NotifyErrorOccurred("Failed to connect - " + e.Message);
            }
        }

        public void ActionAttemptToDisconnectDevice()
        {
            try
            {
                RfidManager.Instance.Disconnect();
            }
            catch (Exception e)
            {
                View.NotifyErrorOccurred("Failed to disconnect - " + e.Message);
            }
        }

        public void ActionChangeSelectionToAllVisible(bool _Selected)
        {
            foreach (RfidTagViewModel tag in RfidTags.Values)
            {
                // Hidden tags, unselectable tags and tags with no attributes are always
                // deselected, even when _Selected is true.
                if (tag.Attributes?.Hidden == false && tag.Attributes?.Selection != Selection.unselectable)
                {
                    tag.Selected = _Selected;
                }
                else
                {
                    tag.Selected = false;
                }
            }
        }

        public void ActionClearTags()
        {
            RfidTags.Clear();
        }

        public void ActionTagLocatorSelect(string _TagId)
        {
            View.NavigateToTagLocator(_TagId);
        }

        void IRfidEventListener.ConnectionStatusChanged(ConnectionStatus _Status)
        {
            View.NotifyConnectionChanged(_Status);
        }

        public virtual void TriggerNotificationChanged(bool _TriggerPressed)
        {
            if (_TriggerPressed)
            {
                RfidManager.Instance.StartInventory();
            }
            else
            {
                RfidManager.Instance.StopInventory();
            }
        }

        public virtual void ScanningStatusChanged(bool _Scanning)
        {
            // When a scan stops with auto-select on, every tag's selection is overwritten. A tag
            // is selected only if it is unaudited, visible, in scope and selectable, and null
            // attributes give false, so manual selections made before the scan are lost.
            if (_Scanning == false && AutoSelectUnAuditedTags)
            {
                foreach (RfidTagViewModel tag in RfidTags.Values)
                {
                    tag.Selected = tag.Attributes?.Audited == false &&
                                   tag.Attributes?.Hidden == false &&
                                   tag.Attributes?.MatchType == MatchType.InScope &&
                                   tag.Attributes?.Selection != Selection.unselectable;
                }
            }

            // The list is cleared before the view hears that scanning started, so the view's next
            // read of the counts sees an empty list.
            if (_Scanning && ClearListOnTriggerPress)
            {
                RfidTags.Clear();
            }
            View.NotifyScanningStatusChanged(_Scanning);
        }

        void IRfidEventListener.TagReceived(string _TagId, int _Rssi, int _SeenCount)
        {
            RfidTagViewModel newTag = null;
            // A new view model is built only for an unseen id, so its two event handlers are
            // attached once per tag.
            if (RfidTags.ContainsKey(_TagId) == false)
            {
                newTag = new RfidTagViewModel()
                {
                    TagIdHex = _TagId,
                    Rssi = _Rssi,
                    SeenCount = _SeenCount,
                    FirstSeen = DateTime.Now,
                    LastSeen = DateTime.Now,
                    Attributes = TagConverter?.ExtractAttributes(_TagId)
                };
                newTag.TagSelected += RfidTag_TagSelected;
                newTag.TagLongPressed += RfidTag_TagLongPressed;
            }

            // For a known id, newTag is null and is never stored. The update delegate changes the
            // existing tag in place, which keeps FirstSeen, Selected and Attributes while
            // refreshing the RSSI, count and last-seen time.
            RfidTags.AddOrUpdate(_TagId, newTag, (_Key, _OldTag) =>
            {
                _OldTag.Rssi = _Rssi;
                _OldTag.SeenCount = _SeenCount;
                _OldTag.LastSeen = DateTime.Now;
                return _OldTag;
            });
            // The tag is read back from the dictionary, so the view always gets the stored
            // instance, whether it was just added or updated.
            View.NotifyTagReceived(RfidTags[_TagId]);
        }

        private void RfidTag_TagSelected(object _Sender, EventArgs _E)
        {
            // The original sender, the tag view model, is passed on, so subscribers receive the
            // tag and not the presenter.
            TagSelected?.Invoke(_Sender, _E);
        }

        private void RfidTag_TagLongPressed(Object _Sender, EventArgs _E)
        {
            TagLongPressed?.Invoke(_Sender, _E);
        }

        void IRfidEventListener.ProximityPercentReceived(int _Percent)
        {
            // Not interested
        }

        void IRfidEventListener.PowerPercentReceived(float _Percent)
        {
            View.NotifyBatteryStatusChanged(_Percent);
        }

        public void ErrorOccurred(String _Error)
        {
            View.NotifyErrorOccurred(_Error);
        }
    }
}
