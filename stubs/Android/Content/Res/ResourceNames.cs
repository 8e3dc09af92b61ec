// Stand-in for the phone's resource table: maps the app's Resource ids to names and reads Resources/ (values, layout, menu, xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    /// <summary>Ids and names of the app's resources, and the files of its Resources folder.</summary>
    public static class ResourceNames
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        public static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        private static readonly object s_Lock = new object();
        private static Type s_Loaded;
        private static Dictionary<int, (string Kind, string Name)> s_ById;
        private static Dictionary<string, int> s_ByName;
        private static Dictionary<string, int> s_Dynamic = new Dictionary<string, int>();
        private static int s_NextDynamic = 0x7e000001;
        private static Dictionary<string, Dictionary<string, string>> s_Values;

        /// <summary>Folder holding layout/, menu/, values/, xml/ (default: Resources next to the app).</summary>
        public static string Directory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static void Load()
        {
            var app = Android.Runtime.ResourceIdManager.ApplicationResource;
            if (s_ById != null && s_Loaded == app) return;
            s_Loaded = app;
            s_ById = new Dictionary<int, (string, string)>();
            s_ByName = new Dictionary<string, int>();
            if (app != null)
            {
                foreach (var nested in app.GetNestedTypes())
                {
                    var kind = KindOf(nested.Name);
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int)) continue;
                        int id = (int)field.GetValue(null);
                        s_ById.TryAdd(id, (kind, field.Name));
                        s_ByName[kind + "/" + field.Name] = id;
                    }
                }
            }
            foreach (var pair in Framework)
            {
                s_ById.TryAdd(pair.Value, ("android:" + pair.Key.Split('/')[0], pair.Key.Split('/')[1]));
            }
        }

        private static readonly Dictionary<string, int> Framework = new Dictionary<string, int>
        {
            ["id/content"] = Android.Resource.Id.Content, ["id/home"] = Android.Resource.Id.Home,
            ["id/text1"] = Android.Resource.Id.Text1, ["id/text2"] = Android.Resource.Id.Text2, ["id/list"] = Android.Resource.Id.List,
            ["layout/simple_list_item_1"] = Android.Resource.Layout.SimpleListItem1,
            ["layout/simple_spinner_item"] = Android.Resource.Layout.SimpleSpinnerItem,
            ["layout/simple_spinner_dropdown_item"] = Android.Resource.Layout.SimpleSpinnerDropDownItem,
            ["layout/simple_dropdown_item_1line"] = Android.Resource.Layout.SimpleDropDownItem1Line,
        };

        /// <summary>Resource folder/kind for a nested class of Resource (Id -> id, Dimension -> dimen, Animation -> anim...).</summary>
        private static string KindOf(string _Nested)
        {
            switch (_Nested)
            {
                case "Dimension": return "dimen";
                case "Animation": return "anim";
                case "Attribute": return "attr";
                case "Boolean": return "bool";
                case "Integer": return "integer";
                default: return _Nested.ToLowerInvariant();
            }
        }

        /// <summary>"kind/name" of an id (e.g. "id/button_back"), or null.</summary>
        public static string NameOf(int _Id)
        {
            lock (s_Lock)
            {
                Load();
                if (s_ById.TryGetValue(_Id, out var entry)) return entry.Kind + "/" + entry.Name;
                foreach (var pair in s_Dynamic) if (pair.Value == _Id) return pair.Key;
                return null;
            }
        }

        /// <summary>The name part of an id, e.g. "button_back".</summary>
        public static string ShortName(int _Id)
        {
            var name = NameOf(_Id);
            return name?.Substring(name.IndexOf('/') + 1);
        }

        /// <summary>The id of kind/name; a fresh id when the app's Resource does not name it.</summary>
        public static int IdOf(string _Kind, string _Name)
        {
            lock (s_Lock)
            {
                Load();
                if (s_ByName.TryGetValue(_Kind + "/" + _Name, out int id)) return id;
                var key = _Kind + "/" + _Name;
                if (!s_Dynamic.TryGetValue(key, out id)) { id = s_NextDynamic++; s_Dynamic[key] = id; }
                return id;
            }
        }

        /// <summary>Whether the app's Resource names kind/name.</summary>
        public static bool Has(string _Kind, string _Name)
        {
            lock (s_Lock) { Load(); return s_ByName.ContainsKey(_Kind + "/" + _Name); }
        }

        /// <summary>Resolves "@+id/x", "@id/x", "@android:id/x", "@string/x"... to an id; 0 when not a reference.</summary>
        public static int Resolve(string _Reference)
        {
            if (string.IsNullOrEmpty(_Reference) || _Reference[0] != '@') return 0;
            var text = _Reference.Substring(1).TrimStart('+');
            bool framework = text.StartsWith("android:", StringComparison.Ordinal);
            if (framework) text = text.Substring(8);
            int slash = text.IndexOf('/');
            if (slash < 0) return 0;
            string kind = text.Substring(0, slash), name = text.Substring(slash + 1);
            if (framework && Framework.TryGetValue(kind + "/" + name, out int fid)) return fid;
            return IdOf(framework ? "android:" + kind : kind, name);
        }

        /// <summary>Path of a resource file such as layout/main.xml for the id; null when the id is not the app's.</summary>
        public static string FileOf(int _Id, string _Kind)
        {
            var name = NameOf(_Id);
            if (name == null || !name.StartsWith(_Kind + "/", StringComparison.Ordinal)) return null;
            return Path.Combine(Directory, _Kind, name.Substring(_Kind.Length + 1) + ".xml");
        }

        /// <summary>Loads the XML file of a resource (layout, menu, xml); throws as Android does when it does not exist.</summary>
        public static XElement LoadXml(int _Id, string _Kind)
        {
            var path = FileOf(_Id, _Kind);
            if (path == null || !File.Exists(path))
            {
                throw new Resources.NotFoundException($"Resource ID #0x{_Id:x} ({NameOf(_Id) ?? "unknown"}) has no file {path ?? _Kind}");
            }
            return XDocument.Load(path).Root;
        }

        /// <summary>A value of values/*.xml: kind is string, color, dimen, integer, bool, string-array...</summary>
        public static string Value(string _Kind, string _Name)
        {
            lock (s_Lock)
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, Dictionary<string, string>>();
                    var folder = Path.Combine(Directory, "values");
                    if (System.IO.Directory.Exists(folder))
                    {
                        foreach (var file in System.IO.Directory.GetFiles(folder, "*.xml"))
                        {
                            foreach (var element in XDocument.Load(file).Root.Elements())
                            {
                                var kind = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                                var name = (string)element.Attribute("name");
                                if (kind == null || name == null) continue;
                                if (!s_Values.TryGetValue(kind, out var map)) s_Values[kind] = map = new Dictionary<string, string>();
                                map[name] = kind.EndsWith("array", StringComparison.Ordinal)
                                    ? string.Join("\u0001", System.Linq.Enumerable.Select(element.Elements("item"), i => Unescape(i.Value)))
                                    : Unescape(element.Value);
                            }
                        }
                    }
                }
                return s_Values.TryGetValue(_Kind, out var values) && values.TryGetValue(_Name, out var value) ? value : null;
            }
        }

        private static string Unescape(string _Text) => _Text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        /// <summary>Text of android:text and the like: @string/x looked up in values, literal text as is.</summary>
        public static string Text(string _Value)
        {
            if (_Value == null) return null;
            if (_Value.StartsWith("@string/", StringComparison.Ordinal)) return Value("string", _Value.Substring(8)) ?? string.Empty;
            if (_Value.StartsWith("@android:string/", StringComparison.Ordinal)) return _Value.Substring(16);
            return _Value.Replace("\\n", "\n");
        }

        /// <summary>String resource by id.</summary>
        public static string String(int _Id)
        {
            var name = NameOf(_Id);
            if (name == null || !name.StartsWith("string/", StringComparison.Ordinal))
            {
                throw new Resources.NotFoundException($"String resource ID #0x{_Id:x}");
            }
            return Value("string", name.Substring(7)) ?? throw new Resources.NotFoundException($"String resource {name} is not in values");
        }

        /// <summary>Parses a color value (#rgb, #argb, #rrggbb, #aarrggbb or @color/x).</summary>
        public static int Color(string _Value)
        {
            if (string.IsNullOrEmpty(_Value)) return 0;
            if (_Value.StartsWith("@color/", StringComparison.Ordinal)) return Color(Value("color", _Value.Substring(7)));
            if (_Value.StartsWith("@android:color/", StringComparison.Ordinal)) return _Value.EndsWith("white") ? unchecked((int)0xffffffff) : unchecked((int)0xff000000);
            var hex = _Value.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                var expanded = "";
                foreach (var c in hex) expanded += new string(c, 2);
                hex = expanded;
            }
            if (hex.Length == 6) hex = "ff" + hex;
            return uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb) ? unchecked((int)argb) : 0;
        }

        /// <summary>Parses a dimension (16dp, 12sp, 4px or @dimen/x) in pixels of a density-1 screen.</summary>
        public static float Dimension(string _Value)
        {
            if (string.IsNullOrEmpty(_Value)) return 0;
            if (_Value.StartsWith("@dimen/", StringComparison.Ordinal)) return Dimension(Value("dimen", _Value.Substring(7)));
            var number = _Value.TrimEnd('d', 'p', 's', 'x', 'i', 'm', 't');
            return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : 0;
        }

        /// <summary>Forgets what was read (after Directory changed).</summary>
        public static void Reset()
        {
            lock (s_Lock) { s_Values = null; s_ById = null; }
        }
    }
}
