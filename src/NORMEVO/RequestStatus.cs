/*
 * The three states a request can hold: None, OK or Error.
 */
namespace NORMEVO
{
    public enum RequestStatus
    {
        None,
        OK,
        Error
    }
}
