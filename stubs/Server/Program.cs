// Stand-in of the game server (see README.md); filled by its own issue.
System.Console.WriteLine("server stand-in");
