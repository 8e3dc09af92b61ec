// Stand-in for the framework resource ids of Mono.Android (Android.Resource) and the manifest permission names.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Animator { public const int FadeIn = 17498112; public const int FadeOut = 17498113; }
        public sealed class Attribute { public const int StateEnabled = 16842910; }
        public sealed class Color { public const int Transparent = 17170445; }
        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int List = 16908298;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
        }
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
        }
    }

    public sealed partial class Manifest
    {
        public sealed class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
