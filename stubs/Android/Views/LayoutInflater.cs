// Stand-in for Android.Views.LayoutInflater: builds one stand-in view per element of Resources/layout/<name>.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, Type> s_Types;
        private static int s_AssemblyCount;

        public LayoutInflater(Context _Context) { Context = _Context; }
        public Context Context { get; }

        public static LayoutInflater From(Context _Context) => new LayoutInflater(_Context);
        public static LayoutInflater FromContext(Context _Context) => new LayoutInflater(_Context);

        public View Inflate(int _Resource, ViewGroup _Root) => Inflate(_Resource, _Root, _Root != null);

        /// <summary>Builds the views of the layout; attached to the root when asked (then the root is returned).</summary>
        public View Inflate(int _Resource, ViewGroup _Root, bool _AttachToRoot)
        {
            var builtIn = BuiltIn(_Resource);
            if (builtIn != null)
            {
                if (_Root != null && _AttachToRoot) { _Root.AddView(builtIn); return _Root; }
                return builtIn;
            }
            var root = ResourceNames.LoadXml(_Resource, "layout");
            if (root.Name.LocalName == "merge")
            {
                // Only a null root is refused here; Android also refuses merge when attachToRoot
                // is false, and throws InflateException rather than InvalidOperationException.
                if (_Root == null) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(root, _Root);
                return _Root;
            }
            var view = Create(root, _Root);
            if (_Root != null && _AttachToRoot) { _Root.AddView(view); return _Root; }
            return view;
        }

        /// <summary>The framework's simple item layouts (one TextView with id text1).</summary>
        private View BuiltIn(int _Resource)
        {
            switch (_Resource)
            {
                case Android.Resource.Layout.SimpleListItem1:
                case Android.Resource.Layout.SimpleSpinnerItem:
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                case Android.Resource.Layout.SimpleDropDownItem1Line:
                    return new Android.Widget.TextView(Context) { Id = Android.Resource.Id.Text1 };
                default:
                    return null;
            }
        }

        private void AddChildren(XElement _Element, ViewGroup _Parent)
        {
            foreach (var child in _Element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    // requestFocus is skipped here, where Android gives the enclosing view focus.
                    case "requestFocus":
                        break;
                    case "include":
                        Include(child, _Parent);
                        break;
                    default:
                        var view = Create(child, _Parent);
                        if (view != null) _Parent.AddView(view);
                        break;
                }
            }
        }

        private void Include(XElement _Element, ViewGroup _Parent)
        {
            var layout = (string)_Element.Attribute("layout");
            int id = ResourceNames.Resolve(layout);
            var included = ResourceNames.LoadXml(id, "layout");
            if (included.Name.LocalName == "merge") { AddChildren(included, _Parent); return; }
            var view = Create(included, _Parent);
            // Only android:id and android:visibility of the include tag override the included
            // view; Android also applies the include's layout_ attributes.
            var overrides = new XmlAttributeSet(_Element);
            if (overrides.Android("id") != null) view.Id = ResourceNames.Resolve(overrides.Android("id"));
            if (overrides.Android("visibility") == "gone") view.Visibility = ViewStates.Gone;
            if (overrides.Android("visibility") == "invisible") view.Visibility = ViewStates.Invisible;
            _Parent.AddView(view);
        }

        private View Create(XElement _Element, ViewGroup _Parent)
        {
            var attributes = new XmlAttributeSet(_Element);
            var name = _Element.Name.LocalName;
            if (name == "fragment" || name == "androidx.fragment.app.FragmentContainerView" && attributes.Android("name") != null)
            {
                return Android.App.FragmentStore.InflateFragment(Context, attributes, _Parent);
            }
            if (name == "view") name = (string)_Element.Attribute("class") ?? "View";
            // An unknown class name falls back to FrameLayout or View here; Android fails
            // inflation with an exception.
            var type = Resolve(name) ?? (_Element.HasElements ? typeof(Android.Widget.FrameLayout) : typeof(View));
            var view = Instantiate(type, attributes);
            view.LayoutParameters = LayoutParamsFor(_Parent, attributes);
            view.ApplyLayoutAttributes(attributes);
            if (view is ViewGroup group) AddChildren(_Element, group);
            view.OnFinishInflate();
            return view;
        }

        private View Instantiate(Type _Type, XmlAttributeSet _Attributes)
        {
            var withAttributes = _Type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttributes != null) return (View)withAttributes.Invoke(new object[] { Context, _Attributes });
            var plain = _Type.GetConstructor(new[] { typeof(Context) });
            if (plain != null) return (View)plain.Invoke(new object[] { Context });
            throw new InvalidOperationException("No view constructor on " + _Type.FullName);
        }

        private static ViewGroup.LayoutParams LayoutParamsFor(ViewGroup _Parent, XmlAttributeSet _Attributes)
        {
            int width = Size(_Attributes.Android("layout_width")), height = Size(_Attributes.Android("layout_height"));
            var result = _Parent != null ? _Parent.GenerateLayoutParams(width, height) : new ViewGroup.MarginLayoutParams(width, height);
            if (result is ViewGroup.MarginLayoutParams margins)
            {
                int all = (int)ResourceNames.Dimension(_Attributes.Android("layout_margin"));
                margins.SetMargins(
                    Margin(_Attributes, "layout_marginLeft", "layout_marginStart", all), Margin(_Attributes, "layout_marginTop", null, all),
                    Margin(_Attributes, "layout_marginRight", "layout_marginEnd", all), Margin(_Attributes, "layout_marginBottom", null, all));
            }
            if (result is Android.Widget.LinearLayout.LayoutParams linear && float.TryParse(_Attributes.Android("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float weight))
            {
                linear.Weight = weight;
            }
            return result;
        }

        private static int Margin(XmlAttributeSet _Attributes, string _Name, string _Other, int _All)
        {
            var value = _Attributes.Android(_Name) ?? (_Other == null ? null : _Attributes.Android(_Other));
            return value == null ? _All : (int)ResourceNames.Dimension(value);
        }

        private static int Size(string _Value)
        {
            switch (_Value)
            {
                case null: return ViewGroup.LayoutParams.WrapContent;
                case "match_parent": case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
                case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                default: return (int)ResourceNames.Dimension(_Value);
            }
        }

        /// <summary>The view class of an element name: a short name (TextView) or a full one (androidx.recyclerview.widget.RecyclerView).</summary>
        public static Type Resolve(string _Name)
        {
            lock (s_Lock)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (s_Types == null || assemblies.Length != s_AssemblyCount)
                {
                    s_AssemblyCount = assemblies.Length;
                    s_Types = new Dictionary<string, Type>();
                    foreach (var assembly in assemblies)
                    {
                        if (assembly.IsDynamic) continue;
                        Type[] types;
                        try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var type in types)
                        {
                            if (type.FullName != null && typeof(View).IsAssignableFrom(type) && !type.IsAbstract)
                            {
                                s_Types[type.FullName.Replace('+', '.').ToLowerInvariant()] = type;
                            }
                        }
                    }
                }
                var key = _Name.ToLowerInvariant();
                if (key.StartsWith("com.google.", StringComparison.Ordinal)) key = key.Substring(4);
                if (key.Contains('.')) return s_Types.TryGetValue(key, out var full) ? full : null;
                foreach (var prefix in new[] { "android.widget.", "android.views.", "android.webkit." })
                {
                    if (s_Types.TryGetValue(prefix + key, out var shortType)) return shortType;
                }
                return null;
            }
        }
    }

    public partial class View
    {
        /// <summary>Called when the view and its children have been inflated.</summary>
        protected internal virtual void OnFinishInflate() { }
    }
}
