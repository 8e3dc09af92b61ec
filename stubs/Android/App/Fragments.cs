// Stand-in for Android.App.Fragment / DialogFragment / FragmentManager of Mono.Android, with the fragment lifecycle shared by the AndroidX fragments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.App
{
    /// <summary>What the fragment store needs of a fragment (Android.App and AndroidX fragments alike).</summary>
    internal interface IFragment
    {
        /// <summary>
        /// One store per manager drives fragments of both Android.App and AndroidX. Commit queues a
        /// transaction's ops, which run later on the UI thread or once the activity is created, and
        /// on every activity state change each fragment is moved step by step to that state.
        /// Back-stack entries are lists of undo actions, and no instance state is kept, so every
        /// Bundle passed is null.
        /// </summary>
        FragmentState Core { get; }
        void DoAttach(Activity _Activity);
        void DoCreate();
        View DoCreateView(LayoutInflater _Inflater, ViewGroup _Container);
        void DoStart();
        void DoResume();
        void DoPause();
        void DoStop();
        void DoDestroy();
        void DoHiddenChanged(bool _Hidden);
    }

    internal sealed class FragmentState
    {
        public int ContainerId;
        public string Tag;
        public bool Added;
        public bool Hidden;
        public View View;
        public LifeState State = LifeState.Initial;
        public Activity Activity;
        public FragmentStore Store;
    }

    /// <summary>The fragments of an activity: transactions, their lifecycle following the activity's, the back stack.</summary>
    internal sealed class FragmentStore
    {
        private readonly Activity m_Activity;
        private readonly List<IFragment> m_Fragments = new List<IFragment>();
        private readonly List<List<Action>> m_Pending = new List<List<Action>>();
        private readonly List<List<Action>> m_BackStack = new List<List<Action>>();

        public FragmentStore(Activity _Activity)
        {
            m_Activity = _Activity;
            _Activity.StateChanged += OnActivityState;
        }

        public IReadOnlyList<IFragment> Fragments => m_Fragments;

        private void OnActivityState(LifeState _State)
        {
            if (_State == LifeState.Created) ExecutePending();
            foreach (var fragment in m_Fragments.ToList()) Follow(fragment);
        }

        /// <summary>
        /// No check stops a commit after the activity's state is saved, where Android throws
        /// IllegalStateException.
        /// </summary>
        public void Commit(List<Op> _Ops, bool _AddToBackStack)
        {
            m_Pending.Add(new List<Action> { () => Run(_Ops, _AddToBackStack) });
            if (m_Activity.State == LifeState.Initial) return;
            UiThread.Post(() => ExecutePending());
        }

        public bool ExecutePending()
        {
            bool any = m_Pending.Count > 0;
            while (m_Pending.Count > 0)
            {
                var next = m_Pending[0];
                m_Pending.RemoveAt(0);
                foreach (var action in next) action();
            }
            return any;
        }

        internal enum OpKind { Add, Replace, Remove, Hide, Show, Attach, Detach }

        internal sealed class Op
        {
            public OpKind Kind;
            public IFragment Fragment;
            public int ContainerId;
            public string Tag;
        }

        private void Run(List<Op> _Ops, bool _AddToBackStack)
        {
            var undo = new List<Action>();
            foreach (var op in _Ops)
            {
                var fragment = op.Fragment;
                switch (op.Kind)
                {
                    case OpKind.Add:
                        Add(fragment, op.ContainerId, op.Tag);
                        undo.Insert(0, () => Remove(fragment));
                        break;
                    case OpKind.Replace:
                        foreach (var old in m_Fragments.Where(f => f.Core.ContainerId == op.ContainerId && f != fragment).ToList())
                        {
                            Remove(old);
                            undo.Insert(0, () => Add(old, op.ContainerId, old.Core.Tag));
                        }
                        Add(fragment, op.ContainerId, op.Tag);
                        undo.Insert(0, () => Remove(fragment));
                        break;
                    // Detach is done as a full remove here, so the fragment is stopped, destroyed
                    // and dropped from the list, while Android only destroys its view and keeps
                    // the instance in the manager.
                    case OpKind.Remove:
                    case OpKind.Detach:
                        int container = fragment.Core.ContainerId;
                        Remove(fragment);
                        undo.Insert(0, () => Add(fragment, container, fragment.Core.Tag));
                        break;
                    case OpKind.Hide:
                        SetHidden(fragment, true);
                        undo.Insert(0, () => SetHidden(fragment, false));
                        break;
                    case OpKind.Show:
                        SetHidden(fragment, false);
                        undo.Insert(0, () => SetHidden(fragment, true));
                        break;
                    case OpKind.Attach:
                        if (!fragment.Core.Added) Add(fragment, fragment.Core.ContainerId, fragment.Core.Tag);
                        break;
                }
            }
            if (_AddToBackStack) m_BackStack.Add(undo);
        }

        public bool PopBackStack()
        {
            if (m_BackStack.Count == 0) return false;
            var undo = m_BackStack[m_BackStack.Count - 1];
            m_BackStack.RemoveAt(m_BackStack.Count - 1);
            foreach (var action in undo) action();
            return true;
        }

        private void SetHidden(IFragment _Fragment, bool _Hidden)
        {
            if (_Fragment.Core.Hidden == _Hidden) return;
            _Fragment.Core.Hidden = _Hidden;
            if (_Fragment.Core.View != null) _Fragment.Core.View.Visibility = _Hidden ? ViewStates.Gone : ViewStates.Visible;
            _Fragment.DoHiddenChanged(_Hidden);
        }

        public void Add(IFragment _Fragment, int _ContainerId, string _Tag)
        {
            var core = _Fragment.Core;
            if (core.Added) return;
            core.ContainerId = _ContainerId;
            core.Tag = _Tag ?? core.Tag;
            core.Added = true;
            core.Store = this;
            m_Fragments.Add(_Fragment);
            Follow(_Fragment);
        }

        /// <summary>Adds a fragment named in a layout; its view goes where the element was.</summary>
        public View AddFromLayout(IFragment _Fragment, int _Id, string _Tag, ViewGroup _Parent)
        {
            var core = _Fragment.Core;
            core.ContainerId = _Id;
            core.Tag = _Tag;
            core.Added = true;
            core.Store = this;
            m_Fragments.Add(_Fragment);
            _Fragment.DoAttach(m_Activity);
            _Fragment.DoCreate();
            core.State = LifeState.Created;
            var view = _Fragment.DoCreateView(LayoutInflater.From(m_Activity), _Parent) ?? new Android.Widget.FrameLayout(m_Activity);
            core.View = view;
            if (view.Id == -1) view.Id = _Id;
            return view;
        }

        /// <summary>
        /// A removed fragment is destroyed here even when its transaction is on the back stack,
        /// where Android only tears down its view, so popping re-creates it from attach.
        /// </summary>
        public void Remove(IFragment _Fragment)
        {
            var core = _Fragment.Core;
            if (!core.Added) return;
            core.Added = false;
            m_Fragments.Remove(_Fragment);
            if (core.State == LifeState.Resumed) { _Fragment.DoPause(); core.State = LifeState.Paused; }
            if (core.State == LifeState.Paused || core.State == LifeState.Started) { _Fragment.DoStop(); core.State = LifeState.Stopped; }
            if (core.View?.Parent is ViewGroup parent) parent.RemoveView(core.View);
            core.View = null;
            if (core.State != LifeState.Initial && core.State != LifeState.Destroyed) _Fragment.DoDestroy();
            core.State = LifeState.Destroyed;
        }

        /// <summary>Brings the fragment to the activity's state (created, view made and placed, started, resumed...).</summary>
        private void Follow(IFragment _Fragment)
        {
            var core = _Fragment.Core;
            var target = m_Activity.State;
            if (!core.Added) return;
            if (target == LifeState.Initial) return;
            if (target == LifeState.Destroyed) { Remove(_Fragment); return; }
            if (core.State == LifeState.Initial || core.State == LifeState.Destroyed)
            {
                _Fragment.DoAttach(m_Activity);
                _Fragment.DoCreate();
                core.State = LifeState.Created;
                var container = core.ContainerId == 0 ? null : m_Activity.FindViewById(core.ContainerId) as ViewGroup;
                var view = _Fragment.DoCreateView(LayoutInflater.From(m_Activity), container);
                core.View = view;
                if (view != null)
                {
                    if (core.Hidden) view.Visibility = ViewStates.Gone;
                    if (container != null && view.Parent == null) container.AddView(view);
                }
            }
            bool wantStarted = target == LifeState.Started || target == LifeState.Resumed || target == LifeState.Paused;
            bool wantResumed = target == LifeState.Resumed;
            if (wantStarted && (core.State == LifeState.Created || core.State == LifeState.Stopped)) { _Fragment.DoStart(); core.State = LifeState.Started; }
            if (wantResumed && core.State == LifeState.Started) { _Fragment.DoResume(); core.State = LifeState.Resumed; }
            if (!wantResumed && core.State == LifeState.Resumed) { _Fragment.DoPause(); core.State = LifeState.Paused; }
            if (target == LifeState.Stopped && (core.State == LifeState.Paused || core.State == LifeState.Started)) { _Fragment.DoStop(); core.State = LifeState.Stopped; }
        }

        /// <summary>A &lt;fragment android:name="..."/&gt; element of a layout: the fragment is made, added and its view returned.</summary>
        internal static View InflateFragment(Context _Context, XmlAttributeSet _Attributes, ViewGroup _Parent)
        {
            var name = _Attributes.Android("name") ?? _Attributes.GetAttributeValue(null, "class");
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(IFragment).IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("No fragment class " + name);
            var activity = _Context as Activity ?? throw new InvalidOperationException("A layout with a fragment needs an activity");
            var fragment = (IFragment)Activator.CreateInstance(type);
            var store = fragment is Fragment ? activity.FragmentManager.Store : ((AndroidX.Fragment.App.FragmentActivity)activity).SupportFragmentManager.Store;
            var id = _Attributes.Android("id");
            return store.AddFromLayout(fragment, id == null ? 0 : Android.Content.Res.ResourceNames.Resolve(id), _Attributes.Android("tag"), _Parent);
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentStore Store;
        internal FragmentManager(Activity _Activity) { Store = new FragmentStore(_Activity); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Store);
        public IList<Fragment> Fragments => Store.Fragments.OfType<Fragment>().ToList();
        /// <summary>
        /// Pending transactions are not run first here, whereas Android's PopBackStackImmediate
        /// executes them before popping.
        /// </summary>
        public bool PopBackStackImmediate() => Store.PopBackStack();
    }

    /// <summary>
    /// Of Android's transaction methods, only Add with a tag and Replace are offered here.
    /// </summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentStore m_Store;
        private readonly List<FragmentStore.Op> m_Ops = new List<FragmentStore.Op>();
        private bool m_BackStack;
        internal FragmentTransaction(FragmentStore _Store) { m_Store = _Store; }
        private FragmentTransaction Op(FragmentStore.OpKind _Kind, Fragment _Fragment, int _Container = 0, string _Tag = null)
        {
            m_Ops.Add(new FragmentStore.Op { Kind = _Kind, Fragment = _Fragment, ContainerId = _Container, Tag = _Tag });
            return this;
        }
        public FragmentTransaction Add(Fragment _Fragment, string _Tag) => Op(FragmentStore.OpKind.Add, _Fragment, 0, _Tag);
        public FragmentTransaction Replace(int _ContainerId, Fragment _Fragment) => Op(FragmentStore.OpKind.Replace, _Fragment, _ContainerId);
        /// <summary>
        /// The name is ignored, so entries can only be popped in order.
        /// </summary>
        public FragmentTransaction AddToBackStack(string _Name) { m_BackStack = true; return this; }
        /// <summary>
        /// This always returns 0, while Android returns the back-stack entry id, or a negative
        /// number when AddToBackStack was not called.
        /// </summary>
        public int Commit() { m_Store.Commit(m_Ops, m_BackStack); return 0; }
    }

    public class Fragment : Java.Lang.Object, IFragment
    {
        private readonly FragmentState m_Core = new FragmentState();
        FragmentState IFragment.Core => m_Core;
        public Fragment() { }

        public Activity Activity => m_Core.Activity;
        public FragmentManager FragmentManager => m_Core.Activity?.FragmentManager;
        public bool IsAdded => m_Core.Added;
        public bool IsVisible => m_Core.Added && !m_Core.Hidden && m_Core.View != null && m_Core.View.IsShown;

        public virtual void OnAttach(Context _Context) { }
        public virtual void OnAttach(Activity _Activity) { }
        public virtual void OnCreate(Bundle _SavedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState) => null;
        public virtual void OnViewCreated(View _View, Bundle _SavedInstanceState) { }
        public virtual void OnActivityCreated(Bundle _SavedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool _Hidden) { }
        public virtual void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Permission[] _GrantResults) { }

        /// <summary>
        /// Both OnAttach overloads are called directly, so OnAttach(Activity) runs even when an
        /// override of OnAttach(Context) skips base, unlike Android.
        /// </summary>
        void IFragment.DoAttach(Activity _Activity) { m_Core.Activity = _Activity; OnAttach((Context)_Activity); OnAttach(_Activity); }
        void IFragment.DoCreate() => OnCreate(null);
        View IFragment.DoCreateView(LayoutInflater _Inflater, ViewGroup _Container)
        {
            var view = CreateView(_Inflater, _Container);
            m_Core.View = view;
            if (view != null) OnViewCreated(view, null);
            OnActivityCreated(null);
            return view;
        }
        internal virtual View CreateView(LayoutInflater _Inflater, ViewGroup _Container) => OnCreateView(_Inflater, _Container, null);
        void IFragment.DoStart() => PerformStart();
        internal virtual void PerformStart() => OnStart();
        void IFragment.DoResume() => OnResume();
        void IFragment.DoPause() => OnPause();
        void IFragment.DoStop() => PerformStop();
        internal virtual void PerformStop() => OnStop();
        void IFragment.DoDestroy() { if (m_Core.View != null) OnDestroyView(); OnDestroy(); OnDetach(); }
        void IFragment.DoHiddenChanged(bool _Hidden) => OnHiddenChanged(_Hidden);
    }

    /// <summary>A fragment shown as a dialog: Show adds it, its dialog (OnCreateDialog, with OnCreateView as content) is shown on start.</summary>
    public class DialogFragment : Fragment
    {
        private Dialog m_Dialog;
        public DialogFragment() { }
        public bool Cancelable { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle _SavedInstanceState) => new Dialog(Activity);
        public virtual void OnDismiss(IDialogInterface _Dialog) { }
        public virtual void OnCancel(IDialogInterface _Dialog) { }

        public void Show(FragmentManager _Manager, string _Tag) => _Manager.BeginTransaction().Add(this, _Tag).Commit();

        internal override View CreateView(LayoutInflater _Inflater, ViewGroup _Container)
        {
            m_Dialog = OnCreateDialog(null);
            var view = OnCreateView(_Inflater, null, null);
            if (view != null) m_Dialog.SetContentView(view);
            m_Dialog.SetCancelable(Cancelable);
            // Dismissing removes the fragment from the store at once, not through a committed
            // transaction as in Android.
            m_Dialog.DismissEvent += (s, e) => { OnDismiss(m_Dialog); FragmentManager?.Store.Remove(this); };
            m_Dialog.CancelEvent += (s, e) => OnCancel(m_Dialog);
            return view;
        }

        internal override void PerformStart() { base.PerformStart(); m_Dialog?.Show(); }
        internal override void PerformStop() { m_Dialog?.Hide(); base.PerformStop(); }
    }
}
