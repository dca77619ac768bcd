namespace velralix
{
    //! Background effect behind an open dialog
    public enum EBGFX
    {
        NONE,
        BLOOM,
    }
}
