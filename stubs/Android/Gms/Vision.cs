// Stand-in for Google Play services Vision (Android.Gms.Vision*): the camera's barcode detector sees the barcode the host gives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Gms.Vision
{
    public abstract class Detector : Java.Lang.Object
    {
        internal IProcessor Processor { get; private set; }

        public void SetProcessor(IProcessor _Processor)
        {
            Processor = _Processor;
        }

        public interface IProcessor
        {
            void ReceiveDetections(Detections _Detections);
            void Release();
        }

        public class Detections : Java.Lang.Object
        {
            internal Detections(params Java.Lang.Object[] _Items)
            {
                DetectedItems = new SparseArray();
                for (int i = 0; i < _Items.Length; i++)
                    DetectedItems.Put(i, _Items[i]);
            }

            public SparseArray DetectedItems { get; }
        }
    }

    /// <summary>The camera preview feeding a detector while started.</summary>
    public class CameraSource : Java.Lang.Object
    {
        private static readonly List<CameraSource> s_Started = new List<CameraSource>();
        private readonly Detector m_Detector;

        private CameraSource(Detector _Detector)
        {
            m_Detector = _Detector;
        }

        public CameraSource Start(ISurfaceHolder _Holder)
        {
            lock (s_Started)
            {
                if (!s_Started.Contains(this))
                    s_Started.Add(this);
            }
            return this;
        }

        public void Stop()
        {
            lock (s_Started)
                s_Started.Remove(this);
        }

        /// <summary>
        /// The host's part: every started camera sees the barcode <paramref name="_Code"/>. Its detector's processor
        /// receives the detection on the detector's own thread, as on the phone; the work counts as pending on the
        /// UI thread until done, so pumping the UI thread until idle waits for it. Returns false when no camera is started.
        /// </summary>
        public static bool Feed(string _Code)
        {
            List<Detector.IProcessor> processors;
            lock (s_Started)
                processors = s_Started.Select(s => s.m_Detector.Processor).Where(p => p != null).Distinct().ToList();

            foreach (var processor in processors)
            {
                var ui = Android.App.UiThread.Context;
                ui.OperationStarted();
                Android.App.Idle.AsAppWork(() => Task.Run(() =>
                {
                    try
                    {
                        processor.ReceiveDetections(new Detector.Detections(new Barcode(_Code)));
                    }
                    catch (Exception e)
                    {
                        Android.App.UiThread.Post(() => ExceptionDispatchInfo.Throw(e));
                    }
                    finally
                    {
                        ui.OperationCompleted();
                    }
                }));
            }
            return processors.Count > 0;
        }

        public class Builder
        {
            private readonly Detector m_Detector;

            public Builder(Context _Context, Detector _Detector)
            {
                m_Detector = _Detector;
            }

            public Builder SetAutoFocusEnabled(bool _Enabled) => this;

            public CameraSource Build() => new CameraSource(m_Detector);
        }
    }
}

namespace Android.Gms.Vision.Barcodes
{
    public enum BarcodeFormat { AllFormats = 0 }

    public class BarcodeDetector : Detector
    {
        private BarcodeDetector()
        {
        }

        public class Builder
        {
            public Builder(Context _Context)
            {
            }

            public Builder SetBarcodeFormats(BarcodeFormat _Formats) => this;

            public BarcodeDetector Build() => new BarcodeDetector();
        }
    }

    public class Barcode : Java.Lang.Object
    {
        internal Barcode(string _RawValue)
        {
            RawValue = _RawValue;
            // Where the code sits in the preview: near the top, close to the camera.
            BoundingBox = new Rect(200, 100, 880, 220);
        }

        public string RawValue { get; }
        public Rect BoundingBox { get; }
    }
}

namespace Android.Gms.Common.Images
{
    public class Size : Java.Lang.Object
    {
        public Size(int _Width, int _Height)
        {
            Width = _Width;
            Height = _Height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}
