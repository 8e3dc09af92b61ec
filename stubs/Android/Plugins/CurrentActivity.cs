// Stand-in for Plugin.CurrentActivity and Plugin.Permissions: the activity on top of the phone's back stack; permissions are granted.
using Android.App;
using Android.Content.PM;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    internal sealed class CurrentActivityImplementation : ICurrentActivity
    {
        private Activity m_Activity;

        /// <summary>The activity set last, else the activity on top of the back stack.</summary>
        public Activity Activity
        {
            get => m_Activity ?? Screen.Current;
            set => m_Activity = value;
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>Permissions are granted on this phone; nothing waits for an answer.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
