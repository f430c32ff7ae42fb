/*
 * Inflates the panic alarm button layout and hands the view to the owning PanicAlarmActivity's
 * InitPanicUI to wire it up. The parent comes from the constructor or, when Android recreates the
 * fragment through the parameterless constructor, from Activity. With neither, the view is
 * returned uninitialised.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Media;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class PanicAlarmButtonFragment : Android.Support.V4.App.Fragment
    {
        private PanicAlarmActivity _parent;

        public PanicAlarmButtonFragment()
        {
        }

        public PanicAlarmButtonFragment(PanicAlarmActivity parent)
        {
            _parent = parent;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_panicalarm_button, container, false);

            if (_parent == null)
                _parent = Activity as PanicAlarmActivity;

            if (_parent != null)
                _parent.InitPanicUI(view);

            return view;
        }
    }
}
