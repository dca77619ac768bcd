namespace velralix
{
    //! Gets the button found under the pointer and returns the one to focus, or null
    public delegate fgMenuButton fgMenuDialogFocusCbk(fgMenuDialog dialog, fgMenuButton button);
}
