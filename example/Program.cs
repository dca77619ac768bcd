/*
 * Runs the example game until it exits, then disposes it.
 */
namespace velralix
{
    public static class Program
    {
        public static void Main()
        {
            using (var game = new ExampleGame())
            {
                game.Run();
            }
        }
    }
}
