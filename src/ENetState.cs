/*
 * States of a networked value: none, awaiting an answer, success, or three errors.
 */
namespace velralix
{
    public enum ENetState
    {
        NONE,
        WAITING_ANSWER,
        SUCCESS,
        ERROR_NOT_CONNECTED,
        ERROR_NO_VALUE,
        ERROR_SERVER_ERROR,
    }
}
