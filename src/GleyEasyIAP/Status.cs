/*
 * Two-state outcome; Success is 0, so an unset Status reads as Success.
 */
namespace GleyEasyIAP
{
    public enum Status
    {
        Success,
        Fail
    }
}
