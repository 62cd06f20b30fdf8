using System;

// The start: builds the scenes, loads scene 0 and runs the player loop, taking one command a line
// from standard input (see Session).
var session = new Session();
string line;
while ((line = Console.ReadLine()) != null)
{
    session.Do(line);
}
