// Stand-in for Android.Content.Res of Mono.Android (Resources read from the app's Resources folder, ColorStateList, Configuration).
using System;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources App { get; } = new Resources();
        public static Resources System => App;

        public class NotFoundException : Exception
        {
            public NotFoundException(string _Message) : base(_Message) { }
        }

        public class Theme : Java.Lang.Object { }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int _Id) => ResourceNames.String(_Id);
        /// <summary>
        /// An id that names no color gives black here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public Android.Graphics.Color GetColor(int _Id) => new Android.Graphics.Color(ResourceNames.Color(ResourceNames.Value("color", ResourceNames.ShortName(_Id) ?? "") ?? "#000000"));
        public Android.Graphics.Color GetColor(int _Id, Theme _Theme) => GetColor(_Id);
        public float GetDimension(int _Id) => ResourceNames.Dimension(ResourceNames.Value("dimen", ResourceNames.ShortName(_Id) ?? ""));
        public Drawable GetDrawable(int _Id) => new Drawable { ResourceId = _Id };
        public Drawable GetDrawable(int _Id, Theme _Theme) => GetDrawable(_Id);

        /// <summary>Id of a resource by name and type (e.g. ("ic_error", "drawable", package)); 0 when the app has none.</summary>
        public int GetIdentifier(string _Name, string _DefType, string _DefPackage)
        {
            var text = _Name ?? string.Empty;
            int slash = text.IndexOf('/');
            string kind = slash > 0 ? text.Substring(0, slash).Split(':')[^1] : _DefType;
            string name = slash > 0 ? text.Substring(slash + 1) : text;
            return ResourceNames.Has(kind, name) ? ResourceNames.IdOf(kind, name) : 0;
        }
    }

    public class Configuration : Java.Lang.Object { }

    public class ColorStateList : Java.Lang.Object
    {
        /// <summary>
        /// The states and colors are dropped in this stub; Android's ColorStateList keeps them and
        /// picks a color by view state.
        /// </summary>
        public ColorStateList(int[][] _States, int[] _Colors) { }
    }
}
