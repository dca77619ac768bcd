namespace velralix
{
    //! The game's text for a text id
    public delegate string TranslatedTextFromId(string id);
}
