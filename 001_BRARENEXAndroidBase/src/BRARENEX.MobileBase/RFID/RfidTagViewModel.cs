/*
 * Holds one scanned tag's display state: the raw RSSI with its peak, both scaled to 0-100, the
 * seen count, timestamps, selection and attributes. TagSelected and TagLongPressed are raised
 * through the two On methods, which other code calls on user actions.
 */
using System;

namespace BRARENEX.MobileBase.RFID
{
    public class RfidTagViewModel
    {
        public String TagIdHex { get; set; }
        private int m_CurrentRssi;
        /// <summary>
        /// Starts at Int32.MinValue so that the first Rssi set becomes the peak. Before any set,
        /// MaxSignalStrength clamps this to the floor and reports 0.
        /// </summary>
        private int m_MaxRssi = Int32.MinValue;
        private const int c_MinRssi = -64;
        private const int c_MaxRssi = -24;

        /// <summary>
        /// Raw rssi signal strength
        /// </summary>
        public int Rssi
        {
            get { return m_CurrentRssi; }
            set 
            {
                m_CurrentRssi = value;
                // The peak only rises, so a weaker later reading lowers SignalStrength but leaves
                // MaxSignalStrength unchanged.
                m_MaxRssi = Math.Max(m_MaxRssi, m_CurrentRssi);
            }
        }
        public int SignalStrength
        {
            get
            {
                return NormaliseSignalStrength(m_CurrentRssi);
            }
        }
        public int MaxSignalStrength
        {
            get
            {
                return NormaliseSignalStrength(m_MaxRssi);
            }
        }
        public int SeenCount { get; set; }
        public bool Selected { get; set; }
        public DateTime FirstSeen { get; set; }
        public DateTime LastSeen { get; set; }
        public TagAttributes Attributes { get; set; }

        public override String ToString()
        {
            // The rssi shown here is the scaled 0-100 strength, not the raw value.
            return String.Format("id={0}, rssi={1}, seenCount={2}", TagIdHex, SignalStrength, SeenCount);
        }
        protected int NormaliseSignalStrength(int _Rssi)
        {
            int result = _Rssi;
            if (_Rssi < c_MinRssi)
            {
                result = c_MinRssi;
            }
            if (_Rssi > c_MaxRssi)
            {
                result = c_MaxRssi;
            }
            // Clamps to the range -64..-24, then maps that range linearly to 0..100, with the cast
            // truncating. For example, -44 gives 20/40*100 = 50, -34 gives 75, -70 gives 0 and -10
            // gives 100.
            return (int)((result - c_MinRssi) / (double)(c_MaxRssi - c_MinRssi) * 100);
        }

        public event EventHandler TagSelected;

        public virtual void OnTagSelected()
        {
            TagSelected?.Invoke(this, new EventArgs());
        }

        public event EventHandler TagLongPressed;

        public virtual void OnTagLongPressed()
        {
            TagLongPressed?.Invoke(this, new EventArgs());
        }
    }
}
