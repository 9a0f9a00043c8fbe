// Plays the level from standard input, a line at a time (see README.md).
Level.Build();
for (string line; (line = System.Console.ReadLine()) != null;)
{
    if (line.Trim() != "")
    {
        System.Console.WriteLine(Level.Play(line));
    }
}
