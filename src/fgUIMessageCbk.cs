namespace velralix
{
    //! Receives a dialog's message; false when the game did not handle it
    public delegate bool fgUIMessageCbk(fgMenuDialog dialog, string message);
}
