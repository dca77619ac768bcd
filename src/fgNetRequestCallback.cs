namespace velralix
{
    //! End of an fgNetRequest: its state, the body read (null when none) and the caller's object
    public delegate void fgNetRequestCallback(ENetState state, string data, object user);
}
