// Stand-in for the RFID reader attached to the phone (its vendor SDK): it reports the tags the host gives.
using System;
using System.Collections.Generic;

namespace Android.Hardware
{
    /// <summary>
    /// The RFID reader. The app's RFID manager connects to it and hears its trigger, the tags it reads and,
    /// when locating, the proximity of a tag. The host plays the user: <see cref="Scan"/> presses the trigger,
    /// reads the tags and releases the trigger.
    /// </summary>
    public static class RfidReader
    {
        /// <summary>Whether a reader is paired with the phone.</summary>
        public static bool Present { get; set; } = true;

        /// <summary>Whether the app is connected to the reader.</summary>
        public static bool IsConnected { get; private set; }

        /// <summary>Battery charge of the reader, in percent.</summary>
        public static float BatteryPercent { get; set; } = 80;

        /// <summary>The trigger was pressed (true) or released (false).</summary>
        public static event Action<bool> TriggerChanged;

        /// <summary>A tag was read: EPC in hexadecimal, RSSI, and the proximity in percent (0-100).</summary>
        public static event Action<string, int, int> TagRead;

        public static bool Connect()
        {
            IsConnected = Present;
            return IsConnected;
        }

        public static void Disconnect() => IsConnected = false;

        /// <summary>
        /// The user presses the trigger, the reader reads the given tags (each with its proximity in percent, 50 when not given),
        /// and the trigger is released. Nothing happens while the app is not connected.
        /// </summary>
        public static void Scan(IEnumerable<(string Epc, int Percent)> _Tags)
        {
            if (!IsConnected) return;
            TriggerChanged?.Invoke(true);
            foreach (var tag in _Tags)
            {
                int percent = Math.Clamp(tag.Percent, 0, 100);
                TagRead?.Invoke(tag.Epc, -64 + percent * 40 / 100, percent);
            }
            TriggerChanged?.Invoke(false);
        }

        /// <summary>Back to a fresh reader (nothing connected or listening).</summary>
        public static void Reset()
        {
            IsConnected = false;
            Present = true;
            TriggerChanged = null;
            TagRead = null;
        }
    }
}
