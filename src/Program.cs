namespace F14
{
    #region Using Directives


    #endregion

    internal static class Program
    {
        /// <summary> 
        /// Main entry point for the application. 
        /// </summary> 
        private static void Main(string[] args)
        {
            // The using block disposes the game once Run returns.
            using (var game = new F14Game())
            {
                game.Run();
            } //end using
        } //end Main function
    } //end Program class
}
