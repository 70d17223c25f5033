using System;

// Reads commands from standard input, one a line, and prints the scene's status after each.
public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                scene.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("can't read \"" + line + "\": " + e.GetBaseException().Message);
            }
            Console.WriteLine(scene.Status());
        }
    }
}
