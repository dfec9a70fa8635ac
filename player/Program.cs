// The start: does the Unity host's part (see README.md); filled by its own issue.
System.Console.WriteLine("player");
