namespace velralix
{
    //! Plays an interface sound: "ui_move", "ui_valid" or "ui_cancel"
    public delegate void PlaySound(string sound_name);
}
