/*
 * Returns a drawable or colour resource, choosing the theme-aware Resources overload when the
 * running platform level supports it and the obsolete overload otherwise, so callers need no
 * version checks of their own.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace PelleRel.AndroidApp.Helpers
{
    public static class ResourceHelper
    {
        public static Drawable GetDrawable(Context _Context, int _Resource)
        {
            Drawable drawable;

            // GetDrawable takes a Theme parameter from level 21; below that the theme is not
            // applied to the drawable.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                drawable = _Context.Resources.GetDrawable(_Resource, _Context.Theme);
            }
            else
            {
                #pragma warning disable CS0618 // Type or member is obsolete
                drawable = _Context.Resources.GetDrawable(_Resource);
                #pragma warning restore CS0618 // Type or member is obsolete
            }

            return drawable;
        }

        public static Color GetColor(Context _Context, int _Resource)
        {
            Color color;

            // Colour uses its own threshold of 23 because the themed GetColor overload needs that
            // level, so on 21 or 22 this still falls back to the obsolete call.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                color = _Context.Resources.GetColor(_Resource, _Context.Theme);
            }
            else
            {
                #pragma warning disable CS0618 // Type or member is obsolete
                color = _Context.Resources.GetColor(_Resource);
                #pragma warning restore CS0618 // Type or member is obsolete
            }

            return color;
        }
    }
}
