/*
 * Declares the contract a view holder implements to display one presentation field at a given list
 * position.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BRARENEX.MobileBase.Model;
using BRARENEX.MobileBase.PresentationFields;

namespace BRARENEX.AndroidBase {
    public interface IPresentationFieldViewHolder {

        void BindField(FoundationPresentationField _Field, int _Position);

    }

}
