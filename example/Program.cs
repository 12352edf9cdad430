// The start: plays the Unity player's part for the game's scripts, one typed line at a time (see README.md).
Player.Start();
for (string line; !UnityEngine.Engine.quit && (line = System.Console.ReadLine()) != null;)
{
	Player.Do(line);
}
