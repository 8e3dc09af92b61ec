using System;
using Android.Animation;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common.Images;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using MobileBase;
using Fragment = Android.App.Fragment;

namespace BRARENEX.AndroidBase.Helpers
{
    /// <summary>
    /// Google Mobile Vision API
    /// </summary>
    /// <seealso cref="Android.App.Fragment" />
    /// <seealso cref="Android.Views.ISurfaceHolderCallback" />
    /// <seealso cref="Android.Gms.Vision.Detector.IProcessor" />
    /// <seealso cref="Android.Views.Animations.Animation.IAnimationListener" />
    /// <seealso cref="Android.Views.View.IOnTouchListener" />
    /// <seealso cref="Android.Views.GestureDetector.IOnGestureListener" />
    public class GoogleMobileVisionFragment : Fragment, ISurfaceHolderCallback, Android.Gms.Vision.Detector.IProcessor, Animation.IAnimationListener, View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        #region Global Memebers

        #region Local Members
        /// <summary>
        /// The request camera permission identifier
        /// </summary>
        private const int RequestCameraPermissionID = 1001;
        /// <summary>
        /// The m surface view
        /// </summary>
        protected SurfaceView m_SurfaceView;
        /// <summary>
        /// The m context
        /// </summary>
        private Context m_Context;
        /// <summary>
        /// The m barcode detector
        /// </summary>
        protected BarcodeDetector m_BarcodeDetector;
        /// <summary>
        /// The m camera source
        /// </summary>
        protected CameraSource m_CameraSource;
        /// <summary>
        /// The m view
        /// </summary>
        private View m_View;
        /// <summary>
        /// The m text view information
        /// </summary>
        private TextView m_TextViewInfo;
        /// <summary>
        /// The m animation
        /// </summary>
        private Animation m_Animation;
        /// <summary>
        /// The m scanner listening
        /// </summary>
        private bool m_ScannerListening;
        /// <summary>
        /// The m current surface size
        /// </summary>
        private Size m_CurrentSurfaceSize;
        /// <summary>
        /// The m gesture detector
        /// </summary>
        private GestureDetector m_GestureDetector;
        /// <summary>
        /// The s w i p e_ mi n_ distance
        /// </summary>
        private const int SWIPE_MIN_DISTANCE = 50;
        /// <summary>
        /// The s w i p e_ ma x_ of f_ path
        /// </summary>
        private const int SWIPE_MAX_OFF_PATH = 250;
        /// <summary>
        /// The s w i p e_ threshol d_ velocity
        /// </summary>
        private const int SWIPE_THRESHOLD_VELOCITY = 100;
        #endregion
        #region Properties
        /// <summary>
        /// The most recent successful scan (barcode)
        /// </summary>
        private string m_LastScannedValue = string.Empty;
        /// <summary>
        /// The most recent successfull scan (barcode).  If the barcode has been consumed then the value is empty.
        /// </summary>
        private string m_ScannedValue = string.Empty;
        #endregion
        #region Events
        /// <summary>
        /// Occurs when [barcode scanned].
        /// </summary>
        public event EventHandler<Barcode> BarcodeScanned;
        /// <summary>
        /// Occurs when [scanner closed].
        /// </summary>
        public event EventHandler ScannerClosed;
        #endregion
        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="GoogleMobileVisionFragment"/> class.
        /// </summary>
        public GoogleMobileVisionFragment()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="GoogleMobileVisionFragment"/> class.
        /// </summary>
        /// <param name="_Context">The context.</param>
        public GoogleMobileVisionFragment(Context _Context)
        {

            // This field is replaced in OnAttach by the context the fragment is attached to.
            m_Context = _Context;

            // _Context must be an Activity; otherwise the cast throws.
            Android.App.Activity activity = (Android.App.Activity)_Context;

            // A full-size frame is added to the activity's content view.
            FrameLayout frame = new FrameLayout(activity)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            ((ViewGroup)activity.FindViewById(Android.Resource.Id.Content)).AddView(frame);

            // The fragment replaces the content of the activity's content container and is put on
            // the back stack, so Back removes it.
            if (!IsAdded)
                activity.FragmentManager.BeginTransaction()
                    .Replace(Android.Resource.Id.Content, this)
                    .AddToBackStack(null).Commit();
            else
            {
                if (IsVisible)
                    HideCamera();
                else
                    ShowCamera();
            }

        }
        #endregion

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // A new detector for all barcode formats and a new camera source with autofocus are
            // built on every resume.
            m_BarcodeDetector = new BarcodeDetector.Builder(m_Context)
                .SetBarcodeFormats(Android.Gms.Vision.Barcodes.BarcodeFormat.AllFormats)
                .Build();

            m_CameraSource = new CameraSource.Builder(m_Context, m_BarcodeDetector)
                .SetAutoFocusEnabled(true)
                .Build();

            // This fragment is the processor, so detections arrive in ReceiveDetections.
            m_BarcodeDetector.SetProcessor(this);

            // The camera is started from SurfaceCreated, which requires this callback to be
            // registered.
            m_SurfaceView.Holder.AddCallback(this);

            // Touches on the root view go to the gesture detector, which handles the swipe
            // gestures in OnFling.
            m_View.SetOnTouchListener(this);
        }

        /// <summary>
        /// Called when  is first associated with an instance of Activity.
        /// </summary>
        /// <param name="context">The associated context.</param>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            m_Context = context;
            // The gesture detector exists only after attach, so OnTouch depends on the fragment
            // being attached.
            m_GestureDetector = new GestureDetector(m_Context, this);
        }
       
        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="_Inflater">The inflater.</param>
        /// <param name="_Container">The container.</param>
        /// <param name="_SavedInstanceState">State of the saved instance.</param>
        /// <returns>View.</returns>
        public override View OnCreateView(LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState)
        {
            m_View = _Inflater.Inflate(Resource.Layout.fragment_gmv, _Container, false);
            m_SurfaceView = (SurfaceView)m_View.FindViewById(Resource.Id.surface_view);
            m_SurfaceView.ContentDescription = global::MobileBase.ElementIdentifiers.Scanner.ScreenBarcode;
            m_TextViewInfo = m_View.FindViewById<TextView>(Resource.Id.txtInfo);
            return m_View;
        }

        /// <summary>
        /// Called when [request permissions result].
        /// </summary>
        /// <param name="_RequestCode">The request code.</param>
        /// <param name="_Permissions">The permissions.</param>
        /// <param name="_GrantResults">The grant results.</param>
        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Permission[] _GrantResults)
        {
            // Only one permission is requested, so only the first grant result is checked.
            if (_RequestCode == RequestCameraPermissionID && _GrantResults != null && _GrantResults.Length > 0 && _GrantResults[0] == Permission.Granted)
            {
                // The permission is checked again because CameraSource.Start needs it. If it is
                // still missing, the request is repeated and the base call is skipped.
                if (ContextCompat.CheckSelfPermission(m_Context, Android.Manifest.Permission.Camera) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(base.Activity, new string[] { Android.Manifest.Permission.Camera }, RequestCameraPermissionID);
                    return;
                }

                try
                {
                    // The flag is set before Start so that the first frames are already processed.
                    m_ScannerListening = true;
                    m_CameraSource.Start(m_SurfaceView.Holder);
                }
                catch (InvalidOperationException)
                {
                }
            }

            base.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);
        }
        /// <summary>
        /// Shows the camera.
        /// </summary>
        public void ShowCamera()
        {

            // Detections are re-enabled before the view slides in.
            m_ScannerListening = true;

            // The animation must run on the UI thread. Activity is null when the fragment is
            // detached, so this requires attachment.
            base.Activity.RunOnUiThread(new Action(StartSlideInAnimation));

        }
        /// <summary>
        /// Starts the slide in animation.
        /// </summary>
        public void StartSlideInAnimation()
        {

            m_Animation = AnimationUtils.LoadAnimation(m_Context, Resource.Animation.slide_in_right);
            // 400 ms replaces whatever duration the animation resource sets.
            m_Animation.Duration = 400L;
            // OnAnimationEnd on this fragment sets the view's final visibility.
            m_Animation.SetAnimationListener(this);
            m_View.StartAnimation(m_Animation);

        }
        /// <summary>
        /// Starts the slide out animation.
        /// </summary>
        public void StartSlideOutAnimation()
        {

            m_Animation = AnimationUtils.LoadAnimation(m_Context, Resource.Animation.slide_out_right);
            m_Animation.Duration = 400L;
            m_Animation.SetAnimationListener(this);
            m_View.StartAnimation(m_Animation);
            
        }

        /// <summary>
        /// Hides the camera.
        /// </summary>
        public void HideCamera()
        {

            // Detections stop before ScannerClosed is raised. The camera itself keeps running
            // until the surface is destroyed.
            m_ScannerListening = false;

            // Handlers receive null EventArgs.
            if (ScannerClosed != null)
                ScannerClosed.Invoke(this, null);

                        
            base.Activity.RunOnUiThread(new Action(StartSlideOutAnimation));

        }

        /// <summary>
        /// Sets the barcode.
        /// </summary>
        /// <param name="_Barcode">The barcode.</param>
        private void SetBarcode(string _Barcode)
        {
            // Holds the consumable value described on m_ScannedValue.
            m_ScannedValue = _Barcode;
        }

        /// <summary>
        /// Gets the last scanned barcode.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetScannedBarcode()
        {

            return m_ScannedValue;

        }
        /// <summary>
        /// Gets the last scanned barcode.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetLastScannedBarcode()
        {

            return m_LastScannedValue;

        }

        /// <summary>
        /// On barcode scanned.
        /// </summary>
        /// <param name="_Sender">The sender.</param>
        /// <param name="_Barcode">The barcode.</param>
        private void OnBarcodeScanned(object _Sender, Barcode _Barcode)
        {

            // The flag is cleared first, so detections arriving while handlers run are dropped.
            m_ScannerListening = false;

            // The stored value has unprintable characters stripped. Handlers still receive the
            // unmodified Barcode.
            SetBarcode(MobileBase.BarcodeHelper.StripUnprintable(_Barcode.RawValue));

            // The sender here is the detections SparseArray passed from ReceiveDetections, not
            // this fragment.
            if (BarcodeScanned != null)
                BarcodeScanned(_Sender, _Barcode);

            // BarcodeScanned is raised before ScannerClosed, which HideCamera raises.
            HideCamera();

        }
        #region Android.Gms.Vision.Detector.IProcessor

        /// <summary>
        /// Receives the detections.
        /// </summary>
        /// <param name="_Detections">The detections.</param>
        void Android.Gms.Vision.Detector.IProcessor.ReceiveDetections(Android.Gms.Vision.Detector.Detections _Detections)
        {
            // The camera keeps producing frames while this flag is false; they are simply
            // discarded.
            if (!m_ScannerListening)
                return;

            SparseArray barcodes = _Detections.DetectedItems;

            // Frames with no barcode are ignored and scanning continues.
            if (barcodes.Size() == 0)
                return;

            // When one frame contains several barcodes, only the first is used.
            Barcode code = (Barcode)barcodes.ValueAt(0);
            // m_LastScannedValue is set here, and m_ScannedValue is set in OnBarcodeScanned; both
            // receive the same stripped text.
            m_LastScannedValue = MobileBase.BarcodeHelper.StripUnprintable(code.RawValue);

            OnBarcodeScanned(barcodes, code);

        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Android.Gms.Vision.Detector.IProcessor.Release()
        {

        }
        #endregion
        #region Android.Views.ISurfaceHolderCallback
        /// <summary>
        /// Surface Holder Changed
        /// </summary>
        /// <param name="_Holder">The holder.</param>
        /// <param name="_Format">The format.</param>
        /// <param name="_Width">The width.</param>
        /// <param name="_Height">The height.</param>

        public void SurfaceChanged(ISurfaceHolder _Holder, Android.Graphics.Format _Format, int _Width, int _Height)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
               m_CurrentSurfaceSize = new Android.Gms.Common.Images.Size(_Width, _Height);
        }

        /// <summary>
        /// Surface Holder Created.
        /// </summary>
        /// <param name="_Holder">The holder.</param>
        public void SurfaceCreated(ISurfaceHolder _Holder)
        {

            // Without the camera permission a request is made, and the camera is then started from
            // OnRequestPermissionsResult when the grant arrives with RequestCameraPermissionID.
            if (ContextCompat.CheckSelfPermission(m_Context, Android.Manifest.Permission.Camera) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(base.Activity, new string[] { Android.Manifest.Permission.Camera }, RequestCameraPermissionID);
            }
            else
            {

                try
                {

                    // Detections are accepted as soon as the camera starts.
                    m_ScannerListening = true;

                    m_CameraSource.Start(m_SurfaceView.Holder);
                }
                catch (InvalidOperationException)
                {
                }
            }

        }
        /// <summary>
        /// Surface Holder Destoryed.
        /// </summary>
        /// <param name="holder">The holder.</param>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {

            // The flag is cleared at once, but Stop is queued on the main looper and runs after
            // this callback returns.
            m_ScannerListening = false;

            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(new Java.Lang.Runnable(() =>

            {

                m_CameraSource.Stop();

            }));


        }
        #endregion Android.Views.ISurfaceHolderCallback

        #region Android.Views.Animations.Animation.IAnimationListener
        /// <summary>
        /// Called when [animation end].
        /// </summary>
        /// <param name="_Animation">The animation.</param>
        void Animation.IAnimationListener.OnAnimationEnd(Animation _Animation)
        {
            // Once the fragment is detached, Activity is null and nothing is changed.
            if (base.Activity != null)
                base.Activity.RunOnUiThread(new Action(() =>
                {

                    // The final visibility follows the fragment's IsVisible, not which animation
                    // ended: Gone while the fragment is visible, Visible otherwise.
                    if (m_View != null)
                        m_View.Visibility = base.IsVisible ? ViewStates.Gone : ViewStates.Visible;

                }));
        }

        /// <summary>
        /// Called when [animation repeat].
        /// </summary>
        /// <param name="_Animation">The animation.</param>
        void Animation.IAnimationListener.OnAnimationRepeat(Animation _Animation)
        {

        }

        /// <summary>
        /// Called when [animation start].
        /// </summary>
        /// <param name="_Animation">The animation.</param>
        void Animation.IAnimationListener.OnAnimationStart(Animation _Animation)
        {

        }
        #endregion Android.Views.Animations.Animation.IAnimationListener
        #region Android.Views.View.IOnTouchListener
        /// <summary>
        /// Called when a touch event is dispatched to a view.
        /// </summary>
        /// <param name="_View">The view the touch event has been dispatched to.</param>
        /// <param name="_MotionEvent">The MotionEvent object containing full information about the event.</param>
        /// <returns><c>true</c> if the listener has consumed the event, <c>false</c> otherwise.</returns>
        bool View.IOnTouchListener.OnTouch(View _View, MotionEvent _MotionEvent)
        {
            // The touch counts as consumed only when the gesture detector reports it handled.
            return m_GestureDetector.OnTouchEvent(_MotionEvent);
        }
        #endregion Android.Views.View.IOnTouchListener
        #region Android.Views.GestureDetector.IOnGestureListener
        /// <summary>
        /// Notified when a tap occurs with the down <see cref="Android.Views.MotionEvent" />
        /// that triggered it. This will be triggered immediately for
        /// every down event. All other events should be preceded by this.
        /// </summary>
        /// <param name="_MotionEvent">The down <see cref="Android.Views.MotionEvent" /> that triggers this event.</param>
        /// <returns><c>true</c> if stuff was done, <c>false</c> otherwise.</returns>
        bool GestureDetector.IOnGestureListener.OnDown(MotionEvent _MotionEvent)
        {
            // Returning true on the down event lets the detector receive the rest of the gesture,
            // which OnFling needs.
            return true;
        }
        /// <summary>
        /// Called on every onFling event.
        /// </summary>
        /// <param name="_MotionEvent1">The first down motion event that started the fling.</param>
        /// <param name="_MotionEvent2">The move motion event that triggered the current onFling.</param>
        /// <param name="_VelocityX">The velocity of this fling measured in pixels per second along the x axis.</param>
        /// <param name="_VelocityY">The velocity of this fling measured in pixels per second along the y axis.</param>
        /// <returns><c>true</c> if stuff was done, <c>false</c> otherwise.</returns>
        bool GestureDetector.IOnGestureListener.OnFling(MotionEvent _MotionEvent1, MotionEvent _MotionEvent2, float _VelocityX, float _VelocityY)
        {

            // Diagonal flings that move more than 250 px on both axes are rejected. For example,
            // dx 300 with dy 260 is rejected, while dx 300 with dy 100 passes.
            if (Math.Abs(_MotionEvent1.GetY() - _MotionEvent2.GetY()) > SWIPE_MAX_OFF_PATH && Math.Abs(_MotionEvent1.GetX() - _MotionEvent2.GetX()) > SWIPE_MAX_OFF_PATH)
                return false;

            // Upward, downward and right-to-left flings only slide the info text out, over 800 ms.
            // A fling counts when it moves more than 50 px at more than 100 px/s on that axis.
            Android.Views.Animations.Animation shrink = AnimationUtils.LoadAnimation(m_Context, Resource.Animation.slide_out_right);
            shrink.Duration = 800;

            // bottom to top
            if (_MotionEvent1.GetY() - _MotionEvent2.GetY() > SWIPE_MIN_DISTANCE && Math.Abs(_VelocityY) > SWIPE_THRESHOLD_VELOCITY)
            {

                // Vertical flings are checked first, so a fling that also meets the horizontal
                // thresholds animates the text instead of closing.
                m_TextViewInfo.ClearAnimation();
                m_TextViewInfo.StartAnimation(shrink);
                return true;
            }

            // top to bottom
            else if (_MotionEvent2.GetY() - _MotionEvent1.GetY() > SWIPE_MIN_DISTANCE && Math.Abs(_VelocityY) > SWIPE_THRESHOLD_VELOCITY)
            {

                m_TextViewInfo.ClearAnimation();
                m_TextViewInfo.StartAnimation(shrink);
                return true;
            }

            // right to left
            else if (_MotionEvent1.GetX() - _MotionEvent2.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(_VelocityX) > SWIPE_THRESHOLD_VELOCITY)
            {

                m_TextViewInfo.ClearAnimation();
                m_TextViewInfo.StartAnimation(shrink);
                return true;
            }

            // left to right
            else if (_MotionEvent2.GetX() - _MotionEvent1.GetX() > SWIPE_MIN_DISTANCE && Math.Abs(_VelocityX) > SWIPE_THRESHOLD_VELOCITY)
            {

                // Only a left-to-right fling closes the scanner, for example 60 px at 150 px/s.
                HideCamera();

                return true;
            }
            return false;

        }
        /// <summary>
        /// Notified of a long press event.
        /// </summary>
        /// <param name="_MotionEvent">The down <see cref="Android.Views.MotionEvent" /> that triggers this event.</param>
        void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent _MotionEvent)
        {

        }
        /// <summary>
        /// Called on a scroll event.
        /// </summary>
        /// <param name="_MotionEvent1">The first down motion event that started the scrolling.</param>
        /// <param name="_MotionEvent2">The move motion event that triggered the current onScroll.</param>
        /// <param name="_DistanceX">The distance along the X axis that has been scrolled since the last call to onScroll.</param>
        /// <param name="_DistanceY">The distance along the Y axis that has been scrolled since the last call to onScroll.</param>
        /// <returns><c>true</c> if stuff was done, <c>false</c> otherwise.</returns>
        bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent _MotionEvent1, MotionEvent _MotionEvent2, float _DistanceX, float _DistanceY)
        {
            return false;
        }
        /// <summary>
        /// Notified of a touch event that falls within the rest of the available on screen space or when the user lifts the device 
        /// when they are no longer performing the gesture.
        /// </summary>
        /// <param name="_MotionEvent">The down <see cref="Android.Views.MotionEvent" /> that triggers this event.</param>
        void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent _MotionEvent)
        {

        }
        /// <summary>
        /// Notified of a tap event.
        /// </summary>
        /// <param name="_MotionEvent">The down <see cref="Android.Views.MotionEvent" /> that triggers this event.</param>
        /// <returns><c>true</c> if stuff was done, <c>false</c> otherwise.</returns>
        bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent _MotionEvent)
        {
            return false;
        }
        #endregion Android.Views.GestureDetector.IOnGestureListener
    }

}
