/*
 * Builds one menu dialog in code when content loads and opens it with _OnMessage as its handler.
 * The fonts, sound and translation hooks go on the shared interface first. When "confirm" arrives,
 * the typed name becomes the "name" variable and the texts are generated again; "quit" ends the
 * game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Shows one menu dialog built in code: type a name, confirm it into the title, hover and
    /// click the items, open a link or quit.
    /// </summary>
    public class ExampleGame : fgGame
    {
        private fgMenuDialog _dialog;
        private fgTextInput _name_input;

        public ExampleGame()
        {
            // The system pointer is shown, since the buttons and the hover item are clicked with
            // the mouse.
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            fgInterface ui = fgInterface.Get;
            SpriteFont font = Content.Load<SpriteFont>("font/DebugFont");
            ui.FontSmall = font;
            ui.FontMedium = font;
            ui.FontLarge = font;
            ui.PlaySound = sound_name => fgLogger.Log("sound " + sound_name);
            // Only the id "site" is translated; fgGame.GetString passes every other id through
            // unchanged, so an item's Id is its own text, e.g. "Quit" stays "Quit".
            ui.TranslatedTextFromId = id => id == "site" ? "https://example.com" : id;

            _dialog = new fgMenuDialog("example");
            _name_input = new fgTextInput("name_input", new Vector2(640, 300));
            fgMenuText hover = new fgMenuText("Hover and click me", new Vector2(640, 560), TextAlignment.Center);
            hover.Interaction = new fgMenuInteraction(hover, fgMenuInteraction.EAnimType.Horizontal, 6, true, Color.Orange, "hover");
            // Its Id goes through GetString unchanged, then fgMenuText.GenerateText replaces
            // {name} with the dialog's variable, giving "Hello, stranger!" at start.
            _dialog.Items.Add(new fgMenuText("Hello, {name}!", new Vector2(640, 200), TextAlignment.Center));
            _dialog.Items.Add(_name_input);
            _dialog.Items.Add(new fgMenuButton("Confirm", new Vector2(640, 380), TextAlignment.Center) { MessageConfirm = "confirm" });
            _dialog.Items.Add(new fgMenuX360Button("A", new Vector2(580, 372)));
            _dialog.Items.Add(new fgMenuButton("Visit the site", new Vector2(640, 440), TextAlignment.Center) { MessageConfirm = "url:site" });
            _dialog.Items.Add(new fgMenuButton("Quit", new Vector2(640, 500), TextAlignment.Center) { MessageConfirm = "quit" });
            _dialog.Items.Add(hover);
            _dialog.SetVariable("name", "stranger");
            _dialog.LoadContent();

            _dialog.Open(_OnMessage);
            _name_input.SetText("type your name", true);
        }

        //! Logs every message; true for those the game handles
        private bool _OnMessage(fgMenuDialog dialog, string message)
        {
            fgLogger.Log("message " + message);
            switch (message)
            {
                case "confirm":
                    dialog.SetVariable("name", _name_input.GetStringBuilder().ToString());
                    // Items keep the text made when they were generated, not at draw time, so
                    // without this the title would still show the old name.
                    dialog.GenerateTexts();
                    return true;
                case "quit":
                    Exit();
                    return true;
                case "hover":
                    return true;
                default:
                    return false;
            }
        }
    }
}
