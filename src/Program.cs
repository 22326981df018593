namespace AotPC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // using disposes the game and its graphics resources once Run returns.
            using (AotPC game = new AotPC())
            {
                game.Run();
            }
        }
    }
}
