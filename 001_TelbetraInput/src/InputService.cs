using Telbetra.Input.Switch;

namespace Telbetra.Input
{
    /// <summary>
    /// Entry point for gaze and switch input. Gaze and Switch are made on first use, so they work
    /// before this component's own Awake; the gaze devices come from the IGazeDeviceHost on the
    /// same GameObject.
    /// </summary>
    public class InputService : Singleton<InputService>
    {
        private GazeService _gaze;
        private SwitchService _switch;

        public GazeService Gaze
        {
            get { return _gaze ?? (_gaze = new GazeService(GetComponent<IGazeDeviceHost>())); }
        }

        public SwitchService Switch
        {
            get { return _switch ?? (_switch = new SwitchService()); }
        }

        private void Update()
        {
            Gaze.Update();
            Switch.Update();
        }
    }
}
