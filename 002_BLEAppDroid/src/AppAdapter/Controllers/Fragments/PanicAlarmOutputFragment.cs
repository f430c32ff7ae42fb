/*
 * Inflates the panic alarm output layout and hands the view to the owning PanicAlarmActivity's
 * InitOutputUI to wire it up. The parent comes from the constructor or, when Android recreates the
 * fragment through the parameterless constructor, from Activity. With neither, the view is
 * returned uninitialised.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using LORVEVIK.Embedded.Messaging.S1000;
using Android.Support.V4.App;

namespace BLEApp.Droid.AppAdapter.Controllers.Fragments
{
    public class PanicAlarmOutputFragment : Android.Support.V4.App.Fragment
    {
        private PanicAlarmActivity _parent;

        public PanicAlarmOutputFragment()
        {
        }

        public PanicAlarmOutputFragment(PanicAlarmActivity parent)
        {
            _parent = parent;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_panicalarm_output, container, false);

            if (_parent == null)
                _parent = Activity as PanicAlarmActivity;

            if (_parent != null)
                _parent.InitOutputUI(view);

            return view;
        }
    }
}
