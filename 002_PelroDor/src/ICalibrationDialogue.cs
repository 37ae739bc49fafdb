/*
 * Shows a calibration dialogue, given a timer value as a float.
 */
namespace PelroDor
{
    public interface ICalibrationDialogue
    {
        void Show(float timer);
    }
}
